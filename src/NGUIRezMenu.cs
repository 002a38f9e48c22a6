/*
 * Drives the resurrection menu: shows the rez-token count and cost, a filling countdown heart, and
 * ways to pay tokens, watch a video or buy tokens. Start sets the cost, chooses which buttons
 * show, starts the heart flip and subscribes to video, purchase and bank events, which OnDestroy
 * removes. Update runs the countdown only after the player has resurrected once and while it is
 * not paused; at zero StayDead pops the menu. The video and purchase paths pause the countdown,
 * and ResetCountDownTime restarts it in full when they fail, when the player still cannot afford
 * the rez, or when a dialog closes.
 */
using UnityEngine;

public class NGUIRezMenu : BaseMenu
{
    private const string _RezTokenItemName = "TokenHandful";
    [SerializeField] private UIButton _RezForVideoButton;
    /// <summary>
    /// The serialized value is replaced in Start by the player's resurrection cost, or 3 when there
    /// is no game or player.
    /// </summary>
    [SerializeField] private int _Cost;
    [SerializeField] private float _CountdownDuration = 4.0f;
    [SerializeField] private UILabel _TokenCount;
    [SerializeField] private UISprite _HeartSprite;
    [SerializeField] private UISprite _HandSprite;
    [SerializeField] private UILabel _CostLabel;
    [SerializeField] private UISprite _RezHeartCountdownMask;
    [SerializeField] private string[] _HeartSpriteNames = new string[] { "Rez_heart", "Rez_heart_over" };
    [SerializeField] private UIButton _CloseButton;
    private float _HandAnimDuration;
    /// <summary>
    /// Absolute time, in Time.timeSinceLevelLoad seconds, that the countdown is measured against.
    /// </summary>
    private float _CountdownEndTime;
    private bool _IsPaused;
    private float _TimeLeft;
    
    [SerializeField] private Transform _ClickBlockerRoot;
    private ClickBlocker _ClickBlocker;
    
    private void Start()
    {
        PlatformServices.Instance.Ads.ShowBannerAd( BannerLocation.Bottom );
        if( MaxAxeGame.Instance && MaxAxeGame.Instance.Player )
        {
            _Cost = MaxAxeGame.Instance.Player.CostToResurrect;
        }
        else
        {
            _Cost = 3;
        }
        
        UpdateCurrencyDisplay();
        // The cost follows an "x" and a narrow space; a cost of 3 shows as "x 3".
        _CostLabel.text = "x\u2005" + _Cost.ToString();
        
        // Only show the close button if they have already used their resurrection for free:
        if( !PersistentPlayerData.Instance.HasResurrected )
        {
            _CloseButton.gameObject.SetActive( false );
        }
        
        // The video button needs the tuning flag, a video available for the "GiftOfLove" item, a
        // prior resurrection and a cost of exactly 1, unless the cheat flag forces it on.
        bool canWatchVideo = 
            TuningVariables.Instance.ShouldShowVideoForRez &&
            PlatformServices.Instance.Ads.IsVideoAvailableForItem( ItemManager.Instance.GetItemByID( "GiftOfLove" ) );
        
        // Only show the "Rez for Video" button if they've already received their free rez:
        if( CheatManager.Instance.ForceShowRezFreeButton ||
            ( PersistentPlayerData.Instance.HasResurrected && canWatchVideo && _Cost == 1 ) )
        {
            _RezForVideoButton.gameObject.SetActive( true );
        }
        else
        {
            _RezForVideoButton.gameObject.SetActive( false );
        }
        
        ResetCountDownTime();
        _HandAnimDuration = _HandSprite.GetComponent<TweenPosition>().duration;
        _HeartSprite.spriteName = _HeartSpriteNames[0];
        // Flips the heart at the hand tween's duration, starting at once, so the heart alternates
        // in step with each hand cycle.
        InvokeRepeating( "FlipHeartSprite", 0.0f, _HandAnimDuration );
        
        // Each handler may run at any point while the menu exists; OnDestroy removes all three and
        // hides the banner ad shown in Start.
        PlatformServices.Instance.Ads.OnVideoWatchComplete += HandleVideoWatchComplete;
        PlatformServices.Instance.IAPManager.OnIAPComplete += HandleIAPComplete;
        PersistentPlayerData.Instance.PlayerBank.OnCurrencyChange += UpdateCurrencyDisplay;
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        PlatformServices.Instance.Ads.OnVideoWatchComplete -= HandleVideoWatchComplete;
        PlatformServices.Instance.IAPManager.OnIAPComplete -= HandleIAPComplete;
        PersistentPlayerData.Instance.PlayerBank.OnCurrencyChange -= UpdateCurrencyDisplay;
        PlatformServices.Instance.Ads.HideAllBannerAds();
    }
    
