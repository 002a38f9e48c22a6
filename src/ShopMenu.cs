using System;
using UnityEngine;

/// <summary>
/// This is the item shop. It starts the shop music and unpauses the game clock.
/// </summary>
public class ShopMenu : BaseMenu
{
	private PlayerMannequin _PlayerMannequin;

	[SerializeField]
	private ScrollBox _ScrollBox;

	[SerializeField]
	private ItemSlotScrollBoxContentProvider _ItemSlotScrollBoxContentProvider;

	[SerializeField]
	public PopupDialog _PopupDialog;

	private ItemData _SelectedItem;

	private ItemSlotType _SelectedSlotType = ItemSlotType.None;

	public float CachedScrollOffset
	{
		get; set;
	}

	public void ConfirmPurchase( ItemData inItem )
	{
		_SelectedItem = inItem;
		// Choice index 1 is "Yes". The item is kept in _SelectedItem until the choice callback
		// runs.
		_PopupDialog.Show( string.Format( "Are you sure you want to spend {0} coins?", inItem.Cost ),
							 "No",
							 "Yes",
							 HandleConfirmPurchaseChoice );
	}

	public void ShowNotEnoughGold( ItemData inItem )
	{
		_SelectedItem = inItem;
		_PopupDialog.Show( "Not enough coins!\nBuy More?",
							 "No",
							 "Yes",
							 HandleNotEnoughGoldChoice );
	}

	private void HandleConfirmPurchaseChoice( int inChoiceIndex )
	{
		if( inChoiceIndex == 1 )
		{
			// The mannequin is updated only after the purchase goes through.
			PersistentPlayerData.Instance.BuyItem( _SelectedItem );
			HandleItemEquipped( _SelectedItem );
		}
	}

	private void HandleNotEnoughGoldChoice( int inChoiceIndex )
	{
		if( inChoiceIndex == 1 )
		{
			var goldMenu = (GoldMenu)MenuManager.Instance.PushMenu( "GoldMenu", MenuTransitionType.ScrollInFromRight );
			goldMenu.ItemSlotType = ItemSlotType.Gold;
		}
	}

	private void Start()
	{
		Ads.Instance.RefreshRewardData();

		InitBaseMenu();

		PersistentPlayerData.Instance.HandleVisitedShoppe();
		
		_ItemSlotScrollBoxContentProvider.ShopMenu = this;

		_ScrollBox.ContentProvider = _ItemSlotScrollBoxContentProvider;
		_ScrollBox.IsShowing = true;
		// The offset has to be set before Start runs so the list reopens where it was left.
		_ScrollBox.ScrollOffset = CachedScrollOffset;

		_PlayerMannequin = GameObject.FindGameObjectWithTag( "PlayerMannequin" ).GetComponent<PlayerMannequin>();
		
		GameClock.Instance.IsPaused = false;

		// A pending WantsToBuyItem jumps straight into that item's slot, with no transition.
		if( PersistentPlayerData.Instance.WantsToBuyItem != null )
		{
			var fancyMenu = (FancyItemShopMenu)MenuManager.Instance.PushMenu( "FancyItemShopMenu", MenuTransitionType.None );
			if( fancyMenu != null )
			{
				fancyMenu.ItemSlotType = PersistentPlayerData.Instance.WantsToBuyItem.ItemSlotType;
			}
		}
		
		UIAudioManager.Instance.PlayMusic(SharedUI.Instance.ShopMusic, PersistentPlayerData.Instance.MusicLevel);
	}
	
	protected override void HandleTransitionComplete( bool inIsVisible )
	{
		if( inIsVisible )
		{
			// Once the shop has fully slid in, the menu camera is turned off.
			MenuManager.Instance.DisableCamera();
		}
	}

	private bool IsShowingPopup()
	{
		return _PopupDialog.IsVisible;
	}

	private void Update()
	{
		UpdateTransition();


		// Scrolling is ignored while a popup is open.
		if( !IsShowingPopup() )
		{
			_ScrollBox.Update( GetPositionInMenuSpace( Input.mousePosition ) );
		}

		HandleCheatInput();
	}

	private void HandleCheatInput()
	{
		if( Input.GetKeyDown( KeyCode.G ) )
		{
			PersistentPlayerData.Instance.AddCoins( 10000000 );
		}
		else if( Input.GetKeyDown( KeyCode.U ) )
		{
			PersistentPlayerData.Instance.UnlockAllItems();
		}
		else if( Input.GetKeyDown( KeyCode.M ) )
		{
			string[] items = new[]
				{
					"MAXAXE",
					"BarbarianDestroyer",
					"AstroGlove",
					"KillBelch"
				};
			foreach (string id in items )
			{
				var item = ItemManager.Instance.GetItemByID( id );
				// The status is read before UnlockItem, so a hidden item falls through to the
				// equip branch without being bought.
				var status = PersistentPlayerData.Instance.GetItemStatus(id);

				if( status == ItemStatus.Hidden )
				{
					PersistentPlayerData.Instance.UnlockItem( id );
				}

				if( status == ItemStatus.ForSale )
				{
					// The cost is added first, so buying leaves the coin balance unchanged.
					PersistentPlayerData.Instance.AddCoins(item.Cost);
					PersistentPlayerData.Instance.BuyItem( item );
				}
				else
				{
					PersistentPlayerData.Instance.EquipItem( item );
					PersistentPlayerData.Instance.Save();
				}

			}
		}
	}

	public void SetSelectedItemType( ItemSlotType inItemSlotType )
	{
		if( !IsTransitioning )
		{
			_SelectedSlotType = inItemSlotType;

			// None returns to the slot list. Any other slot opens the detail shop, which is handed
			// the current scroll offset.
			if( inItemSlotType == ItemSlotType.None )
			{
				_ScrollBox.ContentProvider = _ItemSlotScrollBoxContentProvider;
			}
			else
			{
				Analytics.Instance.SendEvent("Selected Item Slot In Shop", "Slot Type", inItemSlotType.ToString());
				var fancyMenu = (FancyItemShopMenu)MenuManager.Instance.PushMenu( "FancyItemShopMenu", MenuTransitionType.ScrollInFromRight );
				if( fancyMenu != null )
				{
					fancyMenu.ItemSlotType = inItemSlotType;
					fancyMenu.CachedShopScrollOffset = _ScrollBox.ScrollOffset;
				}
			}
		}
	}

	private void HandleExitItemSelectScrollBox()
	{
		if( !IsShowingPopup() )
		{
			// The new flags are cleared before the slot is reset, because SetSelectedItemType
			// overwrites _SelectedSlotType with None. This still runs when the reset is skipped
			// during a transition.
			PersistentPlayerData.Instance.SetNewFlagsOfItemTypeToSeen( _SelectedSlotType );
			SetSelectedItemType( ItemSlotType.None );
		}
	}

	private void OnGUI()
	{
		DoBaseMenuGUI();

		DrawSolidBackground();

		if( !Application.isLoadingLevel )
		{
			_ScrollBox.DoGUI();

			_PopupDialog.DoGUI();
		}
	}

	public void HandleItemEquipped( ItemData inItem )
	{
		_PlayerMannequin.HandleItemEquipped( inItem );
	}
}
