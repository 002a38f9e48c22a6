/*
 * Presents an update message that grants a hard-currency bonus. Start works out the bonus and
 * fills the labels. Show pauses GameClock and slides the panel in from the right. Close pays the
 * bonus, stores the current version as the last one played, saves, unpauses and slides the panel
 * out to the left, and the panel is destroyed when that tween ends.
 */
using UnityEngine;
using System;

public class NGUIPostUpdateMessage : MonoBehaviour
{
    [SerializeField] private UILabel _TitleLabel;
    [SerializeField] private UILabel _DescriptionLabel;
    [SerializeField] private UILabel _ComebackBonusDescriptionLabel;
    [SerializeField] private UILabel _ConfirmButtonLabel;
    [SerializeField] private UISprite _BlingoNiteSprite;
    /// <summary>
    /// Starts at 0 and is summed once by CalculateHardReward from Start; Close pays this amount.
    /// </summary>
    private int _HardReward; 
    private bool _IsClosed;

    #region Public Methods
    public void Show()
    {
        GameClock.Instance.IsPaused = true;
        TweenPosition tween = UITweener.Begin<TweenPosition>( gameObject, 0.25f );
        tween.to = tween.value;
        tween.from = new Vector3( 640.0f, 0.0f, 0.0f );
        tween.method = UITweener.Method.EaseIn;
        UIAudioManager.Instance.PlayUIAudio( SharedUI.Instance.PopUpSlideInClip );
    }
    #endregion
    
    #region Monobehaviours
    private void Start()
    {
        CalculateHardReward();
        _TitleLabel.text = LM.Localize( "UpdateMessageTitle" );
        _DescriptionLabel.text = LM.Localize( "UpdateMessageDescription" );
        // With nonzero bonus the text is the bonus prefix, the amount, a space, the localized
        // currency name and "!", with the currency sprite shown; otherwise the text is emptied and
        // the sprite hidden.
        if( _HardReward > 0 )
        {
            _BlingoNiteSprite.gameObject.SetActive( true );
            _ComebackBonusDescriptionLabel.text = LM.Localize( "UpdateMessageBonus" ) + _HardReward
                + " " + LM.Localize( "Blingonite" ) + "!";
        }
        else
        {
            _ComebackBonusDescriptionLabel.text = string.Empty;
            _BlingoNiteSprite.gameObject.SetActive( false );
        }
        if( LocalizationManager.Instance.IsAsian )
        {
            AdjustForAsian();
        }
    }
    #endregion
    
    #region Private Methods
    private void AdjustForAsian()
    {
        SharedUI.Instance.AdjustUILabelForAsian( _TitleLabel, 0.7f );
        SharedUI.Instance.AdjustUILabelForAsian( _DescriptionLabel, 0.7f );
        SharedUI.Instance.AdjustUILabelForAsian( _ComebackBonusDescriptionLabel, 0.7f );
        SharedUI.Instance.AdjustUILabelForAsian( _ConfirmButtonLabel, 0.7f );
    }
    
    private void CalculateHardReward()
    {
        // Adds the hard currency of every level below the current index; e.g. at index 2, with 5
        // from each of levels 0 and 1, the sum is 10 before the extra 10 below, giving 20.
        for( int i = 0; i < PersistentPlayerData.Instance.PlayerLevelIndex; i++ )
        {
            _HardReward += PlayerLevelManager.Instance.Levels[i].CurrencyCollection.GetCurrentValue( CurrencyType.Hard );
        }
        
        //  Include the hard reward earned with this level up:
        _HardReward += 10;
    }
    
    /// <summary>
    /// Paying, recording the version and saving come before the unpause and slide-out, so the bonus
    /// is already stored when the panel starts to leave.
    /// </summary>
    public void Close()
    {
        // A second press during the slide-out is ignored, so the bonus is paid once.
        if( _IsClosed )
        {
            return;
        }
        _IsClosed = true;
        PersistentPlayerData.Instance.PlayerBank.AddCurrency( CurrencyType.Hard, _HardReward );
        PersistentPlayerData.Instance.LastVersionPlayed = VersionInfo.Instance.Version;
        PersistentPlayerData.Instance.Save();
        
        GameClock.Instance.IsPaused = false;
        Hide();
    }
    
    private void Hide()
    {
        // Tween the Background off the Screen:
        TweenPosition tween = UITweener.Begin<TweenPosition>( gameObject, 0.25f );
        
        tween.from = tween.value;
        tween.to = new Vector3( -640.0f, 0.0f, 0.0f );
        tween.method = UITweener.Method.EaseIn;
        // onFinished.Add appends the destroy callback, so the panel is destroyed when the
        // 0.25-second slide to x=-640 completes.
        tween.onFinished.Add( new EventDelegate( new EventDelegate.Callback( () =>
        {
            Destroy( gameObject );
        }) ) );
                
        UIAudioManager.Instance.PlayUIAudio( SharedUI.Instance.PopUpSlideOutClip );
    }
    #endregion
}
