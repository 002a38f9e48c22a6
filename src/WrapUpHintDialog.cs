/*
 * Shows a modal hint popup on the wrap-up screen and runs the purchase, ad, rating or Facebook
 * flow that the hint offers. Show copies a Hint's texts, icon and button labels into fields, fills
 * the body's format placeholder for some types, and resets WantsToExit. While IsVisible is true,
 * DoGUI is called each IMGUI pass and draws the panel, then DoTypeGUI hands the current HintType
 * to a per-type handler that reads button clicks. The flows end through TryToExit, which only
 * raises WantsToExit, since this class never sets IsVisible back to false.
 */
using UnityEngine;
using System;

[Serializable]
public class WrapUpHintDialog
{
	/// <summary>
	/// Raised only by TryToExit and reset by Show; the type handlers check it so that a later click
	/// in the same showing cannot start a second flow.
	/// </summary>
	public bool WantsToExit { get; private set; }
	public bool IsVisible { get; private set; }
	/// <summary>
	/// Used by the Facebook success and video completion callbacks to refresh the coin total, so it
	/// must be assigned before those callbacks can run.
	/// </summary>
	public WrapUpMenu WrapUpMenu { get; set; }

	/// <summary>
	/// Background rects are chosen per HintType by GetBackgroundRect, and their x and y give the
	/// origin for everything else the dialog draws.
	/// </summary>
	[SerializeField] private Rect _ItemBackgroundRect = new Rect( 0, 0, 640, 100 );
	[SerializeField] private Rect _QuestionBackgroundRect = new Rect( 0, 0, 640, 100 );
	[SerializeField] private Rect _NoItemBackgroundRect = new Rect( 0, 0, 640, 100 );
	[SerializeField] private Rect _PromptBackgroundRect = new Rect( 0, 0, 640, 100 );

	private string _HeaderText;
	[SerializeField] private GUIStyle _HeaderStyle;
	[SerializeField] private Rect _HeaderRect = new Rect( 0, 0, 640, 100 );
	[SerializeField] private Vector2 _HeaderShadowOffset = new Vector2( 2, 2 );

	private string _TitleText;
	[SerializeField] private GUIStyle _TitleStyle;
	[SerializeField] private Rect _TitleRect = new Rect( 0, 0, 640, 100 );
	[SerializeField] private Vector2 _TitleShadowOffset = new Vector2( 2, 2 );

	private string _BodyText;
	/// <summary>
	/// Body text with color tags removed, so the drop shadow is drawn in the shadow style's own
	/// color.
	/// </summary>
	private string _BodyTextShadow;
	[SerializeField] private GUIStyle _BodyStyle;
	[SerializeField] private Rect _BodyRect = new Rect( 0, 0, 640, 100 );
	[SerializeField] private Vector2 _BodyShadowOffset = new Vector2( 2, 2 );

	/// <summary>
	/// Positioned relative to the prompt background's top-left corner, like the title and body
	/// rects.
	/// </summary>
	[SerializeField] private Rect _HintTextureRect = new Rect( 0, 0, 100, 100 );
	[SerializeField] private Vector2 _CancelButtonOffset = new Vector2( 0, 0 );
	[SerializeField] private PrettyButton _BuyButton;
	[SerializeField] private PrettyButton _Option0Button;
	[SerializeField] private PrettyButton _Option1Button;
	[SerializeField] private PrettyButton _MessageButton;
	[SerializeField] private Vector2 _GoldAndLevelOffset = new Vector2( 0, 0 );

	private ItemData _Item;
	/// <summary>
	/// Created on the first Item hint that has no icon, reused by later Show calls, and destroyed
	/// in Clear.
	/// </summary>
	private OffscreenItemRendering _OffscreenItemRendering;

	private Texture _HintTexture;
	/// <summary>
	/// UV rect that selects one region of the hint texture sheet.
	/// </summary>
	private Rect _HintSheetTexCoords;

	private Hint _Hint;

