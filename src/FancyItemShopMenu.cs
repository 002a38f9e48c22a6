/*
 * Runs a shop screen for one item slot: the player scrolls horizontally through that slot's items,
 * sees each item's stats, locks and equipped state, and buys or equips them. Setting ItemSlotType
 * loads the slot's items and sizes the scroller. Update turns the scroll offset into a current
 * index and a pixel offset, and OnGUI reads both to draw up to two item sheets plus the buy
 * button. Purchases go through confirmation popups into PersistentPlayerData, then
 * HandleItemEquipped updates the mannequin. Newly unlocked items the player scrolled past are
 * collected and marked seen when leaving through GoBack.
 */
using UnityEngine;
using System.Collections.Generic;

public class FancyItemShopMenu : BaseMenu {
	/// <summary>
	/// Found by tag in Start and left null if no such object exists; the purchase and equip paths
	/// call into it without a null check.
	/// </summary>
	PlayerMannequin _PlayerMannequin;

	[SerializeField]
	private Texture2D _SlotNameBackgroundTexture;

	[SerializeField]
	private GUIStyle _SlotNameStyle;

	[SerializeField]
	private PrettyButton _BackButton;

	[SerializeField]
	private PrettyButton _PlayButton;

	[SerializeField]
	private InertialScroller _ItemScroller;

	[SerializeField]
	private GUIStyle _ItemBackgroundStyle;

	[SerializeField]
	private GUIStyle _ItemTitleStyle;

	[SerializeField]
	private Texture2D _LeftArrowTexture;

	[SerializeField]
	private Texture2D _RightArrowTexture;

	[SerializeField]
	private GUIStyle _ArrowButtonStyle;

	[SerializeField]
	private Texture2D _LockTexture;

	/// <summary>
	/// Screen position of the current item sheet, computed in Update and read by OnGUI; the next
	/// item's sheet is drawn one ItemWidth to its right.
	/// </summary>
	Vector2 _ItemOffset;

	[SerializeField]
	private GUIStyle _StatStyle;

	[SerializeField]
	private GUIStyle _RequiresAxeStyle;

	[SerializeField]
	private GUIStyle _RequiresPlayerLevelStyle;

	[SerializeField]
	private Texture2D _BouncingArrowTexture;

	[SerializeField]
	private DancingUIParams _BouncingArrowDance;

	[SerializeField]
	private GUIStyle _DescriptionStyle;

	[SerializeField]
	private Texture2D _EquippedTexture;

	[SerializeField]
	private PositionDots _PositionDots;

	[SerializeField]
	private PrettyButton _BuyButton;

	ItemSlotInfo _ItemSlotInfo;
	ItemSlotType _ItemSlotType;

	List<ItemData> _ItemsForSlot;

	ItemData _CurrentItem;
	/// <summary>
	/// -1 means no item is selected yet. Any real index from Update differs from -1, so resetting
	/// to -1 forces the next Update to call SetCurrentItemIndex.
	/// </summary>
	int _CurrentItemIndex;
	ItemStatus _CurrentItemStatus;
	int _CurrentItemUpgradeCost;
	float _CurrentItemUpgradeValue;

	/// <summary>
	/// Given by the opening menu and handed back to ShopMenu in GoBack, so that menu can restore
	/// its own scroll position.
	/// </summary>
	public float CachedShopScrollOffset
	{
		get;
		set;
	}

	[SerializeField]
	private Rect _BackgroundRect = new Rect(24.0f, 24.0f, 592.0f, 700.0f);

	[SerializeField]
	private Rect _SlotNameBackgroundRect = new Rect(48.0f, 48.0f, 200.0f, 200.0f);

	[SerializeField]
	private Rect _SlotNameRect = new Rect(48.0f, 48.0f, 200.0f, 200.0f);

	[SerializeField]
	private Vector2 _SlotNameShadowOffset = new Vector2(-1, -1);

	[SerializeField]
	private Rect _ItemBackgroundRect = new Rect(0.0f, 0.0f, 444.0f, 600.0f);

	[SerializeField]
	private Rect _ItemTitleRect = new Rect(0.0f, 0.0f, 444.0f, 30.0f);

	[SerializeField]
	private Vector2 _ItemTitleShadowOffset = new Vector2(2, 2);

