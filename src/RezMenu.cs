using System;
using UnityEngine;

/// <summary>
/// Offers a paid revive with a countdown. The timeout only applies once the player has already
/// resurrected before.
/// </summary>
public class RezMenu : BaseMenu
{
	[SerializeField]
	private Rect _BackgroundRect = new Rect( 100.0f, 100.0f, 300.0f, 300.0f );

	[SerializeField]
	private Rect _FirstLineRect = new Rect( 0.0f, 100.0f, 300.0f, 300.0f );

	[SerializeField]
	private GUIStyle _FirstLineStyle;

	[SerializeField]
	private Vector2 _FirstLineShadowOffset = new Vector2( 2.0f, 2.0f );

	[SerializeField]
	private Rect _SecondLineRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private GUIStyle _SecondLineStyle;

	[SerializeField]
	private Vector2 _SecondLineShadowOffset = new Vector2( 2.0f, 2.0f );
	
	[SerializeField]
	private Rect _HeartRect = new Rect( 100.0f, 100.0f, 300.0f, 300.0f );

	[SerializeField]
	private Rect _Heart2Rect = new Rect( 100.0f, 100.0f, 350.0f, 350.0f );

	[SerializeField]
	private GUIStyle _HeartStyle;

	[SerializeField]
	private Texture2D _Heart1;

	[SerializeField]
	private Texture2D _Heart2;

	[SerializeField]
	private	float _HeartCyclePeriod = 1.0f;
	
	private float _HeartCycleRatio = 0.0f;

	[SerializeField]
	private Texture2D _FingerTexture;

	[SerializeField]
	private Rect _FingerRect = new Rect( 100.0f, 100.0f, 300.0f, 300.0f );

	[SerializeField]
	private Vector2 _FingerPushOffset = new Vector2( -30.0f, -30.0f );

	[SerializeField]
	private Rect _CountDownRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private GUIStyle _CountDownStyle;

	[SerializeField]
	private Vector2 _CountDownShadowOffset = new Vector2( 2.0f, 2.0f );

	[SerializeField]
	private Rect _CostRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private GUIStyle _CostStyle;
	
	[SerializeField]
	private Vector2 _CostShadowOffset = new Vector2( 2.0f, 2.0f );

	[SerializeField]
	private GUIContent _CostContent;

	[SerializeField]
	private Rect _BagRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private Rect _TotalGoldRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private GUIStyle _TotalGoldStyle;

	[SerializeField]
	private Rect _YerRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private GUIStyle _YerStyle;

	[SerializeField]
	private Vector2 _YerShadowOffset = new Vector2( 1.0f, 1.0f );

	[SerializeField]
	private Rect _GoldRect = new Rect( 0.0f, 200.0f, 300.0f, 300.0f );

	[SerializeField]
	private PrettyButton _StayDeadButton;
	
	[SerializeField]
	private float _MaxTimeAllowed = 5.0f;
	
	[SerializeField]
	private string _NotEnoughRezItem = "TokenHandful";

	private float _EndTime;

	private int _Cost;
	
	private string _CostString;
	
	private int _TimeLeft;

	public bool _StopUpdatingTimeLeft = false;

	private bool _HasPlayerChosenSomething = false;

	private void Start()
	{
		InitBaseMenu();

		_StopUpdatingTimeLeft = false;
	
		_TimeLeft = (int)_MaxTimeAllowed;
		// The extra 0.25 s holds the first number a little longer. With 5 s allowed, the end is
		// 5.25 s ahead: 5 shows until 1.25 s have passed, then 4.
		_EndTime = Time.timeSinceLevelLoad + _TimeLeft + 0.25f;
		_Cost = MaxAxeGame.Instance.Player.CostToResurrect;
		_HasPlayerChosenSomething = false;

		// When coming back from the item shop with enough coins, the revive is bought straight
		// away. Persistent coins and coins from this run both count, and the total must be
		// strictly greater than the cost.
		if( MenuManager.Instance.PreviouslyPoppedMenuState != null )
		{
			if( MenuManager.Instance.PreviouslyPoppedMenuState.Name == "FancyItemShopMenu" )
			{
				if( PersistentPlayerData.Instance.CoinCount + MaxAxeGame.Instance.Player.CoinCount > _Cost )
				{
					BuyRez();
				}
			}
		}
	}
	