	/// <summary>
	/// Must be called before DoGUI, because DoGUI and its helpers dereference _Hint.
	/// </summary>
	public void Show( Hint inHint )
	{
		IsVisible = true;
		_Hint = inHint;
		_Item = _Hint.Item ;
		_HeaderText = inHint.Header;
		_BodyText = inHint.Body;
		_TitleText = inHint.Title;
		_Option0Button.Text = _Hint.Option0;
		_Option1Button.Text = _Hint.Option1;
		_HintTexture = _Hint.IconTexture;
		_HintSheetTexCoords = _Hint.TexCoords;

		switch( _Hint.HintType )
		{
			case Hint.Type.Item:
			{
				// Item hints without an icon render the item offscreen and display that
				// RenderTexture instead.
				if( _HintTexture == null )
				{
					if( _OffscreenItemRendering == null )
					{
						_OffscreenItemRendering = SharedUI.Instance.CreateOffscreenItemRenderer( "OffscreenItem0" );
					}

					_OffscreenItemRendering.SetItem( _Item, false );
					
					_HintTexture = _OffscreenItemRendering.RenderTexture;
				}

				if( _Item.SpecialRequirement == SpecialRequirement.RealMoney )
				{
					_BuyButton.ContentImage = null;

					// In the Windows or macOS editor a fixed price string is shown rather than the
					// store-formatted price.
					if( Application.platform == RuntimePlatform.WindowsEditor ||
						Application.platform == RuntimePlatform.OSXEditor )
					{
						_BuyButton.ContentText = "$9.99";
					}
					else
					{
						_BuyButton.ContentText = _Item.FormattedRealMoneyPrice;
					}
				}
				else
				{
					_BuyButton.ContentImage = SharedUI.Instance.CoinTexture;
					// "n0" gives group separators and no decimals, so a cost of 12500 becomes "
					// 12,500" under an English culture; the leading space separates the number
					// from the coin image.
					_BuyButton.ContentText = " " + _Item.Cost.ToString( "n0" );
				}		
			}
			break;

			case Hint.Type.Message:
			{
				_HintTexture = _Hint.IconTexture;
				_MessageButton.Text = _Hint.Option0;
			}
			break;

			case Hint.Type.RateApp:
			{
				// The body is a composite format string whose {0} receives the hint's coin bonus,
				// for example a bonus of 50 fills "{0}" with "50".
				_BodyText = string.Format( _BodyText, inHint.CoinBonus );
				_HintTexture = _Hint.IconTexture;
			}
			break;

			case Hint.Type.VideoAd:
			{
				_BodyText = string.Format( _BodyText, _Item.CoinBonusOnPurchase );
				_HintTexture = _Hint.IconTexture;
			}
			break;

			case Hint.Type.SignInFacebook:
			{
				_BodyText = string.Format( _BodyText, _Item.CoinBonusOnPurchase );
				_HintTexture = _Hint.IconTexture;
			}
			break;

			case Hint.Type.LikeOnFacebook:
			{
				_BodyText = string.Format( _BodyText, _Item.CoinBonusOnPurchase );
				_HintTexture = _Hint.IconTexture;
			}
            break;

            case Hint.Type.InviteOnFacebook:
            {
                // Invite hints fill the body with the item's token bonus, where the other Facebook
                // and video hints use its coin bonus.
                _BodyText = string.Format(_BodyText, _Item.TokenBonusOnPurchase);
                _HintTexture = _Hint.IconTexture;
            }
            break;
		}


		// Computed after the switch so the shadow matches the formatted body.
		_BodyTextShadow = UIUtils.GetWithoutColorTags( _BodyText );


		WantsToExit = false;
	}