	[SerializeField]
	private Rect _LeftArrowRect = new Rect(48.0f, 120.0f, 444.0f, 600.0f);

	[SerializeField]
	private Rect _RightArrowRect = new Rect(48.0f, 120.0f, 444.0f, 600.0f);

	[SerializeField]
	private Rect _LeftArrowButtonRect = new Rect(48.0f, 120.0f, 444.0f, 600.0f);

	[SerializeField]
	private Rect _RightArrowButtonRect = new Rect(48.0f, 120.0f, 444.0f, 600.0f);

	[SerializeField]
	private Rect _NewRect = new Rect(48.0f, 120.0f, 444.0f, 600.0f);

	[SerializeField]
	private Rect _LockRect = new Rect(0.0f, 0.0f, 200.0f, 200.0f);

	[SerializeField]
	private Color _LockColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

	/// <summary>
	/// Two renderers: slot 0 shows the current item and slot 1 the next one. DoItemSheetGUI picks
	/// the renderer by its display index (0 or 1).
	/// </summary>
	OffscreenItemRendering[] _OffscreenItemRendering = new OffscreenItemRendering[2];

	[SerializeField]
	Rect _ItemRect = new Rect(20.0f, 20.0f, 200.0f, 200.0f);

	[SerializeField]
	Rect _StatRect = new Rect(20.0f, 20.0f, 200.0f, 200.0f);

	[SerializeField]
	Vector2 _StatShadowOffset = new Vector2(2, 2);

	[SerializeField]
	Rect _RequiresAxeRect = new Rect(20.0f, 20.0f, 200.0f, 200.0f);

	[SerializeField]
	Vector2 _RequiresAxeShadowOffset = new Vector2(2, 2);

	[SerializeField]
	Rect _RequiresPlayerLevelRect = new Rect(20.0f, 20.0f, 200.0f, 200.0f);

	[SerializeField]
	Vector2 _RequiresPlayerLevelShadowOffset = new Vector2(2, 2);

	[SerializeField]
	Rect _BouncingArrowRect = new Rect(0.0f, 0.0f, 200.0f, 200.0f);

	[SerializeField]
	Rect _DescriptionRect = new Rect(20.0f, 20.0f, 200.0f, 200.0f);

	[SerializeField]
	Vector2 _DescriptionShadowOffset = new Vector2(1, 1);

	[SerializeField]
	Rect _EquippedRect = new Rect(0.0f, 0.0f, 444.0f, 600.0f);

	[SerializeField]
	Vector2 _ItemPadding = new Vector2(30.0f, 0.0f);

	/// <summary>
	/// Spacing of one item on the scroller; with the default rect and padding it is 444 + 30 = 474.
	/// </summary>
	private float ItemWidth
	{
		get
		{
			return _ItemBackgroundRect.width + _ItemPadding.x;
		}
	}

	[SerializeField]
	Vector2 _GoldAndLevelOffset = new Vector2(100.0f, 100.0f);

	/// <summary>
	/// Items shown while NewlyUnlocked, each stored once, and passed to SetNewFlagsofItemsToSeen
	/// when the menu is left through GoBack.
	/// </summary>
	List<ItemData> _SeenItems = new List<ItemData>();

	public ItemSlotType ItemSlotType
	{
		get
		{
			return _ItemSlotType;
		}

		// The scroll range is one ItemWidth per item after the first, e.g. 5 items give a max
		// offset of 4 * 474 = 1896. The scroller then jumps to the best item to show, and the
		// index is reset so Update reloads the current item.
		set
		{
			_ItemSlotType = value;

			_ItemSlotInfo = ItemManager.Instance.GetItemSlotInfo(ItemSlotType);
			_ItemsForSlot = ItemManager.Instance.GetItemsForSlot(_ItemSlotType);

			_ItemScroller.MaxScrollOffset = new Vector2((_ItemsForSlot.Count - 1) * ItemWidth, 0.0f);
			_ItemScroller.ItemSize = new Vector2(ItemWidth, 1.0f);

			int bestItemIndexToDisplay = GetBestItemIndexToDisplay();
			_ItemScroller.ScrollToItem(new Vector2(bestItemIndexToDisplay, 0.0f));

			_CurrentItemIndex = -1;
		}
	}

	protected override void UpdateMenuState()
	{
		_MenuState.Vars["ItemSlotType"] = ItemSlotType;
		_MenuState.Vars["DesiredItemIndex"] = _CurrentItemIndex;
	}

