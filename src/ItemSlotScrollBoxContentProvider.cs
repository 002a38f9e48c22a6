/*
 * Supplies the rows of the shop's slot scroll box. Row 0 is a header with the shop title, player
 * level, coin and token counts and navigation buttons, and each later row shows one slot type from
 * the "Bling" item category. Row indices are shifted by one against that category's slot list to
 * leave room for the header. GetItemCount loads and caches the category on its first call, and
 * HandleClickOnItem and DrawSlotElement read that cache without loading it, so GetItemCount must
 * run before them. The tutorial stage decides whether the header shows its resources box and
 * buttons, and whether a bouncing arrow points at the Helm slot.
 */
using UnityEngine;
using System.Collections.Generic;

// provide content for the shop menu's item slot scroll box
[System.Serializable]
public class ItemSlotScrollBoxContentProvider : BaseScrollBoxContentProvider 
{
    [SerializeField]
    private Rect _HeaderBackgroundRect = new Rect(0f, 0f, 592f, 100f);
    [SerializeField]
    private Rect _ShopLabelBackgroundRect = new Rect(0f, 0f, 592f, 100f);
    [SerializeField]
    private Rect _ShopLabelRect = new Rect(0f, 0f, 592f, 100f);

    /// <summary>
    /// Coin count label; its GUIContent text is rewritten every time the header is drawn, so it
    /// always shows the current count.
    /// </summary>
    [SerializeField]
    private Rect _GoldAmountRect = new Rect(0f, 0f, 640f, 100f);
    [SerializeField]
    private GUIContent _GoldAmountContent;
    [SerializeField]
    private GUIStyle _GoldAmountStyle;
    [SerializeField]
    private Vector2 _GoldAmountShadowOffset = new Vector2(2f, 2f);

    /// <summary>
    /// Its height is added to the header row's height once the tutorial reaches
    /// QuestComplete_AwardReceived.
    /// </summary>
    [SerializeField]
    private Rect _ResurrectionBackgroundRect = new Rect(0f, 0f, 592f, 100f);
    [SerializeField]
    private PrettyButton _GimmeButton;

    [SerializeField]
    private Rect _TokenAmountRect = new Rect(0f, 0f, 200f, 100f);
    [SerializeField]
    private GUIContent _TokenAmountContent;
    [SerializeField]
    private GUIStyle _TokenAmountStyle;
    [SerializeField]
    private Vector2 _TokenAmountShadowOffset = new Vector2(2f, 2f);
    [SerializeField]
    private PrettyButton _BuyTokensButton;

    [SerializeField]
    private Rect _BouncingArrowRect = new Rect(0f, 0f, 400f, 400f);
    [SerializeField]
    private Texture2D _BouncingArrowTexture;
    [SerializeField]
    private DancingUIParams _BouncingArrowDance;

    [SerializeField]
    private Rect _PlayerLevelRect = new Rect(0f, 0f, 592f, 100f);
    [SerializeField]
    private GUIStyle _PlayerLevelStyle;
    [SerializeField]
    private Vector2 _PlayerLevelShadowOffset = new Vector2(2f, 2f);
    [SerializeField]
    private PrettyButton _BackButton;
    [SerializeField]
    private PrettyButton _PlayButton;
    [SerializeField]
    private PrettyButton _BuyGoldButton;

    [SerializeField]
    private Rect _BackgroundRect = new Rect(0f, 0f, 592f, 100f);

    /// <summary>
    /// Gap added below every row, header included, when computing row heights.
    /// </summary>
    [SerializeField]
    private float _ItemPadding = 10f;