	private void UpdateTimeLeft()
	{
		// While a purchase prompt is open, the end time keeps being pushed forward, so the shown
		// number stays frozen.
		if( _StopUpdatingTimeLeft )
		{
			_EndTime = Time.timeSinceLevelLoad + _TimeLeft + 0.25f;
		}
		// The Min clamp keeps the 0.25 s margin from ever showing more than the allowed time.
		float timeLeft = Mathf.Min( _EndTime - Time.timeSinceLevelLoad, _MaxTimeAllowed );

		_TimeLeft = Mathf.CeilToInt( timeLeft );
            
        // Only a player who has resurrected before is forced to stay dead at zero. Otherwise the
        // offer waits indefinitely.
        if( _TimeLeft == 0 && PersistentPlayerData.Instance.HasResurrected )
		{
			StayDead();
		}
	}

	private void Update()
	{
		UpdateTransition();

		if( !_HasPlayerChosenSomething )
		{
			// The ratio rises from 0 to 1 each period and wraps to its fractional part. With a
			// period of 1, at 0.9 plus a 0.3 s frame it becomes 1.2 and then 0.2. It drives the
			// second heart's alpha and the finger push.
			_HeartCycleRatio += Time.deltaTime * (1.0f / _HeartCyclePeriod);
			if( _HeartCycleRatio > 1.0f )
			{
				_HeartCycleRatio -= Mathf.Floor( _HeartCycleRatio );
			}
			
			UpdateTimeLeft();
		}
	}

	private void StayDead()
	{
		// This flag stops the heart animation and the countdown in Update.
		_HasPlayerChosenSomething = true;
		MaxAxeGame.Instance.ShowMenuPostRezOption();
	}

