/*
 * Shows a modal popup with a title, a prompt and up to two option buttons, sliding it in from the
 * right and out to the left with NGUI tweens. Show must run first: it stores the close callback,
 * the option delegate, the raw prompt and the Escape default that Update, HandleOption0,
 * HandleOption1 and Hide read later. A button press or Escape goes through HandleOption0 or
 * HandleOption1. These ignore input once hiding, call Hide through HandleChoice when
 * ShouldHideOnChoice is set, and then pass the option index to the delegate. Hide marks the popup
 * as hiding and destroys it when the slide-out tween finishes.
 */
using UnityEngine;
using System;

public class NGUIPopupMenu : MonoBehaviour
{
    /// <summary>
    /// Receives 0 or 1 for the chosen option plus the popup itself, so a handler can hide the popup
    /// itself when ShouldHideOnChoice has been turned off.
    /// </summary>
    public delegate void HandleOptionDelegate( int inOption, NGUIPopupMenu inPopupMenu );

    /// <summary>
    /// Chooses which option Escape triggers in Update; None leaves Escape with no effect.
    /// </summary>
    private enum DefaultAction
    {
        None,
        Action0,
        Action1
    }


    private DefaultAction _DefaultAction;
    private HandleOptionDelegate _HandleOptionDelegate;
    private Action _HandleClosedAction;

    [SerializeField] private UIWidget _Background;
    [SerializeField] private UIWidget _DarkBackground;
    [SerializeField] private UILabel _PromptLabelWithButtons;
    [SerializeField] private UILabel _PromptLabelWithoutButtons;
    [SerializeField] private UIWidget _PromptFrameWithButtons;
    [SerializeField] private UIWidget _PromptFrameWithoutButtons;
    [SerializeField] private UILabel _TitleLabel;
    [SerializeField] private UIWidget _Option0Button;
    [SerializeField] private UISprite _Option0CancelSprite;
    [SerializeField] private UISprite _Option0OkaySprite;
    [SerializeField] private GameObject _Option1Button;
    [SerializeField] private GameObject _DancingArrow;
    /// <summary>
    /// Pixel heights that AutoResize adds to the printed prompt height to size the background box.
    /// </summary>
    [SerializeField] private int _HeightForTitle = 64;
    [SerializeField] private int _HeightForButtons = 80;
    [SerializeField] private int _HeightForPadding = 80;
    
    private bool _ShouldDarkenBackground;
    private bool _IsHiding;
    /// <summary>
    /// When true, _RawPrompt is used as a format string whose {0} is filled with the time until
    /// tomorrow, and Update refreshes it every frame.
    /// </summary>
    private bool _ShouldFormatPromptWithTimeUntilTomorrow;
    private string _RawPrompt;

    #region Monobehaviours
    /* ShouldHideOnChoice - 
     *  Set to true by Show, so the menu hides on choice (otherwise the client should set this to false 
     *  and cause the menu to be destroyed or hidden manually when the popup is created.
     */
    public bool ShouldHideOnChoice { get; set; }
    
    /// <summary>
    /// Sizes the box from whatever prompt text and button state exist when Start runs; Show also
    /// calls AutoResize after setting them.
    /// </summary>
    private void Start()
    {
        AutoResize();
    }
    #endregion
    
    /// <summary>
    /// Anchors option 0 100 units in from both the left and right edges of its anchor target, so a
    /// lone button sits in the middle of the box.
    /// </summary>
    private void CenterOption0()
    {
        _Option0Button.rightAnchor.Set( 1.0f, -100.0f );
        _Option0Button.leftAnchor.Set( 0.0f, 100.0f );
    }
    /// <summary>
    /// Height is the printed prompt height plus title and padding, plus the button row when option
    /// 0 shows; e.g. a 120-pixel prompt gives 120+64+80=264, or 344 with buttons. The prompt height
    /// is always read from the with-buttons label, even when the other frame is shown.
    /// </summary>
    private void AutoResize()
    {
        int promptHeight = (int)_PromptLabelWithButtons.printedSize.y;
        int boxHeight = promptHeight + _HeightForTitle + _HeightForPadding;
        // activeInHierarchy is false while any parent is inactive, so the button row is left out
        // of the height in that case as well.
        if( _Option0Button.gameObject.activeInHierarchy )
        {
            boxHeight += _HeightForButtons;
            _PromptFrameWithButtons.gameObject.SetActive( true );
            _PromptFrameWithoutButtons.gameObject.SetActive( false );
        }
        else
        {
            _PromptFrameWithButtons.gameObject.SetActive( false );
            _PromptFrameWithoutButtons.gameObject.SetActive( true );
        }
        _Background.height = boxHeight;
    }

    private void AdjustForAsian()
    {
        SharedUI.Instance.AdjustUILabelForAsian( _PromptLabelWithButtons, 0.9f );
        SharedUI.Instance.AdjustUILabelForAsian( _PromptLabelWithoutButtons, 0.9f );
        SharedUI.Instance.AdjustUILabelForAsian( _TitleLabel, 0.7f );
    }