    [SerializeField]
    private Rect _SlotNameBackgroundRect = new Rect(48f, 48f, 200f, 200f);
    [SerializeField]
    private Texture2D _SlotNameBackgroundTexture;
    [SerializeField]
    private Rect _EquippedItemRect = new Rect(0f, 0f, 400f, 100f);
    [SerializeField]
    private GUIStyle _EquippedItemStyle;
    [SerializeField]
    private Vector2 _EquippedItemShadowOffset = new Vector2(2f, 2f);
    [SerializeField]
    private Rect _EquippedStatRect = new Rect(0f, 0f, 400f, 100f);
    [SerializeField]
    private GUIStyle _EquippedStatStyle;
    [SerializeField]
    private Vector2 _EquippedStatShadowOffset = new Vector2(2f, 2f);
    /// <summary>
    /// Shown only on clickable slots; locked slots get the lock texture in its place.
    /// </summary>
    [SerializeField]
    private PrettyButton _SelectSlot;
    [SerializeField]
    private Rect _LockedRect = new Rect(0f, 0f, 100f, 100f);
    [SerializeField]
    private Texture2D _LockedTexture;
    [SerializeField]
    private Rect _SlotNameRect = new Rect(0f, 0f, 400f, 100f);
    [SerializeField]
    private GUIStyle _SlotNameStyle;
    [SerializeField]
    private GUIStyle _SlotNameGrayStyle;
    [SerializeField]
    private Vector2 _SlotNameShadowOffset = new Vector2(2f, 2f);
    [SerializeField]
    private Rect _NewLabelRect = new Rect(0f, 0f, 400f, 100f);
    [SerializeField]
    private Rect _MeterOutlineRect = new Rect(0f, 0f, 100f, 100f);
    [SerializeField]
    private Texture2D _MeterOutlineTexture;
    [SerializeField]
    private Rect _MeterFillRect = new Rect(0f, 0f, 100f, 100f);
    [SerializeField]
    private Texture2D _MeterFillTexture;

    /// <summary>
    /// Hidden from the inspector and must be assigned before any slot is clicked, since both click
    /// paths call SetSelectedItemType on it.
    /// </summary>
    [HideInInspector]
    public ShopMenu ShopMenu;

    /// <summary>
    /// Cached sum of the slot-row heights (rows 1 and up); 0 marks it as not yet computed.
    /// </summary>
    private float _TotalHeight = 0f;

    /// <summary>
    /// Stays null until GetItemCount first loads it.
    /// </summary>
    private ItemCategory _BlingCategory;

    /// <summary>
    /// Counts one header row plus one row per slot type; e.g. a category with 6 slot types gives 7
    /// rows, indices 0 to 6.
    /// </summary>
    public override int GetItemCount()
    {
        if (_BlingCategory == null)
        {
            _BlingCategory = ItemManager.Instance.GetItemCategory("Bling");
        }

        return _BlingCategory.ItemSlotTypes.Count + 1; // +1 for the header
    }

    /// <summary>
    /// Every slot row has the same height: the background's bottom edge plus padding, e.g. y 0,
    /// height 100 and padding 10 give 110. The header is its own background's bottom plus padding,
    /// plus the resurrection box once the tutorial stage is reached, so its height changes when
    /// that stage is passed.
    /// </summary>
    public override float GetItemHeight(int inItemIndex)
    {
        if (inItemIndex > 0)
        {
            return _BackgroundRect.y + _BackgroundRect.height + _ItemPadding;
        }

        bool isTutorialDone = (PersistentPlayerData.Instance.TutorialStage >= TutorialStage.QuestComplete_AwardReceived);
        float resurrectionBoxHeight = isTutorialDone ? _ResurrectionBackgroundRect.height : 0f;

        return _HeaderBackgroundRect.y + _HeaderBackgroundRect.height + resurrectionBoxHeight + _ItemPadding;
    }

    /// <summary>
    /// The slot rows are summed on the first call and reused afterwards; 0 means "not yet
    /// computed", so a total that sums to 0 is recomputed on every call. The header row is added
    /// on every call, since its height follows the tutorial stage.
    /// </summary>
    public override float GetHeightOfAllItems()
    {
        if (_TotalHeight == 0f)
        {
            int itemCount = GetItemCount();
            for (int index = 1; index < itemCount; ++index)
            {
                _TotalHeight += GetItemHeight(index);
            }
        }

        return _TotalHeight + GetItemHeight(0);
    }

    /// <summary>
    /// Index 0 is the header and ignores clicks; other indices map to slot index minus one, and
    /// locked slots are ignored, using the same test that hides their select button.
    /// </summary>
    public override void HandleClickOnItem(int inItemIndex)
    {
        if (inItemIndex > 0)
        {
            ItemSlotType clickedSlotType = _BlingCategory.ItemSlotTypes[inItemIndex - 1];
            if (ShouldItemSlotBeClickable(clickedSlotType))
            {
                ShopMenu.SetSelectedItemType(clickedSlotType);
            }
        }
    }