    public void ResetCountDownTime()
    {
        // Adds 0.25 seconds of grace. Traced through Update: after a reset at time t, the shown
        // time starts at min(4.5, 4) = 4 and reaches 0 near t+4.5, when StayDead runs.
        _CountdownEndTime = Time.timeSinceLevelLoad + _CountdownDuration + 0.25f;
        _IsPaused = false;
    }
    
    public override void Update()
    {
        base.Update();
        
        // Nothing in the countdown changes while the base menu reports it is transitioning.
        if( !IsTransitioning )
        {
            if( !_IsPaused && PersistentPlayerData.Instance.HasResurrected)
            {
                // Update Countdown Heart:
                float percent = ( Time.timeSinceLevelLoad - ( _CountdownEndTime - _CountdownDuration ) ) / _CountdownDuration;
                _RezHeartCountdownMask.fillAmount = percent;
                
                float timeLeft = Mathf.Min( _CountdownEndTime - Time.timeSinceLevelLoad + 0.25f, _CountdownDuration );
                // Rounds up, so the value hits 0 only once the remaining time is no longer above
                // zero.
                _TimeLeft = Mathf.CeilToInt( timeLeft );
                if( _TimeLeft == 0.0f )
                {
                    StayDead();
                }
            }
            else
            {
                // While paused, or before any resurrection has been used, the end time keeps
                // sliding forward, so the countdown never expires and restarts in full once it
                // runs.
                _CountdownEndTime = Time.timeSinceLevelLoad + _CountdownDuration + 0.25f;
            }
        }
    }
    
    private void SpawnClickBlocker( ClickBlocker.Reason inReason )
    {
        _ClickBlocker = SharedUI.Instance.ShowClickBlocker( _ClickBlockerRoot, inReason );
    }
    
    #region NGUI Event Handling
    /// <summary>
    /// The countdown stays paused until the video result arrives; if the request fails at once, the
    /// blocker goes away and the dialog's handler restarts the countdown.
    /// </summary>
    public void RezForVideo()
    {
        if( !IsTransitioning )
        {
            PauseUpdate(); // Necessary in the case of an IAP
            Debug.Log( "Trying to rez for video" );
            
            SpawnClickBlocker( ClickBlocker.Reason.Video );
            if( !PlatformServices.Instance.Ads.WatchVideoForItem( ItemManager.Instance.GetItemByID( "GiftOfLove" ), false ) )
            {
                HideClickBlocker();
                SharedUI.Instance.ShowNGUIPopupDialog(
                    LM.Localize( "Couldn't Fetch Video!!" ),
                    LM.Localize( "Unable to contact Video Network." ), 
                    "Okay", 
                    HandleCouldntFetchVideoPopup );
            }
        }
    }

    private void HideClickBlocker()
    {
        if( _ClickBlocker != null )
        {
            _ClickBlocker.Hide();
            _ClickBlocker = null;
        }
    }

    private void HandleCouldntFetchVideoPopup( int inOption, NGUIPopupMenu inPopupMenu )
    {
        ResetCountDownTime();
    }
    #endregion
    
    #region Private Methods
    private void UpdateCurrencyDisplay()
    {
        _TokenCount.text = PersistentPlayerData.Instance.PlayerBank.GetCurrentValue( CurrencyType.Rez ).ToString();
    }
    
    /// <summary>
    /// The click blocker is removed for every result. Success still needs the bank to hold at least
    /// _Cost tokens; any other result, or too few tokens, restarts the countdown.
    /// </summary>
    private void HandleVideoWatchComplete( Ads.Error inError )
    {
        HideClickBlocker();
        switch( inError )
        {
        case Ads.Error.Success:
            if( !RezIfAffordable( true ) )
            {
                ResetCountDownTime();
            }
            break;
        default:
            ResetCountDownTime();
            break;
        }
    }
    