	/// <summary>
	/// The slot type must be restored first: its setter scrolls to the best item, and only after
	/// that can the saved index override that scroll.
	/// </summary>
	protected override void UpdateFromMenuState()
	{
		object itemSlotType;
		if (_MenuState.Vars.TryGetValue("ItemSlotType", out itemSlotType))
		{
			ItemSlotType = (ItemSlotType)itemSlotType;
		}

		object desiredItemIndex;
		if (_MenuState.Vars.TryGetValue("DesiredItemIndex", out desiredItemIndex))
		{
			_ItemScroller.ScrollToItem(new Vector2((int)desiredItemIndex, 0.0f));
		}
	}

	/// <summary>
	/// With a primary attribute, returns the item just before the first locked one, searching from
	/// index 1, e.g. if index 2 is the first locked item, it returns 1. If none is locked it
	/// returns the last index, or -1 for an empty list. Without a primary attribute, it returns the
	/// first item not yet owned, or 0 if all are owned.
	/// </summary>
	int GetBestItemIndexToDisplay()
	{
		if (!string.IsNullOrEmpty(_ItemSlotInfo.PrimaryAttribute))
		{
			for (int i = 1, iMax = _ItemsForSlot.Count; i < iMax; ++i)
			{
				ItemLockFlags itemLockFlags = GetItemLockFlags(_ItemsForSlot[i], i);
				if (itemLockFlags != ItemLockFlags.NotLocked)
				{
					return i - 1;
				}
			}

			return _ItemsForSlot.Count - 1;
		}
		else
		{
			for (int i = 0, iMax = _ItemsForSlot.Count; i < iMax; ++i)
			{
				ItemStatus itemStatus = PersistentPlayerData.Instance.GetItemStatus(_ItemsForSlot[i].IDString);

				if (itemStatus < ItemStatus.Owned)
				{
					return i;
				}
			}

			return 0;
		}
	}

	void Start()
	{
		InitBaseMenu();

		for (int i = 0; i < _OffscreenItemRendering.Length; ++i)
		{
			_OffscreenItemRendering[i] = SharedUI.Instance.CreateOffscreenItemRenderer("OffscreenItem" + i);
		}

		// Forces the first Update to select an item and fill the offscreen renderers.
		_CurrentItemIndex = -1;

		GameObject mannequinGameObject = GameObject.FindGameObjectWithTag("PlayerMannequin");
		_PlayerMannequin = mannequinGameObject != null ? mannequinGameObject.GetComponent<PlayerMannequin>() : null;

		// Handles a purchase requested before this menu existed.
		CheckWantsToBuyItem();
	}

	void OnDestroy()
	{
		for (int i = 0; i < _OffscreenItemRendering.Length; ++i)
		{
			if (_OffscreenItemRendering[i] != null)
			{
				Destroy(_OffscreenItemRendering[i].gameObject);
			}
		}
	}

	void CheckWantsToBuyItem()
	{
		// The request is cleared before the purchase runs, so each request is bought once even
		// though this runs every frame.
		if (PersistentPlayerData.Instance.WantsToBuyItem != null)
		{
			_CurrentItem = PersistentPlayerData.Instance.WantsToBuyItem;
			PersistentPlayerData.Instance.WantsToBuyItem = null;

			HandleBuyItemConfirmed();
		}
	}

	void Update()
	{
		UpdateTransition();

		// The scroller is not updated while a popup is shown, so input on the dialog does not move
		// the items behind it.
		if (!SharedUI.Instance.PopupDialog.IsVisible)
		{
			_ItemScroller.Update(GetPositionInMenuSpace(Input.mousePosition));

			float itemScrollOffset = _ItemScroller.ScrollOffset.x;

			int displayIndex = 0;

			// Splits the offset into an item index and the remainder. Example with ItemWidth 474
			// and offset 711: 711 / 474 = 1.5, so the index is 1 and the remainder is 0.5 * 474 =
			// 237. A zero or negative offset keeps index 0 and the raw offset.
			if (itemScrollOffset > 0.0f)
			{
				float itemIndexAndOffset = itemScrollOffset / ItemWidth;
				displayIndex = Mathf.FloorToInt(itemIndexAndOffset);
				float offsetOfItem = itemIndexAndOffset - Mathf.Floor(itemIndexAndOffset);
				itemScrollOffset = offsetOfItem * ItemWidth;
			}

			if (displayIndex != _CurrentItemIndex)
			{
				SetCurrentItemIndex(displayIndex);

				if (_CurrentItem != null)
				{
					Analytics.Instance.SendEvent("Scrolled To Item", "ID", _CurrentItem.IDString);
				}
			}

			// Moves the sheet left by the remainder, so the sheet slides off as the next one
			// slides in.
			_ItemOffset = new Vector2(-itemScrollOffset + _ItemScroller.BoxRect.x,
									  _ItemScroller.BoxRect.y);
		}

		// Runs even while a popup is visible.
		CheckWantsToBuyItem();
	}

