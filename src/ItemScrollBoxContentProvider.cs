/*
 * Supplies the rows of a scroll box for a shop screen. Row 0 is a header with the back button, the
 * player's balance and a button that switches between free offers and gold. Each later row is one
 * item of the current slot type. The ItemSlotType setter loads the item list, picture sheet and
 * background height, and it must run before the scroll box asks for counts, heights or drawing,
 * because those read _ItemsForSlot. Each item row dispatches on its special requirement to a
 * handler that sets up the shared buy button and reacts to a click with a purchase, a video ad or
 * a Facebook action.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemScrollBoxContentProvider : BaseScrollBoxContentProvider
{
    private ItemSlotType _ItemSlotType;
    private List<ItemData> _ItemsForSlot;
    
    //header
    [SerializeField] private Rect _HeaderBackgroundRect = new Rect(0, 0, 200, 200);
    [SerializeField] private Vector2 _BackButtonOffset = new Vector2(0, 0);
    [SerializeField] private Rect _BankAmountRect = new Rect(0, 0, 200, 200);
    [SerializeField] private Vector2 _BankAmountShadowOffset = new Vector2(0, 0);
    [SerializeField] private GUIContent _BankAmountContent;
    [SerializeField] private GUIStyle _BankAmountStyle;
    [SerializeField] private GUIStyle _ResurrectionTokenAmountStyle;
    [SerializeField] private PrettyButton _GimmeButton;
    
    [SerializeField] private float _UnderHeaderPadding = 5.0f;
    
    //per item
    [SerializeField] private Rect _ItemPictureRect      = new Rect(0, 0, 170.66f, 170.66f);
    [SerializeField] private Rect _ItemStickerRect      = new Rect(0, 0, 200, 200);
    [SerializeField] private Rect _ItemNameRect         = new Rect(0, 0, 200, 200);
    [SerializeField] private Rect _GoldAmountRect       = new Rect(0, 0, 200, 200);
    [SerializeField] private Rect _DividerRect          = new Rect(0, 0, 200, 200);
    [SerializeField] private Rect _AllItemsBackgroundRect = new Rect(0, 0, 200, 200);

    [SerializeField] private Vector2 _TextShadowOffset = new Vector2(2, 2);
    
    /// <summary>
    /// Not serialized. It comes from the slot info whenever ItemSlotType is set, and while it is
    /// null, item pictures are skipped.
    /// </summary>
    private Texture2D _PictureSheetTexture;
    [SerializeField] private Texture2D _BestDealTexture;
    [SerializeField] private Texture2D _MostPopularTexture;
    [SerializeField] private Texture2D _FreeTexture;
    [SerializeField] private Texture2D _FacebookTexture;
    
    [SerializeField] private GUIContent _GoldAmountContent;
    [SerializeField] private GUIContent _TokenAmountContent;
    
    /// <summary>
    /// One button instance is shared by every item row. Each requirement handler rewrites its text,
    /// content and localization flag just before drawing it, so no row can rely on settings left by
    /// another.
    /// </summary>
    [SerializeField] private PrettyButton _BuyButton;
    [SerializeField] private PrettyButton _BuyGoldButton;
    [SerializeField] private Texture2D _DividerTexture;
    
    [SerializeField] private GUIStyle _TextStyle;

    public ItemSlotType ItemSlotType
    {
        get { return _ItemSlotType;}
        set
        {
            _ItemSlotType = value;
            _ItemsForSlot = ItemManager.Instance.GetItemsForSlot(_ItemSlotType);
            _PictureSheetTexture = ItemManager.Instance.GetItemSlotInfo(_ItemSlotType).PictureSheet;
            // Sizes the shared item background to cover every item row. For example, with 4 items,
            // a divider bottom (y plus height) of 150 and padding 5, the height is 4 × 150 + 7.5 =
            // 607.5.
            _AllItemsBackgroundRect.height = (_ItemsForSlot.Count * (_DividerRect.y + _DividerRect.height)) + (_UnderHeaderPadding * 1.5f); //1.5f for header padding and bottom padding
        }
    }
    
    public void Init(GoldMenu inGoldMenu)
    {
        // Fills the serialized GUIContents with shared coin, coin-bag and token icons. Their text
        // is rewritten on each draw.
        _GoldAmountContent.image = SharedUI.Instance.CoinTexture;
        _BankAmountContent.image = SharedUI.Instance.CoinBagTexture;
        _TokenAmountContent.image = SharedUI.Instance.ResurrectionTokenTexture;
        
        // Changes the font size on the shared text style only for Portuguese. For other languages
        // the serialized size stays.
        if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.Portuguese)
        {
            _TextStyle.fontSize = 36;
        }
    }
    
    private int itemCount;
    
    public override int GetItemCount()
    {
        // Adds one for the header row, so an empty item list still yields a single row.
        return _ItemsForSlot.Count + 1;
    }
   
    public override float GetItemHeight(int inItemIndex)
    {
        // Index 0 is the header: its bottom edge plus padding. Every other index gets the
        // divider's bottom edge, so all item rows share one height.
        if(inItemIndex > 0)
        {
            return _DividerRect.y + _DividerRect.height;
        }
        
        return _HeaderBackgroundRect.y + _HeaderBackgroundRect.height + _UnderHeaderPadding;
    }
    
    public override float GetHeightOfAllItems()
    {
        // Uses row 1's height for every item because item rows are uniform. For example, a header
        // bottom of 200 plus padding 5 gives 205; with 3 items of 150, the total is 205 + 450 =
        // 655. An empty list yields just the header height.
        return GetItemHeight(0) + (GetItemHeight (1) * _ItemsForSlot.Count);
    }
    
    public override void DrawElement(float inVerticalOffset, int inItemIndex)
    {
        // Only the vertical offset varies. Every rect in this class is laid out relative to the
        // top of its row.
        Vector2 offset = new Vector2(0, inVerticalOffset);
        
        if(inItemIndex == 0)
        {
            DrawElementHeader(offset);
        }
        else
        {
            // Subtracts one to skip the header, so scroll row 1 maps to item 0.
            DrawElementItem(offset, inItemIndex - 1);
        }
    }    
    
    private void DrawElementItem(Vector2 inOffset, int inItemIndex)
    {
        ItemData item = _ItemsForSlot[inItemIndex];
        
        // The background for all items is drawn once, with the first item row. Its height from the
        // ItemSlotType setter spans all rows, so later rows draw over it.
        if(inItemIndex == 0)
        {
            SharedUI.Instance.DrawVellum(UIUtils.GetOffsetRect(_AllItemsBackgroundRect, inOffset));
        }

        if(_PictureSheetTexture != null)
        {
            GUI.DrawTextureWithTexCoords(UIUtils.GetOffsetRect(_ItemPictureRect, inOffset), _PictureSheetTexture, item.SheetTexCoords);
        }
        
        // Runs after the picture and before the sticker checks below. The Free sticker drawn
        // inside the handlers can therefore be covered by Most Popular or Best Deal, which use the
        // same rect.
        DoSpecialRequirementItemButtonGUI(inOffset, item);
        
        // Stickers are chosen by comparing Description with fixed English strings. Both stickers
        // share _ItemStickerRect, so whichever is drawn later is on top.
        if(item.Description == "Most Popular")
        {
            GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemStickerRect, inOffset), _MostPopularTexture);
        }

        if(item.Description == "Best Deal")
        {
            GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemStickerRect, inOffset), _BestDealTexture);
        }

        // The localized name has no color tags, so the same string serves as both the label and
        // its shadow.
        string withoutColorTags = LM.Localize(item.Name);
        UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_ItemNameRect, inOffset), withoutColorTags, withoutColorTags, _TextStyle, _TextShadowOffset);
        
        // A coin bonus takes precedence over a token bonus, and with neither, the description
        // fills the amount slot. For example, coin 0 and token 5 shows "5" with the token icon.
        // "n0" adds group separators and drops decimals, so 12500 becomes "12,500" in an English
        // culture.
        if( item.CoinBonusOnPurchase > 0)
        {
            _GoldAmountContent.text = item.CoinBonusOnPurchase.ToString("n0");
       
            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_GoldAmountRect, inOffset), _GoldAmountContent, _TextStyle, _TextShadowOffset, true);
        }
        else if(item.TokenBonusOnPurchase > 0)
        {
            _TokenAmountContent.text = item.TokenBonusOnPurchase.ToString("n0");

            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_GoldAmountRect, inOffset), _TokenAmountContent, _TextStyle, _TextShadowOffset, true);
        }
        else
        {
            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_GoldAmountRect, inOffset), item.Description, item.Description, _TextStyle, _TextShadowOffset);
        }
        
        //draw divider unless we are the end of list
        if(inItemIndex != _ItemsForSlot.Count-1)
        {
            GUI.DrawTexture(UIUtils.GetOffsetRect(_DividerRect, inOffset), _DividerTexture);
        }
    }
    
    private void DrawElementHeader(Vector2 inOffset)
    {
        SharedUI.Instance.DrawVellum(UIUtils.GetOffsetRect(_HeaderBackgroundRect, inOffset));
        
        // The KeyDown event check keeps Escape from popping the menu on each GUI event within the
        // frame where the key went down.
        if(SharedUI.Instance.BackButton.DoGUI( (_BackButtonOffset + inOffset) ) || ( Input.GetKeyDown(KeyCode.Escape) && Event.current.type == EventType.KeyDown ) )
        {
            MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToRight);
        }
        
        // The token slot shows the token count prefixed with " X ", and every other slot shows the
        // coin bank.
        if(_ItemSlotType == ItemSlotType.ResurrectionToken)
        {
            _TokenAmountContent.text = " X " + PersistentPlayerData.Instance.ResurrectionTokenCount.ToString("n0");

            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_BankAmountRect, inOffset), _TokenAmountContent, _ResurrectionTokenAmountStyle, _BankAmountShadowOffset, true);
        }
        else
        {
            _BankAmountContent.text = PersistentPlayerData.Instance.CoinCount.ToString("n0");

            UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_BankAmountRect, inOffset), _BankAmountContent, _BankAmountStyle, _BankAmountShadowOffset, true);
        }
        
        // The header's second button swaps views. Any non-free slot offers the free-stuff list,
        // and the free-stuff slot offers gold. Both push the GoldMenu exclusively and then set the
        // slot type on the returned menu.
        if(ItemSlotType != ItemSlotType.FreeStuff)
        {
            if(_GimmeButton.DoGUI( inOffset ))
            {
                GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenuExclusive("GoldMenu", MenuTransitionType.ScrollInFromRight);
                goldMenu.ItemSlotType = ItemSlotType.FreeStuff;
            }
        }
        else if(ItemSlotType == ItemSlotType.FreeStuff)
        {
            if(_BuyGoldButton.DoGUI( inOffset ))
            {
                GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenuExclusive("GoldMenu", MenuTransitionType.ScrollInFromRight);
                goldMenu.ItemSlotType = ItemSlotType.Gold;
            }
        }
    }    

    public override void HandleClickOnItem(int inItemIndex)
    {
    }
    
    private void DoSpecialRequirementItemButtonGUI(Vector2 inOffset, ItemData inItem)
    {
        // Disables buying while the popup dialog is visible, so a click can't start a second
        // action behind an open dialog such as "Purchasing...".
        _BuyButton.IsDisabled = SharedUI.Instance.PopupDialog.IsVisible;
        
        // Items whose SpecialRequirement matches none of these cases get no buy button.
        switch(inItem.SpecialRequirement)
        {
            case SpecialRequirement.VideoAd:
                DoVideoAddGUI(inOffset, inItem);
                break;
            case SpecialRequirement.RealMoney:
                DoRealMoneyGUI(inOffset, inItem);
                break;
            case SpecialRequirement.SignInFacebook:
                DoSignInFacebookGUI(inOffset, inItem);
                break;
            case SpecialRequirement.LikeOnFacebook:
                DoLikeOnFacebookGUI(inOffset, inItem);
                break;
            case SpecialRequirement.InviteOnFacebook:
                DoInviteOnFacebookGUI(inOffset, inItem);
                break;
        }
    }
    
    private void DoRealMoneyGUI(Vector2 inOffset, ItemData inItem)
    {
        // The store's formatted price is shown as given rather than passed through localization.
        _BuyButton.ShouldLocalize = false;
        _BuyButton.Text = inItem.FormattedRealMoneyPrice;
        _BuyButton.ContentText = string.Empty;
        _BuyButton.ContentImage = null;

        if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            _BuyButton.Text = "$9.99";
        }
        
        _BuyButton.ContentText = string.Empty;
        _BuyButton.ContentImage = null;
        
        if(_BuyButton.DoGUI(inOffset))
        {
            // An empty or null formatted price is treated as no store connection, and a popup
            // explains it. Otherwise the purchase starts, SharedUI.HandleIAPComplete receives the
            // result, and the "Please Wait" popup keeps the buy button disabled until it closes.
            if(string.IsNullOrEmpty(inItem.FormattedRealMoneyPrice))
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("No Internet Connection!"), LM.Localize("You must be connected to the internet to make in app purchases"), "Okay");
            }
            else
            {
                IAPManager.Instance.Purchase(inItem.IDString, 1, SharedUI.Instance.HandleIAPComplete);

                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Purchasing") + "...", LM.Localize("Please Wait") + "...");
                SharedUI.Instance.PopupDialog.SlideIn();
            }
        }
    }
    
    private void DoVideoAddGUI(Vector2 inOffset, ItemData inItem)
    {
        _BuyButton.ShouldLocalize = true;
        
        GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemStickerRect, inOffset), _FreeTexture);

        _BuyButton.Text = "Video";
        _BuyButton.ContentText = string.Empty;
        _BuyButton.ContentImage = null;
        
        if(_BuyButton.DoGUI(inOffset))
        {
            // A token bonus marks a token video. That choice decides the popup wording and which
            // watched-video counter PersistentPlayerData updates.
            bool isToken = inItem.TokenBonusOnPurchase > 0;
            bool adAvailable = Ads.Instance.IsAdAvailableForItem(inItem);

            // There are three outcomes. With no ad available, a popup shows the time until
            // tomorrow. If WatchVideoForItem returns false, a fetch-failed popup appears.
            // Otherwise the watched-video counter is updated as soon as the video starts, while
            // the reward waits for HandleVideoWatchComplete.
            if(!adAvailable)
            {
                string timeUntilTomorrow = UIUtils.GetTimeUntilTomorrow();
                if(isToken)
                {
                    SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("No More Videos!"), LM.Localize("Come back in") + timeUntilTomorrow + LM.Localize("to get more") + "\n<color=#ff0000>\n " + LM.Localize("FREE REZ TOKENS") + " </color>!", "Okay");
                }
                else
                {

                    SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("No More Videos!"), LM.Localize("Come back in") + timeUntilTomorrow + LM.Localize("to get more") + "\n" + "<color=#f5e82eff>" + LM.Localize("FREE GOLD") + " </color>!", "Okay");
                }
                
                SharedUI.Instance.PopupDialog.SlideIn();
            }
            else if(!Ads.Instance.WatchVideoForItem(ref inItem, 1, HandleVideoWatchComplete))
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Couldn't Fetch Video!!"), LM.Localize("Unable to contact Video Network."), "Okay");
            }
            else
            {
                if(isToken)
                {
                    PersistentPlayerData.Instance.HandleWatchedVideoForToken();
                }
                else
                {
                    PersistentPlayerData.Instance.HandleWatchedVideoForGold();
                }
            }            
        }
    }
    
    private void DoInviteOnFacebookGUI(Vector2 inOffset, ItemData inItem)
    {
        _BuyButton.ShouldLocalize = true;
        
        GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemStickerRect, inOffset), _FreeTexture);

        _BuyButton.Text = string.Empty;
        // U+2005 is a four-per-em space that separates the Facebook icon from the button text.
        _BuyButton.ContentText = "\u2005" + "Invite";
        _BuyButton.ContentImage = _FacebookTexture;
        
        if(_BuyButton.DoGUI(inOffset))
        {
            if(!NORVEVOFacebookManager.Instance.IsLoggedIn)
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Sign In First!"), LM.Localize("You have to connect with facebook first!"), "Okay");
                SharedUI.Instance.PopupDialog.SlideIn();
            }
            else
            {
                // The lambda captures inItem, so SharedUI's invite handler knows which item the
                // invites are for, along with the error and invite count.
                NORVEVOFacebookManager.Instance.InviteFriends( ( inError, inInviteCount ) => { SharedUI.Instance.HandleFriendInviteResponse(inError, inInviteCount, inItem); });
            }
        }
    }
    
    private void DoSignInFacebookGUI(Vector2 inOffset, ItemData inItem)
    {
        _BuyButton.ShouldLocalize = true;
        
        GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemStickerRect, inOffset), _FreeTexture);

        _BuyButton.Text = string.Empty;
        _BuyButton.ContentText = "\u2005" + "Connect";
        _BuyButton.ContentImage = _FacebookTexture;
        
        if(_BuyButton.DoGUI(inOffset))
        {
            if(!NORVEVOFacebookManager.Instance.IsLoggedIn)
            {
                // The success callback checks IsLoggedIn again and routes to the fail path with
                // "Skipped Permissions" when no session exists. A player already rewarded only
                // signs in.
                NORVEVOFacebookManager.Instance.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, () => { if(!PersistentPlayerData.Instance.HasRewardForSigningInFacebook) { HandleFacebookSuccessIfLoggedIn(inItem); } }, HandleFacebookFail);
            }
            else if(PersistentPlayerData.Instance.HasRewardForSigningInFacebook)
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Already logged in!"), LM.Localize("You have already received your reward for signing in on facebook!"), "Okay");
                SharedUI.Instance.PopupDialog.SlideIn();
            }
            else
            {
                // The player is already logged in but not yet rewarded, so the reward is granted
                // directly without another login.
                HandleFacebookSuccess(inItem);
            }
        }
    }
    
    private void DoLikeOnFacebookGUI(Vector2 inOffset, ItemData inItem)
    {
        _BuyButton.ShouldLocalize = true;
        
        GUI.DrawTexture(UIUtils.GetOffsetRect(_ItemStickerRect, inOffset), _FreeTexture);

        _BuyButton.Text = string.Empty;
        _BuyButton.ContentText = "\u2005" + "Like";
        _BuyButton.ContentImage = _FacebookTexture;
        
        if(_BuyButton.DoGUI(inOffset))
        {
            // Liking requires a login, and players already rewarded get a popup instead. Otherwise
            // DoesLike checks the fan page, and the reward is granted only when it reports true; a
            // false result shows nothing.
            if(!NORVEVOFacebookManager.Instance.IsLoggedIn)
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Sign In First!"), LM.Localize("You have to sign in with facebook first before you can like us ( see above option )!"), "Okay");
                SharedUI.Instance.PopupDialog.SlideIn();
            }
            else if(PersistentPlayerData.Instance.HasRewardForLikingOnFacebook)
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Already Liked!"), LM.Localize("You have already received your reward for liking us."), "Okay");
                SharedUI.Instance.PopupDialog.SlideIn();
            }
            else
            {
                NORVEVOFacebookManager.Instance.DoesLike(NORVEVOFacebookManager.FanPageFacebookID, (inDoesLike) => { if(inDoesLike) { HandleFacebookSuccess(inItem); } } , true);
            }
        }
    }
    
    private void HandleVideoWatchComplete(Ads.Error inError)
    {
        // Any result other than Success returns without a reward or message. Only Success reaches
        // SharedUI.HandleAdWatched.
        if(inError != Ads.Error.Success)
        {
            return;
        }
        SharedUI.Instance.HandleAdWatched();
    }
    
    private void HandleFacebookResult(string inString, object inObject)
    {
    }
        
    /// <summary>
    /// Called from the login success callback, where a session may still be missing. If so, the
    /// call is routed to the fail handler with "Skipped Permissions".
    /// </summary>
    private void HandleFacebookSuccessIfLoggedIn(ItemData inItem)
    {
        if(NORVEVOFacebookManager.Instance.IsLoggedIn)
        {
            HandleFacebookSuccess(inItem);
        }
        else
        {
            HandleFacebookFail("Skipped Permissions");
        }
    }
    
    private void HandleFacebookSuccess(ItemData inItem)
    {
        // Caches the player's Facebook data first, then grants one unit of the item through
        // ItemManager by its ID string.
        PersistentPlayerData.Instance.CacheFacebookDataIfNecessary();
        
        ItemManager.Instance.HandleSpecialRequirementItemObtained(inItem.IDString, 1);
    }
    
    private void HandleFacebookFail(string inReason)
    {
    }
}