	/// <summary>
	/// Types with no case get an empty rect, so the vellum draws nothing and the origin falls back
	/// to the caller's offset.
	/// </summary>
	private Rect GetBackgroundRect()
	{
		switch( _Hint.HintType )
		{
			case Hint.Type.Item: return _ItemBackgroundRect;
			case Hint.Type.Message: return _NoItemBackgroundRect;
			case Hint.Type.RateApp: return _QuestionBackgroundRect;
			case Hint.Type.VideoAd: return _QuestionBackgroundRect;
			case Hint.Type.SignInFacebook: return _QuestionBackgroundRect;
			case Hint.Type.LikeOnFacebook: return _QuestionBackgroundRect;
			case Hint.Type.InviteOnFacebook: return _QuestionBackgroundRect;
			case Hint.Type.PostOnFacebook: return _QuestionBackgroundRect;
		}

		return new Rect( 0, 0, 0, 0 );
	}

	private void DoItemGUI( Vector2 inOrigin )
	{
		Vector2 PlayerDisplayOffset = _GoldAndLevelOffset + inOrigin;

		SharedUI.Instance.PlayerGoldAndLevelDisplay.DoGUI( PlayerDisplayOffset );

		// While a popup such as the purchase spinner or the not-enough-gold prompt is open, it
		// gets the input and the buy button is not drawn.
		if( SharedUI.Instance.PopupDialog.IsVisible )
		{
			SharedUI.Instance.PopupDialog.DoGUI();
		}
		else
		{
			if( _BuyButton.DoGUI( inOrigin ) )
			{
				if( !WantsToExit )
				{
					TryToBuyHintedItem();
				}
			}	
		}
	}

	/// <summary>
	/// Option 0 declines and option 1 opens the store's rating page.
	/// </summary>
	private void DoRateGUI( Vector2 inOrigin )
	{
		if( _Option0Button.DoGUI( inOrigin ) )
		{
			TryToExit();
		}

		if( _Option1Button.DoGUI( inOrigin ) )
		{
			if( !WantsToExit )
			{
				GoToRateGame();
			}
		}
	}

	private void DoMessageGUI( Vector2 inOrigin )
	{
		if( _MessageButton.DoGUI( inOrigin ) )
		{
			TryToExit();
		}
	}

	private void DoVideoAdGUI( Vector2 inOrigin )
	{
		if( _Option0Button.DoGUI( inOrigin ) )
		{
			DoRefuseHint();
			TryToExit();
		}

		if( _Option1Button.DoGUI( inOrigin ) )
		{
			if( !WantsToExit )
			{
				Analytics.Instance.SendEvent( "Video Ad", new object [] { "Did Watch", "Yes" } );
				// The reward is granted later in HandleVideoWatchComplete; the dialog exits at
				// once without waiting for the video.
				Ads.Instance.WatchVideoForItem( ref _Item, 1, HandleVideoWatchComplete );
				TryToExit();
			}
		}
	}

	private void DoSignInFacebookGUI( Vector2 inOrigin )
	{
		if( _Option0Button.DoGUI( inOrigin ) )
		{
			TryToExit();
		}

		if( _Option1Button.DoGUI( inOrigin ) )
		{
			if( !WantsToExit )
			{
				// Sign-in passes the hinted item so that success grants it, while the post handler
				// passes null so that success only exits.
				NORVEVOFacebookManager.Instance.LoginWithPermissions( NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, () => HandleFacebookSuccess( _Item ), HandleFacebookFail );
			}
		}
	}

	private void DoPostOnFacebookGUI( Vector2 inOrigin )
	{
		if( _Option0Button.DoGUI( inOrigin ) )
		{
			TryToExit();
		}

		if( _Option1Button.DoGUI( inOrigin ) )
		{
			if( !WantsToExit )
			{
				NORVEVOFacebookManager.Instance.LoginWithPermissions( NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, () => HandleFacebookSuccess( null ), HandleFacebookFail );
			}
		}	
	}

	/// <summary>
	/// With an item, the Facebook data is cached, one unit of the item is granted and the coin
	/// display is refreshed; with or without an item the dialog then exits.
	/// </summary>
	private void HandleFacebookSuccess( ItemData inItem )
	{
		if( inItem != null )
		{
			PersistentPlayerData.Instance.CacheFacebookDataIfNecessary();
			ItemManager.Instance.HandleSpecialRequirementItemObtained( inItem.IDString, 1 );
			WrapUpMenu.ForceUpdateCurrentTotalCoinCount();
		}

		TryToExit();
	}
	