	ItemLockFlags GetItemLockFlags(ItemData inItem, int inItemIndex)
	{
		return GetItemLockFlags(_ItemsForSlot, inItem, inItemIndex);
	}

	/// <summary>
	/// The shop's locks on item inItemIndex of its slot's items, inItemsForSlot.
	/// </summary>
	public static ItemLockFlags GetItemLockFlags(List<ItemData> inItemsForSlot, ItemData inItem, int inItemIndex)
	{
		// Both flags can be set together. Index 0 can never get LockedByItemRequirement because it
		// has no previous item.
		ItemLockFlags lockFlags = ItemLockFlags.NotLocked;

		ItemStatus currentStatus = PersistentPlayerData.Instance.GetItemStatus(inItem.IDString);

		if (currentStatus == ItemStatus.Locked)
		{
			lockFlags |= ItemLockFlags.LockedByPlayerLevel;
		}

		if (inItemIndex > 0 && inItem.DoesRequirePreviousItem)
		{
			ItemStatus prevItemCurrentStatus = PersistentPlayerData.Instance.GetItemStatus(inItemsForSlot[inItemIndex - 1].IDString);

			// The previous item must be owned, or have a status that ranks above Owned, to unlock
			// this one.
			if (prevItemCurrentStatus < ItemStatus.Owned)
			{
				lockFlags |= ItemLockFlags.LockedByItemRequirement;
			}
		}

		return lockFlags;
	}

	/// <summary>
	/// Plays the slide sound and loads the current item and the following item into the two
	/// offscreen renderers, each drawn locked or unlocked. At the last index, renderer 1 keeps
	/// whatever it showed before; OnGUI does not draw it then.
	/// </summary>
	void SetCurrentItemIndex(int inCurrentItemIndex)
	{
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.MenuSlideClip);

		_CurrentItemIndex = inCurrentItemIndex;

		_CurrentItem = _ItemsForSlot[_CurrentItemIndex];
		_CurrentItemStatus = PersistentPlayerData.Instance.GetItemStatus(_CurrentItem.IDString);

		if (_CurrentItemStatus == ItemStatus.NewlyUnlocked)
		{
			if (!_SeenItems.Contains(_CurrentItem))
			{
				_SeenItems.Add(_CurrentItem);
			}
		}

		bool isLocked = GetItemLockFlags(_CurrentItem, _CurrentItemIndex) != ItemLockFlags.NotLocked;

		_OffscreenItemRendering[0].SetItem(_CurrentItem, isLocked);