    public override void DrawElement(float inVerticalOffset, int inItemIndex)
    {
        // Slot rows receive a zero-based index into the slot list, already shifted past the
        // header.
        if (inItemIndex > 0)
        {
            DrawSlotElement(inVerticalOffset, inItemIndex - 1);
        }
        else
        {
            DrawHeaderElement(inVerticalOffset);
        }
    }

    /// <summary>
    /// Draws the resources box: coin and token counts formatted with "n0", so 12345 prints with
    /// group separators and no decimals, e.g. 12,345 in an English culture. After the tutorial
    /// stage it adds buttons that push the gold menu preset to Gold or ResurrectionToken. The
    /// vellum uses the full offset, while the labels use only its y.
    /// </summary>
    void DrawElementResourcesHeader(Vector2 inOffset)
    {
        SharedUI.Instance.DrawVellum(UIUtils.GetOffsetRect(_ResurrectionBackgroundRect, inOffset));

        _GoldAmountContent.text = "\u2005" + PersistentPlayerData.Instance.CoinCount.ToString("n0");
        UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_GoldAmountRect, inOffset.y), _GoldAmountContent, _GoldAmountStyle, _GoldAmountShadowOffset, true);

        _TokenAmountContent.text = "\u2005x " + PersistentPlayerData.Instance.ResurrectionTokenCount.ToString("n0");
        UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_TokenAmountRect, inOffset.y), _TokenAmountContent, _TokenAmountStyle, _TokenAmountShadowOffset, true);

        if (PersistentPlayerData.Instance.TutorialStage >= TutorialStage.QuestComplete_AwardReceived)
        {
            if (_BuyGoldButton.DoGUI(inOffset))
            {
                GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenu("GoldMenu", MenuTransitionType.ScrollInFromRight);
                goldMenu.ItemSlotType = ItemSlotType.Gold;
            }
            
            if (_BuyTokensButton.DoGUI(inOffset))
            {
                GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenu("GoldMenu", MenuTransitionType.ScrollInFromRight);
                goldMenu.ItemSlotType = ItemSlotType.ResurrectionToken;
            }
        }
    }

    /// <summary>
    /// Draws row 0 in order: background, shop title, level line, coin count, tutorial-gated
    /// buttons, and finally the resources box.
    /// </summary>
    public void DrawHeaderElement(float inVerticalOffset)
    {
        // background
        SharedUI.Instance.DrawVellum(UIUtils.GetYOffsetRect(_HeaderBackgroundRect, inVerticalOffset));
        GUI.DrawTexture(UIUtils.GetYOffsetRect(_ShopLabelBackgroundRect, inVerticalOffset), _SlotNameBackgroundTexture);

        string shopLabel = LM.Localize("Ye Shoppe!");
        UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_ShopLabelRect, inVerticalOffset), shopLabel, shopLabel, _SlotNameStyle, _SlotNameShadowOffset);

        int playerLevelIndex = PersistentPlayerData.Instance.PlayerLevelIndex;
        // PlayerLevelIndex indexes Levels directly, so it must lie within that list.
        string playerLevelName = PlayerLevelManager.Instance.Levels[playerLevelIndex].Name;
        // The displayed level is one-based: index 2 prints as "Level 3" followed by the level's
        // name.
        string levelLabel = string.Format(
            LM.Localize("Level") + " {0}: {1}", 
            playerLevelIndex + 1, 
            LM.Localize(playerLevelName));
        UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_PlayerLevelRect, inVerticalOffset), levelLabel, levelLabel, _PlayerLevelStyle, _PlayerLevelShadowOffset);
        
        // gold amount
        _GoldAmountContent.text = "\u2005" + PersistentPlayerData.Instance.CoinCount.ToString("n0");
        UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_GoldAmountRect, inVerticalOffset), _GoldAmountContent, _GoldAmountStyle, _GoldAmountShadowOffset, true);

        // The header moves only vertically inside the scroll box, so x stays 0.
        Vector2 offset = new Vector2(0, inVerticalOffset);

        // buttons
        if (PersistentPlayerData.Instance.TutorialStage >= TutorialStage.QuestComplete_AwardReceived)
        {
            if (_GimmeButton.DoGUI(offset))
            {
                GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenu("GoldMenu", MenuTransitionType.ScrollInFromRight);
                goldMenu.ItemSlotType = ItemSlotType.FreeStuff;
            }

            // Back triggers on the button or on Escape, and Escape only counts during a KeyDown
            // GUI event; && binds tighter than ||, so the Escape check forms a single term. The
            // menu is popped and then the camera is re-enabled.
            if (_BackButton.DoGUI(offset) || Input.GetKeyDown(KeyCode.Escape) && Event.current.type == EventType.KeyDown)
            {
                MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToRight);
                MenuManager.Instance.ReenableCamera();
            }

            if (_PlayButton.DoGUI(offset))
            {
                StartLevelManager.Instance.StartGame();
            }
        }
        
        // Drawn last, so within the header it draws over the parts drawn before it.
        DrawElementResourcesHeader(offset);
    }
    
    /// <summary>
    /// inItemIndex here is zero-based into the slot list. Clickable slots get the normal vellum,
    /// texture and style. Locked ones are drawn only during Repaint, with a gray vellum, a
    /// desaturated texture via Graphics.DrawTexture and the gray style, so locked slot names are
    /// skipped on other event types.
    /// </summary>
    public void DrawSlotElement(float inVerticalOffset, int inItemIndex)
    {
        ItemSlotType itemSlotType = _BlingCategory.ItemSlotTypes[inItemIndex];
        ItemSlotInfo itemSlotInfo = ItemManager.Instance.GetItemSlotInfo(itemSlotType);
        Vector2 offset = new Vector2(0, inVerticalOffset);

        bool shouldItemSlotBeClickable = ShouldItemSlotBeClickable(itemSlotType);

        // box
        string itemSlotName = LM.Localize(itemSlotInfo.Name);
        if (shouldItemSlotBeClickable)
        {
            SharedUI.Instance.DrawVellum(UIUtils.GetOffsetRect(_BackgroundRect, offset));
            GUI.DrawTexture(UIUtils.GetOffsetRect(_SlotNameBackgroundRect, offset), _SlotNameBackgroundTexture);

            // german and portuguese get smaller font size
            if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.German ||
                LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Portuguese)
            {
                // The size is written into the shared style, so it stays in effect for later rows
                // and frames; other languages keep whatever size the style already holds.
                _SlotNameStyle.fontSize = 50;
            }
            // spanish get smaller for more space
            else if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Spanish)
            {
                _SlotNameStyle.fontSize = 48;
            }

            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_SlotNameRect, offset), itemSlotName, itemSlotName, _SlotNameStyle, _SlotNameShadowOffset);
        }
        else if (Event.current.type == EventType.Repaint)
        {
            SharedUI.Instance.DrawGrayVellum(UIUtils.GetOffsetRect(_BackgroundRect, offset));
            Graphics.DrawTexture(UIUtils.GetOffsetRect(_SlotNameBackgroundRect, offset), _SlotNameBackgroundTexture, SharedUI.Instance.DesaturatedMaterial);

            // german and portuguese get smaller font size
            if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.German ||
                LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Portuguese)
            {
                _SlotNameGrayStyle.fontSize = 50;
            }
            // spanish get smaller for more space
            else if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Spanish)
            {
                _SlotNameGrayStyle.fontSize = 48;
            }

            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_SlotNameRect, offset), itemSlotName, itemSlotName, _SlotNameGrayStyle, _SlotNameShadowOffset);
        }

        // equipped name
        ItemData equippedItem = PersistentPlayerData.Instance.GetEquippedItem(itemSlotType);
        // Slots with nothing equipped show no item name, stat or meter.
        if (equippedItem != null)
        {
            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_EquippedItemRect, offset), LM.Localize(equippedItem.Name), _EquippedItemStyle, _EquippedItemShadowOffset);

            if (itemSlotInfo.PrimaryAttribute != null)
            {
                // equipped stats
                float statValue = PersistentPlayerData.Instance.GetPrimaryAttributeForItem(equippedItem);
                // Clickable slots pass an empty tint, and locked slots pass a fixed color string
                // so their stat text stands apart.
                string tintColor = shouldItemSlotBeClickable ? string.Empty : "808080ff";

                // german text needs a smaller font
                if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.German)
                {
                    _EquippedStatStyle.fontSize = 43;
                }

                // Two formats of the same stat are made: the labelled one is the visible text, and
                // the unlabelled one is passed as the second text to the drop-shadow label.
                string withLabel = ItemManager.Instance.FormatPrimaryAttribute(itemSlotInfo.PrimaryAttribute, statValue, tintColor, true);
                string withoutLabel = ItemManager.Instance.FormatPrimaryAttribute(itemSlotInfo.PrimaryAttribute, statValue, tintColor, false);
                UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_EquippedStatRect, offset), withLabel, withoutLabel, _EquippedStatStyle, _EquippedStatShadowOffset);

                // meters
                float minStatValue, maxStatValue;
                ItemManager.Instance.GetMinAndMaxPrimaryAttributesForSlotType(itemSlotType, out minStatValue, out maxStatValue);

                // Meter fill is the stat's position within the slot's range: e.g. min 10, max 50
                // and stat 30 give a range of 40 and a percent of 0.5.
                float range = maxStatValue - minStatValue;
                float percent = (statValue - minStatValue) / range;

                GUI.DrawTexture(UIUtils.GetOffsetRect(_MeterOutlineRect, offset), _MeterOutlineTexture);
                // The fill rect is shifted only in y, and both its width and its texture's
                // horizontal coordinate are scaled by percent, so the texture is cropped rather
                // than squashed; 0.5 gives half the width showing the left half of the texture.
                Rect fillRect = _MeterFillRect;
                fillRect.y += inVerticalOffset;
                fillRect.width *= percent;
                Rect texCoord = new Rect(0, 0, percent, 1);
                GUI.DrawTextureWithTexCoords(fillRect, _MeterFillTexture, texCoord);
            }
        }
        
        if (shouldItemSlotBeClickable)
        {
            // select button
            if (_SelectSlot.DoGUI(offset))
            {
                // Same path as a row click: the selected slot type is handed to the shop menu.
                ShopMenu.SetSelectedItemType(_BlingCategory.ItemSlotTypes[inItemIndex]);
            }
        }
        else
        {
            // locked
            GUI.DrawTexture(UIUtils.GetOffsetRect(_LockedRect, offset), _LockedTexture);
        }

        // Helm arrow if needed
        if ((PersistentPlayerData.Instance.TutorialStage < TutorialStage.QuestComplete_AwardReceived) &&
            (itemSlotType == ItemSlotType.Helm))
        {
            // The arrow shows on the Helm row only before QuestComplete_AwardReceived, the same
            // stage that unlocks the header buttons.
            _BouncingArrowDance.DrawTextureNoScale(UIUtils.GetOffsetRect(_BouncingArrowRect, offset), _BouncingArrowTexture);
        }

        // new indicator
        GameMode.NewForSaleStatus status = PersistentPlayerData.Instance.GetNewestForSaleStatusForSlot(itemSlotType);
        // The newness label is drawn on every row, clickable or locked, from the slot's newest
        // for-sale status.
        SharedUI.Instance.DrawItemNewnessLabel(UIUtils.GetOffsetRect(_NewLabelRect, offset), status);
    }

    /// <summary>
    /// Tests the item at index 1 of the slot's list, not index 0: the slot unlocks once that item's
    /// status is anything other than NotForSale. A slot with zero or one item is never clickable.
    /// </summary>
    private bool ShouldItemSlotBeClickable(ItemSlotType inSlotType)
    {
        List<ItemData> items = ItemManager.Instance.GetItemsForSlot(inSlotType);
        if (items.Count > 1)
        {
            // At least one level 2+ item otherwise the UI does not appear.
            ItemStatus firstLevel2ItemStatus = PersistentPlayerData.Instance.GetItemStatus(items[1].IDString);
            return (firstLevel2ItemStatus != ItemStatus.NotForSale);
        }

        return false;
    }
}