    #region Public Methods
    /* Show - 
     *  inPopupParams - Must specify a header and message with Prompt - Option0 and Option1 not required
     *  Set its PositionOverride to Vector3.zero if the position won't be overriden.
     *  You can also check the PopupParams to ShouldShowDancingArrow.
     */
    public void Show( PopupParams inPopupParams, HandleOptionDelegate inHandleOption, Action inClosedAction )
    {
        // A header colour is added as an NGUI colour tag, so HeaderColor "FF0000" and Header
        // "Title" give "[FF0000]Title".
        if( !string.IsNullOrEmpty( inPopupParams.HeaderColor ) )
        {
            _TitleLabel.text = ( "[" + inPopupParams.HeaderColor + "]" + inPopupParams.Header );
        }
        else
        {
            _TitleLabel.text = inPopupParams.Header;
        }
        
        // The raw prompt and format flag must be stored before UpdatePrompt, which reads both.
        _HandleClosedAction = inClosedAction;
        _RawPrompt = inPopupParams.Prompt;
        _ShouldFormatPromptWithTimeUntilTomorrow = inPopupParams.ShouldFormatPromptWithTimeUntilTomorrow;
        UpdatePrompt();
        // Vector3.zero means no override, so the background keeps its prefab position.
        if( inPopupParams.PositionOverride != Vector3.zero )
        {
            _Background.transform.localPosition = inPopupParams.PositionOverride;
        }
        
        
        
        // Handle Options:
        // ---------------
        
        // Evaluate Default Action:
        if( ( inPopupParams.Option0 == null ) && ( inPopupParams.Option1 == null ) )
        {
            // Option0 and Option1 are compared with null here, so Escape triggers option 0
            // whenever Option0 is given, option 1 only when Option1 is the sole option, and
            // nothing when both are null.
            _DefaultAction = DefaultAction.None;
        }
        else if( ( inPopupParams.Option0 != null ) && ( inPopupParams.Option1 == null ) )
        {
            _DefaultAction = DefaultAction.Action0;
        }
        else if( ( inPopupParams.Option0 != null ) && ( inPopupParams.Option1 != null ) )
        {
            _DefaultAction = DefaultAction.Action0;
        }
        else if( ( inPopupParams.Option0 == null ) && ( inPopupParams.Option1 != null ) )
        {
            _DefaultAction = DefaultAction.Action1;
        }
        
        
        //Evaluate Okay/Cancel states (Option0 for both):
        if( !string.IsNullOrEmpty( inPopupParams.Option0 ) )
        {
            // Handle the permutable states of OK/Cancel
            if( string.IsNullOrEmpty( inPopupParams.Option1 ) )
            {
                // Option0 is Okay
                _Option0OkaySprite.gameObject.SetActive( true );
                _Option0CancelSprite.gameObject.SetActive( false );
            }
            else
            {
                // Option0 is Cancel
                _Option0CancelSprite.gameObject.SetActive( true );
                _Option0OkaySprite.gameObject.SetActive( false );
            }
            // The button's active state set here is what AutoResize later reads to add the button
            // row and pick the frame.
            _Option0Button.gameObject.SetActive( true );
        }
        else
        {
            _Option0Button.gameObject.SetActive( false );
        }
        
        // Check Option1:
        if( !string.IsNullOrEmpty( inPopupParams.Option1 ) )
        {
            _Option1Button.SetActive( true );
        }
        else
        {
            _Option1Button.SetActive( false );
            // With no second option, option 0 is re-anchored to the centre of the box.
            CenterOption0();
        }
        _HandleOptionDelegate = inHandleOption;
        
        // Runs before AutoResize, so any label change it makes is counted in the box height.
        if( LocalizationManager.Instance.IsAsian )
        {
            AdjustForAsian();
        }
        
        // Slide the Background in from off the Screen:
        AutoResize();
        // The tween's current value is the resting position; it becomes the target while the start
        // is moved to x=640, so the box slides in from the right over 0.25 seconds.
        TweenPosition tween = UITweener.Begin<TweenPosition>( _Background.gameObject, 0.25f );
        Vector3 currPos = tween.value;
        tween.to = currPos;
        tween.from = new Vector3( 640.0f, currPos.y, currPos.z );
        tween.method = UITweener.Method.EaseIn;
        
        // Should Pause Game:
        if( inPopupParams.ShouldPause )
        {
            // Pausing goes through GameClock; nothing in this class clears the pause.
            PauseGame();
        }
        
        // Dim the Background if Necessary
        _ShouldDarkenBackground = inPopupParams.ShouldDarkenBackground;
        
        if( _ShouldDarkenBackground )
        {
            // Fades the dark background in from 0 up to whatever alpha it holds at the start of
            // the tween.
            TweenAlpha alphaTween = UITweener.Begin<TweenAlpha>( _DarkBackground.gameObject, 0.25f );
            alphaTween.from = 0.0f;
            alphaTween.to = alphaTween.value;
            alphaTween.method = UITweener.Method.EaseIn;
        }
        else
        {
            // Without darkening the dark background is hidden, and Hide skips its fade-out.
            _DarkBackground.gameObject.SetActive( false );
        }
        
        _DancingArrow.SetActive( inPopupParams.ShouldShowDancingArrow );
        
        if( inPopupParams.ShouldPlaySlideInAudio )
        {
            UIAudioManager.Instance.PlayUIAudio( SharedUI.Instance.PopUpSlideInClip );
        }
        
        // Set last, so a client that wants to hide the popup itself must set this to false after
        // Show returns.
        ShouldHideOnChoice = true;
    }
    