    /// <summary>
    /// A failed purchase, or a purchase that still leaves too few tokens, restarts the countdown;
    /// otherwise the rez goes ahead.
    /// </summary>
    private void HandleIAPComplete( IAPManager.Error inError )
    {
        if( inError != IAPManager.Error.Success || !RezIfAffordable( false ) )
        {
            ResetCountDownTime();
        }
    }
    
    /// <summary>
    /// Pops this menu, then asks the game for the follow-up menu only when a game instance exists.
    /// </summary>
    public void StayDead()
    {
        Debug.Log( "Stay Dead!" );
        MenuManager.Instance.PopMenu( MenuTransitionType.ScrollOffToTop, true );
        
        if( MaxAxeGame.Instance )
        {
            MaxAxeGame.Instance.ShowMenuPostRezOption();
        }
    }
    
    /// <summary>
    /// The bank must hold at least the cost; e.g. cost 3 with 2 tokens returns false and nothing is
    /// spent.
    /// </summary>
    private bool RezIfAffordable( bool inWasForVideo )
    {
        if( PersistentPlayerData.Instance.PlayerBank.GetCurrentValue( CurrencyType.Rez ) >= _Cost )
        {
            Rez( inWasForVideo );
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Payment, the mission event and the save come before the player is revived and the menu
    /// popped. Unlike Start, the game instance and player are used here without a check.
    /// </summary>
    private void Rez( bool inWasForVideo )
    {
        if( inWasForVideo )
        {
            NORVEVOCrashlytics.Log( "Video Resurrection for cost of " + _Cost );
            Analytics.Instance.SendEvent( "Video Resurrection", "Level", PersistentPlayerData.Instance.PlayerLevelNum, "Cost", _Cost );
        }
        else
        {
            NORVEVOCrashlytics.Log( "Paid Resurrection for cost of " + _Cost );
            Analytics.Instance.SendEvent( "Paid Resurrection", "Level", PersistentPlayerData.Instance.PlayerLevelNum, "Cost", _Cost );
        }
        Player player = MaxAxeGame.Instance.Player;
        PersistentPlayerData.Instance.PayForResurrection( _Cost );
        MissionEventHandler.Instance.HandleResurrectionPurchased();
        PersistentPlayerData.Instance.Save();
        NORVEVOCrashlytics.Log( "Player now has " + PersistentPlayerData.Instance.PlayerBank.GetCurrentValue( CurrencyType.Rez ) + " rez left" );
        player.ResurrectFromPayment();
        
        MenuManager.Instance.PopMenu( MenuTransitionType.ScrollOffToTop, true );
    }
    
    /// <summary>
    /// With too few tokens and purchases allowed, the countdown pauses while the store popup is
    /// open. When purchases are not allowed, the apology dialog opens without pausing, so the
    /// countdown keeps running.
    /// </summary>
    public void TryToRez()
    {
        if( !IsTransitioning )
        {
            if( !RezIfAffordable( false ) )
            {
                if( TuningVariables.Instance.IsIAPAllowed )
                {
                    PauseUpdate(); // Necessary in the case of an IAP
                    ShowBuyCurrencyPopup();
                }
                else
                {
                    SharedUI.Instance.ShowNGUIPopupDialog(
                        LM.Localize( "Sorry" ),
                        LM.Localize( "You Don't Have Enough Rez Tokens" ),
                        LM.Localize( "Okay" ) );
                }
            }
        }
    }
    
    private void PauseUpdate()
    {
        _IsPaused = true;
    }
    
    /// <summary>
    /// Alternates between the two configured names; any name other than the first switches back to
    /// the first.
    /// </summary>
    public void FlipHeartSprite()
    {
        if( _HeartSprite.spriteName == _HeartSpriteNames[0] )
        {
            _HeartSprite.spriteName = _HeartSpriteNames[1];
        }
        else
        {
            _HeartSprite.spriteName = _HeartSpriteNames[0];
        }
    }
    #endregion
    
    #region Currency Popup
    private void ShowBuyCurrencyPopup()
    {
        // ResetCountDownTime is passed as the popup's callback so the paused countdown restarts in
        // full afterwards.
        SharedUI.Instance.ShowBuyCurrencyPopupIfAllowed( CurrencyType.Rez, transform.parent, ResetCountDownTime );
    }
    
    /// <summary>
    /// Closes the given popup and then gives up on the resurrection.
    /// </summary>
    private void HandleNoConnectivity( int inOption, NGUIPopupMenu inPopupMenu )
    {
        inPopupMenu.Hide();
        StayDead();
    }
    #endregion
}