	private void BuyRez()
	{
		Player player = MaxAxeGame.Instance.Player;
		
		// The event is sent before paying so that "Gold Before Rez" records the balance before the
		// cost is taken.
		Analytics.Instance.SendEvent("Paid Resurrection",
		                             "Cost", _Cost,
		                             "Gold Before Rez", PersistentPlayerData.Instance.CoinCount + player.CoinCount,
		                             "Unlocked Items For Sale", PersistentPlayerData.Instance.GetUnlockedItemCount() );

		PersistentPlayerData.Instance.PayForResurrection( _Cost );
		MissionEventHandler.Instance.HandleResurrectionPurchased();

		player.ResurrectFromPayment();
		
		MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToTop);
	}

	private void TryToRez()
	{
		// Not enough tokens freezes the countdown and opens the purchase prompt.
		// HandlePurchasedRez(false) unfreezes it.
		if( PersistentPlayerData.Instance.ResurrectionTokenCount >= _Cost )
		{
			BuyRez();
			_HasPlayerChosenSomething = true;
		}
		else
		{
			_StopUpdatingTimeLeft = true;
			SharedUI.Instance.ShowNotEnoughRessurectionTokens(HandlePurchasedRez, _NotEnoughRezItem);
		}
	}

	private void DrawHeart( Vector2 inOffset )
	{
		// GUI.color is global IMGUI state, so it is restored after the faded second heart is
		// drawn.
		Color previousColor = GUI.color;
		Color animatableColor = previousColor;

		GUI.DrawTexture( UIUtils.GetOffsetRect( _HeartRect, inOffset ), _Heart1 );

		animatableColor.a = _HeartCycleRatio;
		GUI.color = animatableColor;
		GUI.DrawTexture( UIUtils.GetOffsetRect( _Heart2Rect, inOffset ), _Heart2 );
		GUI.color = previousColor;
	}
	
	private void OnGUI()
	{
		DoBaseMenuGUI();

		SharedUI.Instance.DrawTintedBackground( _BackgroundRect );

		Vector2 offset = new Vector2( _BackgroundRect.x, _BackgroundRect.y );

		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _FirstLineRect, offset ), LM.Localize("Rise from your"), _FirstLineStyle, _FirstLineShadowOffset );
		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _SecondLineRect, offset ), LM.Localize("Grave?"), _SecondLineStyle, _SecondLineShadowOffset );
		
		DrawHeart( offset );

		// The heart and the stay-dead controls are ignored while either overlay is up, so clicks
		// don't reach them through the overlay.
		if( !SharedUI.Instance.InstantPurchase.IsVisible && !SharedUI.Instance.PopupDialog.IsVisible )
		{
			if( GUI.Button( UIUtils.GetOffsetRect( _HeartRect, offset ), "", _HeartStyle ) )
			{
				if( !IsTransitioning )
				{
					TryToRez();
				}
			}
		}

		if( PersistentPlayerData.Instance.HasResurrected && _TimeLeft >= 0 && !_HasPlayerChosenSomething )
		{
			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _CountDownRect, offset ), _TimeLeft.ToString(), _CountDownStyle, _CountDownShadowOffset );
		}

		// "n0" adds group separators with no decimals.
		_CostContent.text = _Cost.ToString("n0");
		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _CostRect, offset ), _CostContent, _CostStyle, _CostShadowOffset, true );

		int tokenCount = PersistentPlayerData.Instance.ResurrectionTokenCount;
		
		GUI.Label( UIUtils.GetOffsetRect( _BagRect, offset ), SharedUI.Instance.ResurrectionTokenTexture );
		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _TotalGoldRect, offset ), tokenCount.ToString("n0"), _TotalGoldStyle, _CostShadowOffset );

		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _YerRect, offset ), LM.Localize("Yer"), _YerStyle, _YerShadowOffset );
		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _GoldRect, offset ), LM.Localize("Tokens"), _YerStyle, _YerShadowOffset );

		if( !SharedUI.Instance.InstantPurchase.IsVisible && !SharedUI.Instance.PopupDialog.IsVisible )
		{
			if( PersistentPlayerData.Instance.HasResurrected )
			{
				// The Escape shortcut is limited to the KeyDown event, as in the pause menu, so it
				// fires once per press.
				if( _StayDeadButton.DoGUI() || Input.GetKeyDown( KeyCode.Escape ) && Event.current.type == EventType.KeyDown && UnityEngine.Object.FindObjectOfType(typeof(RezMenu)) != null )
				{
					if( !IsTransitioning )
					{
						StayDead();
					}
				}
			}

			Vector2 fingerOffset = offset + _FingerPushOffset * _HeartCycleRatio;
			GUI.DrawTexture( UIUtils.GetOffsetRect( _FingerRect, fingerOffset ), _FingerTexture );
		}

		// The overlays are drawn last so they render above the rest of the menu.
		SharedUI.Instance.PopupDialog.DoGUI();
		SharedUI.Instance.InstantPurchase.DoGUI(new Vector2(0f, 0f));
	}

	private void HandleNoConnectivity(int inOption)
	{
		SharedUI.Instance.InstantPurchase.SlideIn();
	}

	private void HandlePurchasedRez( bool inDidBuy )
	{
		if(inDidBuy)
		{
			ItemData kitbashAtOnceGoldDetails = ItemManager.Instance.GetItemByID(_NotEnoughRezItem);
			// An empty formatted price is treated as no store connection. The player gets a
			// notice, and "Okay" slides the purchase panel back in.
			if(String.IsNullOrEmpty(kitbashAtOnceGoldDetails.FormattedRealMoneyPrice))
			{
				SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("No Internet Connection!"),
                                                             LM.Localize("You must be connected to the internet to make in app purchases"),
					         					             "Okay", HandleNoConnectivity);
			}
			else
			{
				// The countdown stays frozen while the purchase runs. SharedUI.HandleIAPComplete
				// handles the result.
				IAPManager.Instance.Purchase(kitbashAtOnceGoldDetails.IDString, 1, SharedUI.Instance.HandleIAPComplete);
				SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Purchasing") + "...", LM.Localize("Please Wait") + "...");
				SharedUI.Instance.PopupDialog.SlideIn();
			}

		}
		else
		{
			_StopUpdatingTimeLeft = false;
		}
	}

	private void HandleNotEnoughGoldChoice( int inChoiceIndex )
	{
		if( inChoiceIndex == 1 )
		{
			var goldMenu = (GoldMenu)MenuManager.Instance.PushMenu( "GoldMenu", MenuTransitionType.ScrollInFromRight );
			goldMenu.ItemSlotType = ItemSlotType.Gold;
		}
		else
		{
			StayDead();
		}
	}
}