    /// <summary>
    /// The prompt is reformatted each frame only for the countdown-style prompt; Escape maps onto
    /// the default action chosen in Show.
    /// </summary>
    public void Update()
    {
        if( _ShouldFormatPromptWithTimeUntilTomorrow )
        {
            UpdatePrompt();
        }
        
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // Handle the escape in the cases of any valid default escape actions:
            switch( _DefaultAction )
            {
            case DefaultAction.Action0:
                {
                    HandleOption0();
                }
                break;
            case DefaultAction.Action1:
                {
                    HandleOption1();
                }
                break;
            default:
                {
                    // No Default Action, no Escape handling for popups without options
                }
                break;
            }
        }
    }
    
    /// <summary>
    /// Hide can also be called directly by an option handler; the closed action runs at once, while
    /// the object is destroyed only when the 0.25-second slide-out ends.
    /// </summary>
    public void Hide()
    {
        _IsHiding = true;
        // Tween the Background off the Screen:
        TweenPosition tween = UITweener.Begin<TweenPosition>( _Background.gameObject, 0.25f );
        
        Vector3 currPos = tween.value;
        tween.from = currPos;
        // Slides to x=-640 from the current position, so the box leaves to the left, the opposite
        // side from its entry.
        tween.to = new Vector3( -640.0f, currPos.y, currPos.z );
        tween.method = UITweener.Method.EaseIn;
        // EventDelegate.Set replaces any earlier finish callbacks on this tween with the one that
        // destroys the popup.
        EventDelegate.Set( tween.onFinished, new EventDelegate.Callback( () =>
        {
            Destroy( gameObject );
        } ) );
        
        // Undim the Background
        if( _ShouldDarkenBackground )
        {
            TweenAlpha alphaTween = UITweener.Begin<TweenAlpha>( _DarkBackground.gameObject, 0.25f );
            // Fades from the current alpha to 0, mirroring the fade-in in Show.
            alphaTween.from = alphaTween.value;
            alphaTween.to = 0.0f;
            alphaTween.method = UITweener.Method.EaseIn;
        }
        
        UIAudioManager.Instance.PlayUIAudio( SharedUI.Instance.PopUpSlideOutClip );
        
        // Runs at the start of the slide-out; during option handling this is before the option
        // delegate is called.
        if( _HandleClosedAction != null )
        {
            _HandleClosedAction();
        }
    }
    #endregion
    
    #region NGUI Event Handling
    public void HandleOption0()
    {
        // Once the popup is sliding out, a further press or Escape is ignored.
        if( _IsHiding )
        {
            return;
        }
        // Hiding happens before the delegate is told of the choice, so the delegate sees a popup
        // already marked as hiding.
        HandleChoice();
        if( _HandleOptionDelegate != null )
        {
            _HandleOptionDelegate( 0, this );
        }
    }
    
    public void HandleOption1()
    {
        if( _IsHiding )
        {
            return;
        }
        HandleChoice();
        if( _HandleOptionDelegate != null )
        {
            _HandleOptionDelegate( 1, this );
        }
    }
    #endregion
    
    #region Private Methods
    /// <summary>
    /// Does nothing when ShouldHideOnChoice is false; the popup then stays open until someone calls
    /// Hide or destroys it.
    /// </summary>
    private void HandleChoice()
    {
        if( ShouldHideOnChoice )
        {
            Hide();
        }
    }
    
    private void PauseGame()
    {
        GameClock clock = GameClock.Instance;
        clock.IsPaused = true;
    }
    
    /// <summary>
    /// Both prompt labels always get the same text, so whichever frame AutoResize shows is current;
    /// e.g. a raw prompt "Back in {0}" gets the value from Utils.GetTimeUntilTomorrow in place of
    /// {0}.
    /// </summary>
    private void UpdatePrompt()
    {
        string newPrompt = _RawPrompt;
        if( _ShouldFormatPromptWithTimeUntilTomorrow )
        {
            newPrompt = string.Format( _RawPrompt, Utils.GetTimeUntilTomorrow() );
        }
        _PromptLabelWithButtons.text = newPrompt;
        _PromptLabelWithoutButtons.text = newPrompt;
    }
    #endregion
}