	private void HandleFacebookFail( string inReason ) {}

	private void DoLikeOnFacebookGUI( Vector2 inOrigin )
	{
		if( _Option0Button.DoGUI( inOrigin ) )
		{
			DoRefuseHint();
			TryToExit();
		}

		if( _Option1Button.DoGUI( inOrigin ) )
		{
			if( !WantsToExit )
			{
				// The callback acts only when the like is confirmed; otherwise the dialog stays
				// open.
				NORVEVOFacebookManager.Instance.DoesLike( NORVEVOFacebookManager.FanPageFacebookID, ( inDoesLike ) => { if ( inDoesLike ) HandleFacebookSuccess( _Item ); }, true );
			}
		}
	}

    private void DoInviteOnFacebookGUI(Vector2 inOrigin)
    {
        if ( _Option0Button.DoGUI(inOrigin) )
        {
            DoRefuseHint();
            TryToExit();
        }

        if ( _Option1Button.DoGUI(inOrigin) )
        {
            if ( !WantsToExit )
            {
                NORVEVOFacebookManager.Instance.InviteFriends(
                    ( inError, inInviteCount ) =>
                    {
                        // The invite result is forwarded with the hinted item, and the dialog
                        // exits whatever the error or invite count.
                        SharedUI.Instance.HandleFriendInviteResponse( inError, inInviteCount, _Item );
                        TryToExit();
                    }
                );
            }
        }
    }

	/// <summary>
	/// Any result other than Success returns without a reward; otherwise a positive token bonus
	/// selects the token reward and anything else selects gold.
	/// </summary>
	private void HandleVideoWatchComplete( Ads.Error inError )
	{
		if( inError != Ads.Error.Success )
		{
			return;
		}
		bool IsForToken = _Item.TokenBonusOnPurchase > 0;

		if( IsForToken )
		{
			PersistentPlayerData.Instance.HandleWatchedVideoForToken();
		}
		else
		{
			PersistentPlayerData.Instance.HandleWatchedVideoForGold();
		}
		WrapUpMenu.ForceUpdateCurrentTotalCoinCount();
		
		SharedUI.Instance.HandleAdWatched();
	}

	/// <summary>
	/// PostOnFacebook has no case in Show, so its body is drawn without formatting.
	/// </summary>
	private void DoTypeGUI( Vector2 inOrigin )
	{
		switch( _Hint.HintType )
		{
			case Hint.Type.Item: DoItemGUI( inOrigin ); break;
			case Hint.Type.Message: DoMessageGUI( inOrigin ); break;
			case Hint.Type.RateApp: DoRateGUI( inOrigin ); break;
			case Hint.Type.VideoAd: DoVideoAdGUI( inOrigin ); break;
			case Hint.Type.SignInFacebook: DoSignInFacebookGUI( inOrigin ); break;
			case Hint.Type.LikeOnFacebook: DoLikeOnFacebookGUI( inOrigin ); break;
			case Hint.Type.InviteOnFacebook: DoInviteOnFacebookGUI( inOrigin ); break;
			case Hint.Type.PostOnFacebook: DoPostOnFacebookGUI( inOrigin ); break;
		}
	}