		if (_CurrentItemIndex + 1 < _ItemsForSlot.Count)
		{
			ItemData otherItem = _ItemsForSlot[_CurrentItemIndex + 1];

			isLocked = GetItemLockFlags(otherItem, _CurrentItemIndex + 1) != ItemLockFlags.NotLocked;
			_OffscreenItemRendering[1].SetItem(otherItem, isLocked);
		}
	}

	void GoBack()
	{
		// Seen flags are written only when something was collected.
		if (_SeenItems.Count > 0)
		{
			PersistentPlayerData.Instance.SetNewFlagsofItemsToSeen(_SeenItems);
		}

		BaseMenu backMenu = MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToRight, DefaultMenuTransitionTime);

		if (backMenu is ShopMenu)
		{
			((ShopMenu)backMenu).CachedScrollOffset = CachedShopScrollOffset;
		}
	}

	/// <summary>
	/// Only shown from the ClickBuyButton tutorial stage on; the button opens a popup that explains
	/// the lock.
	/// </summary>
	void DoLockedItemButtonGUI(ItemLockFlags inItemLockFlags)
	{
		if (PersistentPlayerData.Instance.TutorialStage >= TutorialStage.ClickBuyButton)
		{
			_BuyButton.Text = "How Get It?!";
			_BuyButton.ContentText = string.Empty;

			if (_BuyButton.DoGUI())
			{
				Analytics.Instance.SendEvent("Clicked How Get It", "ID", _CurrentItem.IDString);
				ShowLockedWarning(inItemLockFlags);
			}
		}
	}

	void DoPrimaryAttributeItemButtonGUI()
	{
		// The buy button appears only when this item's attribute is above the best one already
		// owned in the slot. Otherwise nothing is drawn.
		float maxOwnedAttributeValue = GeMaxOwnedPrimaryAttributeValueForSlot();
		float itemPrimaryAttribute = PersistentPlayerData.Instance.GetPrimaryAttributeForItem(_CurrentItem);

		if (itemPrimaryAttribute > maxOwnedAttributeValue)
		{
			_BuyButton.Text = "Buy";
			_BuyButton.ContentText = _CurrentItem.Cost.ToString("n0");

			// During the tutorial this one item is bought directly, with no gold check and no
			// confirmation, and a bouncing arrow points at the button.
			if (PersistentPlayerData.Instance.TutorialStage < TutorialStage.ClickBuyButton && _CurrentItem.IDString == "RustyBucket")
			{
				if (_BuyButton.DoGUI())
				{
					_PlayerMannequin.IsFirstPurchase = true;
					HandleBuyItemConfirmed();
				}

				_BouncingArrowDance.DrawTextureNoScale(_BouncingArrowRect, _BouncingArrowTexture);
			}
			else if (_BuyButton.DoGUI())
			{
				TryBuyCurrentItem();
			}
		}
	}

	void DoNormalForSaleItemButtonGUI()
	{
		_BuyButton.Text = "Buy";
		_BuyButton.ContentText = _CurrentItem.Cost.ToString("n0");

		if (_BuyButton.DoGUI())
		{
			TryBuyCurrentItem();
		}
	}

	void DoOwnedItemButtonGUI()
	{
	}

	void OnGUI()
	{
		DoBaseMenuGUI();

		DrawSolidBackground();

		if (!Application.isLoadingLevel)
		{
			SharedUI.Instance.DrawVellum(_BackgroundRect);

			GUI.DrawTexture(_SlotNameBackgroundRect, _SlotNameBackgroundTexture);

			// Sets a fixed slot-name font size for these three languages; other languages keep
			// whatever size the style already has.
			if (LocalizationManager.Instance.CurrentLanguage == SystemLanguage.German || LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Portuguese)
			{
				_SlotNameStyle.fontSize = 55;
			}
			else if (LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Spanish)
			{
				_SlotNameStyle.fontSize = 52;
			}

			string localizedSlotName = LM.Localize(_ItemSlotInfo.Name);
			UIUtils.LabelWithDropShadow(_SlotNameRect, localizedSlotName, localizedSlotName, _SlotNameStyle, _SlotNameShadowOffset);

			if (_CurrentItemIndex >= 0)
			{
				DoItemSheetGUI(0, _ItemOffset);

				// The second sheet is drawn only when a next item exists and the view is partway
				// between items, i.e. the offset is not exactly at the box's left edge.
				if (_CurrentItemIndex + 1 < _ItemsForSlot.Count && _ItemOffset.x != _ItemScroller.BoxRect.x)
				{
					DoItemSheetGUI(1, _ItemOffset + new Vector2(ItemWidth, 0.0f));
				}
			}

			_PositionDots.DoGUI(_CurrentItemIndex, _ItemsForSlot.Count);

			SharedUI.Instance.PlayerGoldAndLevelDisplay.DoGUI(_GoldAndLevelOffset);

			// Back, Escape and Play are shown only from the ClickBuyButton tutorial stage on. The
			// Event check keeps Escape to the KeyDown event of the OnGUI passes.
			if (PersistentPlayerData.Instance.TutorialStage >= TutorialStage.ClickBuyButton)
			{
				if (_BackButton.DoGUI() || (Input.GetKeyDown(KeyCode.Escape) && Event.current.type == EventType.KeyDown))
				{
					GoBack();
				}

				if (_PlayButton.DoGUI())
				{
					StartLevelManager.Instance.StartGame();
				}
			}

			// Chooses the button by state: locked items get the explanation button. For unlocked
			// items with no special requirement, slots with a primary attribute use the attribute
			// comparison, and other slots use the owned or for-sale status.
			if (_CurrentItem != null && _CurrentItemIndex > -1 && !SharedUI.Instance.PopupDialog.IsVisible)
			{
				ItemLockFlags itemLockFlags = GetItemLockFlags(_CurrentItem, _CurrentItemIndex);

				if (itemLockFlags != ItemLockFlags.NotLocked)
				{
					DoLockedItemButtonGUI(itemLockFlags);
				}
				else if (_CurrentItem.SpecialRequirement == SpecialRequirement.None)
				{
					if (_ItemSlotInfo.PrimaryAttribute != null)
					{
						DoPrimaryAttributeItemButtonGUI();
					}
					else if (_CurrentItemStatus == ItemStatus.Owned)
					{
						DoOwnedItemButtonGUI();
					}
					else if (_CurrentItemStatus == ItemStatus.ForSale || _CurrentItemStatus == ItemStatus.NewlyUnlocked)
					{
						DoNormalForSaleItemButtonGUI();
					}
				}
			}

			SharedUI.Instance.PopupDialog.DoGUI();
		}
	}

	void ShowLockedWarning(ItemLockFlags inItemLockFlags)
	{
		// The level lock takes priority when both flags are set. The else branch reads the
		// previous item, which exists because only items past index 0 can carry the
		// item-requirement flag.
		if ((inItemLockFlags & ItemLockFlags.LockedByPlayerLevel) != 0)
		{
			SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Level Not High Enough!"), LM.Localize("To raise your level, beat missions in game"), "No", "Yes", HandleSeeMissionOption);
		}
		else
		{
			SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Previous Item Required!"), LM.Localize("You must first buy the") + LM.Localize(_ItemsForSlot[_CurrentItemIndex - 1].Name) + LM.Localize("to buy this!"), "Okay");
		}
	}

	void HandleSeeMissionOption(int inChoiceIndex)
	{
		// Choice index 1 opens the missions menu; any other choice only closes the popup.
		if (inChoiceIndex == 1)
		{
			MenuManager.Instance.PushMenu("MissionUpdateMenu", MenuTransitionType.ScrollInFromRight);
		}
	}

	void TryUpgradeCurrentItem()
	{
		// An upgrade is offered only when the coin count covers the cost in
		// _CurrentItemUpgradeCost; an exact match is enough.
		if (_CurrentItemUpgradeCost <= PersistentPlayerData.Instance.CoinCount)
		{
			PromptForUpgradeConfirmation();
		}
		else
		{
			PromptNotEnoughGold();
		}
	}

	void TryEquipCurrentItem()
	{
		PersistentPlayerData.Instance.EquipItem(_CurrentItem);
		PersistentPlayerData.Instance.Save();

		HandleItemEquipped(_CurrentItem, true);
	}

	void TryBuyCurrentItem()
	{
		// Equal cost and coin count is enough to buy.
		if (_CurrentItem.Cost <= PersistentPlayerData.Instance.CoinCount)
		{
			PromptForPurchaseConfirmation();
		}
		else
		{
			PromptNotEnoughGold();
		}
	}

	public void PromptForUpgradeConfirmation()
	{
		// The localized text is used as a format string, with the cost as its first argument.
		SharedUI.Instance.PopupDialog.Show(string.Format(LM.Localize("Are you sure you want to spend"), _CurrentItemUpgradeCost), "No", "Yes", HandleConfirmUpgradeChoice);
	}

	public void PromptForPurchaseConfirmation()
	{
		SharedUI.Instance.PopupDialog.Show(string.Format(LM.Localize("Are you sure you want to spend"), _CurrentItem.Cost), "No", "Yes", HandleConfirmPurchaseChoice);
	}

	public void PromptNotEnoughGold()
	{
		SharedUI.Instance.ShowNotEnoughGold(HandleNotEnoughGoldChoice);
	}

	/// <summary>
	/// Buys without checking the cost, because the callers have already checked it or chose to skip
	/// the check, then equips the item with a flourish.
	/// </summary>
	void HandleBuyItemConfirmed()
	{
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.PurchaseItemClip);
		PersistentPlayerData.Instance.BuyItem(_CurrentItem);

		HandleItemEquipped(_CurrentItem, true);
	}

	void HandleConfirmPurchaseChoice(int inChoiceIndex)
	{
		if (inChoiceIndex == 1)
		{
			HandleBuyItemConfirmed();
		}
	}

	void HandleConfirmUpgradeChoice(int inChoiceIndex)
	{
		if (inChoiceIndex == 1)
		{
			UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.PurchaseItemClip);
			PersistentPlayerData.Instance.UpgradeItem(_CurrentItem, _CurrentItemUpgradeCost, _CurrentItemUpgradeValue);

			HandleItemEquipped(_CurrentItem, true);
		}
	}

	void HandleNotEnoughGoldChoice(int inChoiceIndex)
	{
		// The sound plays on every choice. Choice 1 opens the gold store preset to the Gold slot;
		// the cast expects PushMenu to return a GoldMenu.
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.NotEnoughGoldClip);

		if (inChoiceIndex == 1)
		{
			GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenu("GoldMenu", MenuTransitionType.ScrollInFromRight);
			goldMenu.ItemSlotType = ItemSlotType.Gold;
		}
	}

	/// <summary>
	/// Marks the current status as Equipped. With a flourish, it also sets the index straight to
	/// the best item to show, without reloading _CurrentItem or the renderers; Update reloads them
	/// when the scroller's index differs. It then pushes an empty menu and plays the mannequin's
	/// flourish for the item's slot.
	/// </summary>
	public void HandleItemEquipped(ItemData inItem, bool inShouldFlourish)
	{
		_PlayerMannequin.HandleItemEquipped(inItem);

		_CurrentItemStatus = ItemStatus.Equipped;

		if (inShouldFlourish)
		{
			_CurrentItemIndex = GetBestItemIndexToDisplay();

			MenuManager.Instance.PushMenu("EmptyMenu", MenuTransitionType.None);

			_PlayerMannequin.PlayFlourish(inItem.ItemSlotType);
		}
	}

	/// <summary>
	/// Returns 0 if nothing in the slot is owned, so any item with a positive attribute beats it.
	/// </summary>
	float GeMaxOwnedPrimaryAttributeValueForSlot()
	{
		float maxValue = 0.0f;

		foreach (ItemData item in _ItemsForSlot)
		{
			if (PersistentPlayerData.Instance.GetItemStatus(item.IDString) >= ItemStatus.Owned)
			{
				maxValue = Mathf.Max(maxValue, item.PrimaryAttributeValue);
			}
		}

		return maxValue;
	}

	/// <summary>
	/// Adds the costs of the items after inItem, stopping at the first item whose attribute is
	/// above the target. Example: values 1,2,3,4 with costs 10,20,30,40, inItem the first item and
	/// target 3 give 20 + 30 = 50. Returns 0 if inItem is not in the list.
	/// </summary>
	int GetCostToUpgradeItem(ItemData inItem, float inDesiredPrimaryAttributeValue)
	{
		int cost = 0;
		bool doAdd = false;

		foreach (ItemData item in _ItemsForSlot)
		{
			if (item.PrimaryAttributeValue > inDesiredPrimaryAttributeValue)
			{
				break;
			}

			if (doAdd)
			{
				cost += item.Cost;
			}

			if (item == inItem)
			{
				doAdd = true;
			}
		}

		return cost;
	}

	void DoItemSheetGUI(int inDisplayIndex, Vector2 inOffset)
	{
		// inDisplayIndex is 0 for the current item and 1 for the next one.
		int displayIndex = _CurrentItemIndex + inDisplayIndex;
		ItemData displayItem = _ItemsForSlot[displayIndex];

		GUI.Label(UIUtils.GetOffsetRect(_ItemBackgroundRect, inOffset), string.Empty, _ItemBackgroundStyle);

		GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemRect, inOffset), _OffscreenItemRendering[inDisplayIndex].RenderTexture);

		string localizedItemName = LM.Localize(displayItem.Name);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_ItemTitleRect, inOffset), localizedItemName, localizedItemName, _ItemTitleStyle, _ItemTitleShadowOffset);

		if (displayIndex > 0)
		{
			GUI.DrawTexture(UIUtils.GetOffsetRect(_LeftArrowRect, inOffset), _LeftArrowTexture);

			// The arrow button rects are not shifted by inOffset, so the click areas stay fixed
			// while the drawn arrows slide with the sheet. The sign of the snap sets the
			// direction: left arrow negative, right arrow positive.
			if (GUI.Button(_LeftArrowButtonRect, string.Empty, _ArrowButtonStyle))
			{
				_ItemScroller.ForceSnapScroll(-0.6f);
			}
		}

		if (displayIndex < _ItemsForSlot.Count - 1)
		{
			GUI.DrawTexture(UIUtils.GetOffsetRect(_RightArrowRect, inOffset), _RightArrowTexture);

			if (GUI.Button(_RightArrowButtonRect, string.Empty, _ArrowButtonStyle))
			{
				_ItemScroller.ForceSnapScroll(0.6f);
			}
		}

		ItemStatus itemStatus = PersistentPlayerData.Instance.GetItemStatus(displayItem.IDString);
		ItemLockFlags itemLockFlags = GetItemLockFlags(displayItem, displayIndex);

		if (itemLockFlags != ItemLockFlags.NotLocked)
		{
			if ((itemLockFlags & ItemLockFlags.LockedByPlayerLevel) != 0)
			{
				// The lock is tinted with _LockColor, and the previous GUI color is restored so
				// later drawing is not tinted.
				Color oldColor = GUI.color;
				GUI.color = _LockColor;
				GUI.DrawTexture(UIUtils.GetOffsetRect(_LockRect, inOffset), _LockTexture);
				GUI.color = oldColor;

				// The main label carries rich-text color tags; the shadow copy is the same text
				// without them.
				string reqText = "<color=red>" + LM.Localize("Req. Player Level") + " " + displayItem.RequiredPlayerLevel + "</color>";
				string reqTextShadow = LM.Localize("Req. Player Level") + " " + displayItem.RequiredPlayerLevel;
				UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_RequiresPlayerLevelRect, inOffset), reqText, reqTextShadow, _RequiresPlayerLevelStyle, _RequiresPlayerLevelShadowOffset);
			}

			if ((itemLockFlags & ItemLockFlags.LockedByItemRequirement) != 0)
			{
				string localizedPrevItemName = LM.Localize(_ItemsForSlot[displayIndex - 1].Name);

				string reqText = "<color=red>Req. " + localizedPrevItemName + "</color>";
				string reqTextShadow = "Req. " + localizedPrevItemName;
				UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_RequiresAxeRect, inOffset), reqText, reqTextShadow, _RequiresAxeStyle, _RequiresAxeShadowOffset);
			}
		}
		else if (itemStatus == ItemStatus.NewlyUnlocked)
		{
			SharedUI.Instance.Figure8Dance.DrawTexture(UIUtils.GetOffsetRect(_NewRect, inOffset), SharedUI.Instance.NewLabelTexture);
		}

		float attributeAmount = 0.0f;

		// With a primary attribute, the value stored for this item is formatted twice: a true last
		// argument for the main label and false for the shadow. Otherwise the item's stats text is
		// shown, with its color tags stripped for the shadow.
		if (_ItemSlotInfo.PrimaryAttribute != null)
		{
			attributeAmount = PersistentPlayerData.Instance.GetPrimaryAttributeForItem(displayItem);

			string formattedItemStat = ItemManager.Instance.FormatPrimaryAttribute(_ItemSlotInfo.PrimaryAttribute, attributeAmount, string.Empty, true);
			string formattedItemStatShadow = ItemManager.Instance.FormatPrimaryAttribute(_ItemSlotInfo.PrimaryAttribute, attributeAmount, string.Empty, false);
			UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_StatRect, inOffset), formattedItemStat, formattedItemStatShadow, _StatStyle, _StatShadowOffset);
		}
		else
		{
			UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_StatRect, inOffset), displayItem.StatsDescription, UIUtils.GetWithoutColorTags(displayItem.StatsDescription), _StatStyle, _StatShadowOffset);
		}

		if (itemStatus == ItemStatus.Equipped)
		{
			GUI.DrawTexture(UIUtils.GetOffsetRect(_EquippedRect, inOffset), _EquippedTexture);
		}

		string localizedItemDesciption = LM.Localize(displayItem.Description);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_DescriptionRect, inOffset), localizedItemDesciption, localizedItemDesciption, _DescriptionStyle, _DescriptionShadowOffset);
	}
}