	/// <summary>
	/// Only Item and VideoAd refusals send an analytics event.
	/// </summary>
	private void DoRefuseHint()
	{
		switch( _Hint.HintType )
		{
			case Hint.Type.Item:
				Analytics.Instance.SendEvent( "Didn't Buy Item From Hint", new object [] { "ID", _Item.IDString } );
				break;
			case Hint.Type.VideoAd:
				Analytics.Instance.SendEvent( "Video Ad", new object [] { "Did Watch", "No" } );
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// In IMGUI, later calls draw on top, so this order layers the tint, vellum, header, prompt
	/// background, icon, title, body and finally the buttons.
	/// </summary>
	public void DoGUI( Vector2 inOffset )
	{
		if( IsVisible == true )
		{
			SharedUI.Instance.DrawFullScreenTint();

			Rect BackgroundRect = GetBackgroundRect();
			SharedUI.Instance.DrawVellum( UIUtils.GetOffsetRect( BackgroundRect, inOffset ) );

			// A background at (100, 50) with an offset of (0, 20) gives an origin of (100, 70).
			Vector2 Origin = new Vector2( BackgroundRect.x, BackgroundRect.y ) + inOffset;

			// Header
			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _HeaderRect, Origin ), _HeaderText, _HeaderStyle, _HeaderShadowOffset );

			// Tinted background for text, and maybe hinted item, but not necessarily the button.
			SharedUI.Instance.DrawTintedBackground( UIUtils.GetOffsetRect( _PromptBackgroundRect, Origin ) );


			Vector2 PromptBackgroundOrigin = Origin + new Vector2( _PromptBackgroundRect.x, _PromptBackgroundRect.y );
			
			// Hinted item
			GUI.DrawTextureWithTexCoords( UIUtils.GetOffsetRect( _HintTextureRect, PromptBackgroundOrigin ), _HintTexture, _HintSheetTexCoords );

			// Title
			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _TitleRect, PromptBackgroundOrigin ), _TitleText, _TitleStyle, _TitleShadowOffset );

			// Body
			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _BodyRect, PromptBackgroundOrigin ), _BodyText, _BodyTextShadow, _BodyStyle, _BodyShadowOffset );

			// Buttons
			if( _Option0Button != null )
			{
				// Both option buttons are disabled while the shared popup is open, so they cannot
				// start a flow behind it.
				_Option0Button.IsDisabled = SharedUI.Instance.PopupDialog.IsVisible;
			}

			if( _Option1Button != null )
			{
				_Option1Button.IsDisabled = SharedUI.Instance.PopupDialog.IsVisible;
			}

			DoTypeGUI( Origin );
			
			// Only show the cancel button if we're offering items.
			DoCancelButtonGUI( Origin );
		}
	}

	/// <summary>
	/// The Escape test needs both Input.GetKeyDown and a KeyDown event, so it fires in the key-down
	/// event pass only and not in the frame's layout or repaint passes.
	/// </summary>
	private void DoCancelButtonGUI( Vector2 inOrigin )
	{
		if( _Hint.HintType == Hint.Type.Item )
		{
			if( SharedUI.Instance.DoCancelButton( _CancelButtonOffset + inOrigin ) ||
				( Input.GetKeyDown( KeyCode.Escape ) && Event.current.type == EventType.KeyDown ) )
			{
				DoRefuseHint();
				TryToExit();
			}
		}	
	}

	/// <summary>
	/// A repeat call does nothing, so the click sound plays once per showing.
	/// </summary>
	public void TryToExit()
	{
		if( !WantsToExit )
		{
			UIAudioManager.Instance.PlayUIAudio( SharedUI.Instance.ButtonPressClip );
			WantsToExit = true;
		}
	}

	/// <summary>
	/// There are three paths: a real-money purchase through the store, a coin purchase that leaves
	/// for the main menu, or the not-enough-gold prompt.
	/// </summary>
	public void TryToBuyHintedItem()
	{	
		// If it is a real money item, then show the popup dialog for the spinner
		if( _Item.SpecialRequirement == SpecialRequirement.RealMoney )
		{
			// An empty formatted price is treated as having no store connection.
			if( string.IsNullOrEmpty( _Item.FormattedRealMoneyPrice ) )
			{
				// show the no internet to be able to buy IAP
				SharedUI.Instance.PopupDialog.ShowWithHeader( LM.Localize( "No Internet Connection!" ), LM.Localize( "You must be connected to the internet to make in app purchases" ), "Okay" );
			}
			else
			{
				// The purchase callback reports the result and exits, and the spinner popup is
				// shown after the purchase is started.
				IAPManager.Instance.Purchase( _Item.IDString, 1, ( inError ) => { SharedUI.Instance.HandleIAPComplete( inError ); TryToExit(); } );
				SharedUI.Instance.PopupDialog.ShowWithHeader( LM.Localize( "Purchasing" ) + "...", LM.Localize( "Please Wait" ) + "..." );
				SharedUI.Instance.PopupDialog.SlideIn();

				if( _Item.IDString == "IntroOffer" )
				{
					// This flag is set when the purchase starts, before its callback reports the
					// result.
					PersistentPlayerData.Instance.HasPurchasedIntroComboPack = true;
				}
			}
		}
        else if ( _Item.Cost <= PersistentPlayerData.Instance.CoinCount )
        {
            Analytics.Instance.SendEvent("Bought Item From Hint", new object[] { "ID", _Item.IDString });
            // The item is recorded in WantsToBuyItem before this scene is replaced by MainMenu.
            PersistentPlayerData.Instance.WantsToBuyItem = _Item;
            Application.LoadLevel("MainMenu");
        }
		else
		{
			SharedUI.Instance.ShowNotEnoughGold( HandleNotEnoughGoldChoice );
		}
	}

	private void HandleNotEnoughGoldChoice( int inChoiceIndex )
	{
		// Choice 1 opens the gold menu on the Gold slot, and any other choice only closes the
		// prompt.
		if( inChoiceIndex == 1 )
		{
            GoldMenu Menu = (GoldMenu)MenuManager.Instance.PushMenu("GoldMenu", MenuTransitionType.ScrollInFromRight);
            Menu.ItemSlotType = ItemSlotType.Gold;
		}
	}
	
	public void Clear()
	{
		if( _OffscreenItemRendering != null )
		{
			MonoBehaviour.Destroy( _OffscreenItemRendering.gameObject );
		}
	}

	/// <summary>
	/// The coin bonus is granted and saved before any store is opened, so a store value without a
	/// case still pays the bonus and then exits.
	/// </summary>
	private void GoToRateGame()
	{
		PersistentPlayerData.Instance.HasGoneToRateGame = true;
		PersistentPlayerData.Instance.AddCoins( _Hint.CoinBonus );
		PersistentPlayerData.Instance.Save();

		switch( PlatformInfoManager.Instance.PlatformAppStore )
		{
			case PlatformAppStore.AppleAppStore:
				{
					GoToRateGameApple();
				}
				break;

			case PlatformAppStore.AmazonAppStore:
				{
					GoToRateGameAmazon();
				}
				break;

			case PlatformAppStore.GooglePlayStore:
				{
					GoToRateGameGoogle();
				}
				break;
		}

		TryToExit();
	}

	private void GoToRateGameApple()
	{
		float version = -1.0f;
		string osVersion = SystemInfo.operatingSystem.Replace( "iPhone OS ", string.Empty );
		string majorVersion = osVersion.Split( '.' )[ 0 ];
		// "iPhone OS 7.1" becomes "7.1", then "7", then 7.0, which selects the first URL; if
		// parsing fails, TryParse sets the value to 0 and the second URL is used.
		float.TryParse( majorVersion, out version );

		Debug.Log( "OS VERSION IS " + version );
		if( version >= 7.0f )
		{
			Debug.Log( "OPENING ios 7 URL" );
			Application.OpenURL( "itms-apps://itunes.apple.com/app/idAPP_STORE_ID" );
		}
		else
		{
			Debug.Log( "OPENING ios 6 URL" );
			Application.OpenURL( "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID" );
		}
	}

	private void GoToRateGameAmazon()
	{
		Application.OpenURL( "amzn://apps/android?p=com.example.MaxAxe" );
	}

	private void GoToRateGameGoogle()
	{
		Application.OpenURL( "market://details?id=com.example.MaxAxe" );
	}
}
