/*
 * Runs the post-run mission screen as a state machine driven by coroutines. First it credits the
 * gold of a daily mission finished this session. Then it walks each completed active mission one
 * XP point at a time, sliding a bone from the mission row to the player level bar, and plays a
 * level-up sequence with gold and item bonuses whenever a level fills. Finally it replaces
 * completed missions with new ones. The coroutines set _MissionUpdateState and record start times;
 * Update polls input and starts the next step from Idle, while OnGUI turns that state and those
 * times into slide offsets and scales every GUI pass.
 */
using System.Collections;
using System.Collections.ObjectModel;
using UnityEngine;


public class MissionUpdateMenu : BaseMenu
{
	[SerializeField]
	private PrettyButton	_ContinueButton = null;
	[SerializeField]
	private PrettyButton	_BackButton= null;
	
	// Pieces of UI we want to grab from SharedUI...
	private PlayerLevelDisplay	_PlayerLevelDisplay;
	/// <summary>
	/// Cached from SharedUI in Start. It is drawn at one of two base offsets, chosen in OnGUI, plus
	/// _DailyMissionsDisplayMovementOffset.
	/// </summary>
	private DailyMissionDisplay	_DailyMissionDisplay;
	/// <summary>
	/// Time.timeSinceLevelLoad when the daily mission panel last started sliding out or in. The
	/// slide GUI methods read it to work out progress.
	/// </summary>
	private float _DailyMissionDisplaySlideStart;
	
	[SerializeField]
	private Rect _MissionLeatherBackgroundRect = new Rect( 40.0f, 40.0f, 560.0f, 880.0f );
	[SerializeField]
	private Rect _MissionDisplayBackgroundRect = new Rect( 40.0f, 40.0f, 560.0f, 880.0f );
	
	/// <summary>
	/// Horizontal slide of the player level display. The new title drawn by DoDoneShrinkingNewTitle
	/// follows it too, so both move together.
	/// </summary>
	private Vector2	_LevelDisplayOffset = new Vector2( 0.0f, 0.0f );
	/// <summary>
	/// Per-frame slide added to the daily mission panel. DoIdleGUI sets it back to zero, so it only
	/// holds a value during slides.
	/// </summary>
	private Vector2	_DailyMissionsDisplayMovementOffset = new Vector2 ( 0.0f, 0.0f );
	
	[SerializeField]
	private Vector2	_DailyMissionDisplayInitialOffset = new Vector2 ( 0.0f, 0.0f );
	[SerializeField]
	private Vector2	_DailyMissionDisplayOffset = new Vector2 ( 0.0f, 0.0f );

	[SerializeField]
	private AudioClip	_LevelUpClip;

	[SerializeField]
	private AudioClip _NewLevelSlide;
	
	[SerializeField]
	private Texture2D	_LevelUpSplashTexture = null;
	[SerializeField]
	private Rect		_LevelUpSplashRect = new Rect( 0.0f, 0.0f, 100.0f, 100.0f );
	[SerializeField]
	private GUIStyle	_LevelUpMessageStyle = null;
	[SerializeField]
	private Rect		_LevelUpMessageRect = new Rect( 0.0f, 0.0f, 100.0f, 100.0f );
	[SerializeField]
	private Vector2		_LevelUpMessageShadowOffset = new Vector2( 2.0f, 2.0f );

	[SerializeField]
	private AnimationCurve _LevelUpGrowAnimationCurve = null;

	/// <summary>
	/// Set to the level-up text in ShowLevelUp. It is drawn while the message grows and again while
	/// it fades.
	/// </summary>
	private string		_LevelUpMessage = string.Empty;
	
	/// <summary>
	/// Start time of the grow animation. DoGrowingLevelUpGUI divides the elapsed time by
	/// _LevelUpMessageGrowDuration.
	/// </summary>
	private float		_LevelUpMessageStartTime;
	[SerializeField]
	private float		_DelayBeforeLevelUp = 0.5f;	// Time between mission being done and level up text appearing ( time for the bone to traverse ).
	[SerializeField]
	private float		_LevelUpMessageGrowDuration = 1.0f;
	[SerializeField]
	private float		_DelayBeforeNewTitle = 1.0f;

	// For level up transition...
	[SerializeField]
	private AnimationCurve _NewTitleShrinkAnimationCurve;
	[SerializeField]
	private GUIStyle	_NewTitleStyle = null;
	[SerializeField]
	private float		_NewTitleShrinkDuration = 0.5f;
	[SerializeField]
	private Vector2		_NewTitleShadowOffset = new Vector2( 2.0f, 2.0f );

	/// <summary>
	/// Start time of the new title's shrink. DoShrinkingNewTitle measures progress from it.
	/// </summary>
	private float		_NewTitleStartTime;
	/// <summary>
	/// Localized name of the next level, set in ShowLevelUp before the level is incremented.
	/// </summary>
	private string		_NewTitle;
	
	[SerializeField]
	private LevelBonusDisplay _LevelBonusDisplay = null;
	/// <summary>
	/// Time.timeSinceLevelLoad when the bonus panel began sliding in. UpdateShowingBonus ignores
	/// clicks until _LevelBonusSlideTime has passed from here.
	/// </summary>
	private float	_LevelBonusSlideInStart;
	/// <summary>
	/// Zero while the bonus panel is sliding in or waiting. A positive value is the slide-out
	/// start, which DoShowingBonus uses to pick the slide direction.
	/// </summary>
	private float	_LevelBonusSlideOutStart;
	
	[SerializeField]
	private float _LevelBonusSlideTime = 0.25f;
	
	[SerializeField]
	private float _TitleSlideOutDuration = 0.25f;
	[SerializeField]
	private float _LevelSlideInDuration = 0.25f;
	[SerializeField]
	private float _TransitionToWrapUpDuration = 0.25f;
	
	[SerializeField]
	private AudioClip _LevelBonusSlideIn;
	[SerializeField]
	private AudioClip _LevelBonusSlideOut;
	
	/// <summary>
	/// Shared start time for both the title slide-out and the new level display slide-in, which run
	/// one after the other.
	/// </summary>
	private float _LevelDisplaySlideStart;
	
	[SerializeField]
	private AudioClip _BoneSlideAudioClip;
	[SerializeField]
	private AnimationCurve _BoneSlideAnimationCurve;
	[SerializeField]
	private float _BoneSlideDuration = 0.5f;
	[SerializeField]
	private float _DelayBeforeBonusDisplay = 1.0f;
	[SerializeField]
	private float _DelayAfterTransitionIn = 1.0f;
	[SerializeField]
	private float _DelayBetweenAddingXP = 1.0f;
	
	/// <summary>
	/// Non-null only while one XP bone is in flight. OnGUI draws it, and ShowSingleCompletedMission
	/// clears it after each slide.
	/// </summary>
	private SlidingBone	_SlidingBone;
	
	/// <summary>
	/// Written by the coroutines and read by both Update and OnGUI. It is the only link between the
	/// timed sequence and the per-frame drawing.
	/// </summary>
	private MissionUpdateState _MissionUpdateState;
	
	[SerializeField]
	private AudioClip _OldMissionSlideOut;
	[SerializeField]
	private AudioClip _NewMissionSlideIn;
	
	[SerializeField]
	private float _MissionSlideDuration = 0.25f;
	[SerializeField]
	private float _DelayBetweenMissionSlides = 0.5f;
	
	// We need to iterate through the players active missions...
	private int _CompletedMissionIndex = -1;
	/// <summary>
	/// XP already credited per mission slot. Rows draw their progress from it, and it is reset to 0
	/// when a slot is set up or given a new mission.
	/// </summary>
	private int[] _XPAlreadyAwardedForThisMission = new int [ 3 ];
	
	/// <summary>
	/// OnGUI compares these values numerically against SlidingOutDailyMission. Reordering the
	/// members changes which daily mission position is drawn.
	/// </summary>
	private enum MissionUpdateState
	{
		TransitioningIn,
		ShowingComletedDailyMission,
		ShowingSingleCompletedMission,
		GrowingLevelUp,
		ShrinkingNewTitle,
		DoneShrinkingNewTitle,
		ShowingGoldBonus,
		ShowingItemUnlock,
		SlidingOutTitle,
		SlidingInNewLevelDisplay,
		SlidingOutDailyMission,
		SlidingInDailyMission,
		ShowingActiveMissions,
		Idle
	}
	
	/// <summary>
	/// How the row at _MissionSlideIndex is moved. None leaves it in place.
	/// </summary>
	private enum MissionSlideStyle
	{
		None,
		OffToLeft,
		InFromRight
	}
	
	/// <summary>
	/// Row currently sliding out or in, or -1 when no row is offset.
	/// </summary>
	private int _MissionSlideIndex;
	private float _MissionSlideStartTime;	
	private MissionSlideStyle _MissionSlideStyle;	
	
	/// <summary>
	/// Set by a mouse click in UpdateShowingBonus. ShowBonus polls it to know when to slide the
	/// bonus panel out.
	/// </summary>
	private bool _WantsToAdvance;
	
	/// <summary>
	/// Skip callback passed to every mission row. It is null while completed missions animate, so
	/// the rows get no skip handler during that time.
	/// </summary>
	private System.Action<Mission> _OnSkipMission;

	/// <summary>
	/// Mission currently being credited. Null means no sequence is running, and UpdateIdle then
	/// looks for one.
	/// </summary>
	private Mission _CompletedMission
	{
		get;		
		set;
	}
	
	private MissionDisplay 	_CompletedMissionDisplay;
	/// <summary>
	/// True only when the menu was opened on top of another menu. It selects Back (pop) over
	/// Continue (go to wrap-up) in DoIdleGUI.
	/// </summary>
	private bool 			_ShouldShowBackButton;
	
	private void Start()
	{
		// Shared panels are fetched once here, and every other method uses the cached references.
		_PlayerLevelDisplay = SharedUI.Instance.PlayerLevelDisplay;
		_DailyMissionDisplay = SharedUI.Instance.DailyMissionDisplay;
		_CompletedMissionDisplay = SharedUI.Instance.MissionDisplay;		
		
		InitBaseMenu();
		GameClock.Instance.IsPaused = false;
		
		// -1 means no mission row is offset by AdjustSlideOffset.
		_MissionSlideIndex = -1;

		// Without a previous menu, the menu shows Continue and leaves skipping off until Idle
		// finds no completed missions. Otherwise skipping is allowed from the start.
		if( MenuManager.Instance.PreviousMenuState == null)
		{
			_ShouldShowBackButton = false;
		}
		else
		{
			_OnSkipMission = ConfirmSkipMission;
			_ShouldShowBackButton = true;
		}
		
		// Called before any slide moves the daily mission panel.
		_DailyMissionDisplay.CacheDailyMissionDescription();
	}
	
	/// <summary>
	/// Makes a slot the current completed mission and restarts its credited XP at 0, so the loop in
	/// ShowSingleCompletedMission awards the mission's full Value.
	/// </summary>
	private void SetupForCompletedMissionIndex( int inMissionIndex )
	{	
		_CompletedMissionIndex = inMissionIndex;
		_CompletedMission = PersistentPlayerData.Instance.ActiveMissions[ inMissionIndex ];		
		_XPAlreadyAwardedForThisMission[ inMissionIndex ] = 0;
	}
	
	/// <summary>
	/// Returns the first slot at or after inStartLookingIndex that holds a non-null, completed
	/// mission. Returns -1 when there is none or the start index is at or past Count. For example,
	/// with slots [incomplete, null, complete] and a start of 0, it returns 2.
	/// </summary>
	private int GetNextCompletedMissionIndex( int inStartLookingIndex )
	{
		ReadOnlyCollection<Mission> activeMissions = PersistentPlayerData.Instance.ActiveMissions;
		
		for( int i = inStartLookingIndex; i < activeMissions.Count; ++i )
		{
			Mission mission = activeMissions[i];
			if( mission != null )
			{
				if( PersistentPlayerData.Instance.IsMissionComplete( mission.ID ) )
				{
					return i;
				}
			}
		}
		
		return -1;				
	}
	
	/// <summary>
	/// UpdateTransition runs first so that IsTransitioning is current before the state handlers
	/// check it.
	/// </summary>
	private void Update()
	{
		UpdateTransition();
		switch( _MissionUpdateState )
		{
			case MissionUpdateState.TransitioningIn:	
				UpdateTransitioningIn();
				break;
				
			case MissionUpdateState.ShowingSingleCompletedMission:
				UpdateShowSingleCompletedMission();
				break;
				
			// The level-up grow and shrink states are timed by ShowLevelUp and drawn in OnGUI, so
			// nothing is needed per frame here.
			case MissionUpdateState.GrowingLevelUp:
				break;
				
			case MissionUpdateState.ShrinkingNewTitle:
				break;
				
			case MissionUpdateState.ShowingGoldBonus:
			case MissionUpdateState.ShowingItemUnlock:
				UpdateShowingBonus();
				break;
				
			case MissionUpdateState.SlidingOutTitle:
				UpdateSlidingOutTitle();
				break;
				
			case MissionUpdateState.SlidingInNewLevelDisplay:
				UpdateSlidingInNewLevelDisplay();
				break;
				
			case MissionUpdateState.ShowingActiveMissions:
				UpdateShowActiveMissions();
				break;
				
			case MissionUpdateState.Idle:
				UpdateIdle();
				break;
		}
	}
	
	/// <summary>
	/// If a completed mission is found, skipping is disabled, the daily panel is hidden and the
	/// crediting coroutine starts. If nothing is found, _CompletedMission stays null and skipping
	/// is enabled again.
	/// </summary>
	private void CheckForCompletedMissions()
	{
		int missionIndex = GetNextCompletedMissionIndex( 0 );
		
		if( missionIndex != -1 )
		{
			SetupForCompletedMissionIndex( missionIndex );
		}
		
		if( _CompletedMission != null )
		{
			_OnSkipMission = null;
			HideDailyMissionDisplay();
			// Unity runs the coroutine up to its first yield right away, so the state leaves Idle
			// within this same call.
			StartCoroutine( ShowSingleCompletedMission() );
		}
		else
		{
			_OnSkipMission = ConfirmSkipMission;
		}
	}
	
	// Here we want to see if there is a mission to turn in & animate that...
	private void UpdateIdle()
	{
		if( _CompletedMission == null )
		{
			CheckForCompletedMissions();
		}
	}
	
	private void HideDailyMissionDisplay()
	{
		// The menu width, 640, is the slide distance used by every panel here. -640 puts the daily
		// mission fully off to the left.
		_DailyMissionsDisplayMovementOffset.x = -MenuWidth;
	}
	
	/// <summary>
	/// Waits for the menu's transition-in to finish, then starts the daily mission sequence if one
	/// was completed this session, or goes straight to regular missions.
	/// </summary>
	private void UpdateTransitioningIn()
	{
		if( !IsTransitioning )
		{
			// Idle is set before either branch starts, so a coroutine that sets its own state
			// right away overrides it within the same frame.
			_MissionUpdateState = MissionUpdateState.Idle;
			if( DailyMissionHandler.Instance.CompletedDailyMissionThisSession )
			{
				StartCoroutine( ShowCompletedDailyMission() );
			}
			else
			{
				CheckForCompletedMissions();
			}
		}
	}
	
	private void UpdateShowSingleCompletedMission()
	{
	}
	
	private void UpdateShowActiveMissions()
	{
	}
	
	private void UpdateShowingBonus()
	{
		if( Time.timeSinceLevelLoad > _LevelBonusSlideInStart + _LevelBonusSlideTime )
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
				_WantsToAdvance = true;
			}			
		}
	}
	
	private void UpdateSlidingOutTitle()
	{
	}
	
	private void UpdateSlidingInNewLevelDisplay()
	{
	}
	
	/// <summary>
	/// Builds one bone flight for a single XP point. It starts at the completed mission's row,
	/// posed for the XP credited so far, and ends at the level bar, posed for the current XP out of
	/// inPlayerLevel.XPToComplete. Both poses are taken before the counters are incremented by the
	/// caller.
	/// </summary>
	private void StartSlidingBone( PlayerLevel inPlayerLevel )
	{
		UIAudioManager.Instance.PlayUIAudio( _BoneSlideAudioClip );
		
		// The row position matches the one DoAllMissionsGUI uses, so the bone leaves from where
		// the mission is drawn.
		Vector2 fromOffset = new Vector2( _MissionDisplayBackgroundRect.x,
						_MissionDisplayBackgroundRect.y + _CompletedMissionDisplay.GetVerticalOffsetOfMission( _CompletedMissionIndex ) );
		Vector2 fromPosition;
		float fromRotation, fromHalfSize;
		_CompletedMissionDisplay.GetBonePose( fromOffset, _CompletedMission.Value, _XPAlreadyAwardedForThisMission[ _CompletedMissionIndex ], out fromPosition,  out fromRotation, out fromHalfSize );
		
		Vector2 toPosition;
		float toRotation, toHalfSize;
		_PlayerLevelDisplay.GetBonePose( Vector2.zero, PersistentPlayerData.Instance.XPThisLevel, inPlayerLevel.XPToComplete, out toPosition, out toRotation, out toHalfSize );
				
		_SlidingBone = new SlidingBone( fromPosition, fromRotation, fromHalfSize, toPosition, toRotation, toHalfSize, _BoneSlideDuration );	
		_SlidingBone.SlideCurve = _BoneSlideAnimationCurve;
	}
	
	// Here we want to slide the completed daily mission over and in between we want to add any gold rewards and move back...
	private IEnumerator ShowCompletedDailyMission()
	{
		_MissionUpdateState = MissionUpdateState.ShowingComletedDailyMission;
		
		while( true )
		{
			yield return new WaitForSeconds( _DelayAfterTransitionIn );
			
			int goldBonusOnCompletion = DailyMissionHandler.Instance.CurrentMissionValue;
			if( goldBonusOnCompletion > 0 )
			{
				_LevelBonusDisplay.SetCoinBonus( goldBonusOnCompletion );
				_MissionUpdateState = MissionUpdateState.ShowingGoldBonus;
				yield return StartCoroutine( ShowBonus() );
				// Coins are added only after the player dismisses the bonus panel.
				PersistentPlayerData.Instance.AddCoins( goldBonusOnCompletion );
				
				_MissionUpdateState = MissionUpdateState.SlidingOutDailyMission;
				_DailyMissionDisplaySlideStart = Time.timeSinceLevelLoad;
				yield return new WaitForSeconds( _TitleSlideOutDuration );
			}
	
			break;
		}
		
		// With no completed regular missions the panel slides back in and the menu goes idle.
		// Otherwise CheckForCompletedMissions hides it and starts crediting XP.
		if( GetNextCompletedMissionIndex( 0 ) == -1 )
		{
			_MissionUpdateState = MissionUpdateState.SlidingInDailyMission;
			_DailyMissionDisplaySlideStart = Time.timeSinceLevelLoad;
			yield return new WaitForSeconds( _LevelSlideInDuration );
			_MissionUpdateState = MissionUpdateState.Idle;
		}
		else
		{
			CheckForCompletedMissions();
		}
		
		// So we don't restart this if the user goes back into the menu...
		DailyMissionHandler.Instance.CompletedDailyMissionThisSession = false;		
	}
	
	// Here we want to animate the progress bar -- iterate through mulitple missions if there is more than one completed...
	private IEnumerator ShowSingleCompletedMission()
	{
		_MissionUpdateState = MissionUpdateState.ShowingSingleCompletedMission;
		
		while( true )
		{
			yield return new WaitForSeconds( _DelayAfterTransitionIn );
			
			// Now we want to iterate through the value of the mission and credit XP...
			while( _XPAlreadyAwardedForThisMission[ _CompletedMissionIndex ] < _CompletedMission.Value )
			{
				// The level is read before AddXP, so the comparison below checks the XP against
				// the level that was just being filled.
				PlayerLevel thisLevel = PlayerLevelManager.Instance.Levels[ PersistentPlayerData.Instance.PlayerLevelIndex ];
				
				// Set up the sliding bone for this segmetn of the animation...
				StartSlidingBone( thisLevel );
				
				// The counter is raised after StartSlidingBone has taken the starting pose from
				// the old value, but before the wait, so the row already shows the point as gone
				// while the bone flies.
				++_XPAlreadyAwardedForThisMission[ _CompletedMissionIndex ];
				yield return new WaitForSeconds( _BoneSlideDuration );
				
				_SlidingBone = null;
				
				PersistentPlayerData.Instance.AddXP( 1 );
				
				// Check for level up and run that manually...
				if( PersistentPlayerData.Instance.XPThisLevel == thisLevel.XPToComplete )
				{
					yield return new WaitForSeconds( _DelayBeforeLevelUp );				
					UIAudioManager.Instance.PlayUIAudio( _LevelUpClip );
					yield return StartCoroutine( ShowLevelUp() );
					// ShowLevelUp leaves its own states behind, so the crediting state is restored
					// here.
					_MissionUpdateState = MissionUpdateState.ShowingSingleCompletedMission;
				}
				else
				{				
					yield return new WaitForSeconds( _DelayBetweenAddingXP );
				}
			}
			
			// The search begins after the current slot, so a finished mission is never picked up
			// again in this pass.
			int missionIndex = GetNextCompletedMissionIndex( _CompletedMissionIndex + 1 );
			
			if( missionIndex != -1 )
			{
				SetupForCompletedMissionIndex( missionIndex );
			}
			else
			{
				_CompletedMissionIndex = -1;
				break;
			}
		}
		
		yield return StartCoroutine( ShowNewMissionsActivating() );
		
		_MissionUpdateState = MissionUpdateState.Idle;
		_OnSkipMission = ConfirmSkipMission;
	}
	
	/// <summary>
	/// Plays the level-up sequence. The message grows, then the next level's title shrinks in while
	/// the message fades, then the level is incremented. After that, the old level's gold bonus and
	/// each unlocked item are shown one panel at a time, and finally the level display slides out
	/// and back in.
	/// </summary>
	private IEnumerator ShowLevelUp()
	{
		_MissionUpdateState = MissionUpdateState.GrowingLevelUp;

		// Captured before IncrementLevel, so the gold and items below come from the level just
		// completed.
		PlayerLevel oldPlayerLevel = PlayerLevelManager.Instance.Levels[ PersistentPlayerData.Instance.PlayerLevelIndex ];
		
		_LevelUpMessageStartTime = Time.timeSinceLevelLoad;
		_LevelUpMessage = "Level Up!";
		
		yield return new WaitForSeconds( _LevelUpMessageGrowDuration );
		
		// Short time before we shrink...		
		yield return new WaitForSeconds( _DelayBeforeNewTitle );
		
		_PlayerLevelDisplay.ShouldHideInfo = true;
		
		_MissionUpdateState = MissionUpdateState.ShrinkingNewTitle;
		_NewTitleStartTime = Time.timeSinceLevelLoad;
		// Reads index + 1 before IncrementLevel, which is the level about to be reached.
		_NewTitle = PlayerLevelManager.Instance.Levels[ PersistentPlayerData.Instance.PlayerLevelIndex + 1 ].Name;
		_NewTitle = LM.Localize( _NewTitle );
		yield return new WaitForSeconds( _NewTitleShrinkDuration );
		
		_MissionUpdateState = MissionUpdateState.DoneShrinkingNewTitle;
		
		// Update player level BEFORE gold and items are unlocked -- this way displays will be correct...
		PersistentPlayerData.Instance.IncrementLevel();

		yield return new WaitForSeconds( _DelayBeforeBonusDisplay );
		
		int goldBonusOnCompletion = oldPlayerLevel.GoldBonusOnCompletion;
		if( goldBonusOnCompletion > 0 )
		{
			_LevelBonusDisplay.SetCoinBonus( goldBonusOnCompletion );
			_MissionUpdateState = MissionUpdateState.ShowingGoldBonus;
			yield return StartCoroutine( ShowBonus() );
			PersistentPlayerData.Instance.AddCoins( goldBonusOnCompletion );
			_MissionUpdateState = MissionUpdateState.DoneShrinkingNewTitle;
		}

		// Null or empty IDs are skipped. Each item is unlocked as soon as its panel is shown,
		// before the player dismisses it.
		foreach( string unlockedItemIDString in oldPlayerLevel.ItemsUnlockedOnCompletion )
		{
			if( unlockedItemIDString != null && unlockedItemIDString.Length > 0 )
			{
				_LevelBonusDisplay.SetItemBonus( ItemManager.Instance.GetItemByID( unlockedItemIDString ) );
				PersistentPlayerData.Instance.UnlockItem( unlockedItemIDString );
				_MissionUpdateState = MissionUpdateState.ShowingItemUnlock;
				yield return StartCoroutine( ShowBonus() );
				_MissionUpdateState = MissionUpdateState.DoneShrinkingNewTitle;
			}
		}

		_MissionUpdateState = MissionUpdateState.SlidingOutTitle;
		
		_LevelDisplaySlideStart = Time.timeSinceLevelLoad;
		yield return new WaitForSeconds( _TitleSlideOutDuration );

		UIAudioManager.Instance.PlayUIAudio ( _NewLevelSlide );

		_MissionUpdateState = MissionUpdateState.SlidingInNewLevelDisplay;		
		_LevelDisplaySlideStart = Time.timeSinceLevelLoad;
		_PlayerLevelDisplay.ShouldHideInfo = false;

		yield return new WaitForSeconds( _LevelSlideInDuration );
		
		// The last frame drawn may stop short of t = 1, so the offset is snapped back to rest
		// here.
		_LevelDisplayOffset.x = 0.0f;				
		_LevelBonusDisplay.Clear();
	}
	
	/// <summary>
	/// Slides the bonus panel in, waits for a click (accepted only after the slide-in, in
	/// UpdateShowingBonus), then slides it out. Callers set the bonus content and the
	/// ShowingGoldBonus or ShowingItemUnlock state first, because Update only watches for clicks in
	/// those states.
	/// </summary>
	private IEnumerator ShowBonus()
	{
		_WantsToAdvance = false;
		
		_LevelBonusSlideInStart = Time.timeSinceLevelLoad;
		// Zero tells DoShowingBonus that the panel is still sliding in or waiting.
		_LevelBonusSlideOutStart = 0.0f;
		UIAudioManager.Instance.PlayUIAudio( _LevelBonusSlideIn );
		yield return new WaitForSeconds( _LevelBonusSlideTime );
	
		while( !_WantsToAdvance )
		{
			yield return null;
		}	
		
		_LevelBonusSlideOutStart = Time.timeSinceLevelLoad;
		UIAudioManager.Instance.PlayUIAudio( _LevelBonusSlideOut );
		yield return new WaitForSeconds( _LevelBonusSlideTime );
	}
	
	/// <summary>
	/// Returns the slot just past the last active mission when there are fewer than three and
	/// exactly one mission has been completed. Otherwise it returns -1. For example, with 2 active
	/// missions it returns 2, a slot that ShowNewMissionsActivating fills instead of replacing.
	/// </summary>
	private int GetSpecialBeginningOfGameCompletedMissionIndex()
	{
		int missionsCount = PersistentPlayerData.Instance.ActiveMissions.Count;
		if( missionsCount < 3 &&
			PersistentPlayerData.Instance.CompletedMissionCount == 1 )
		{
			return missionsCount;
		}
		else
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Repeatedly takes the first completed slot, slides its old mission out to the left, activates
	/// a new mission there and slides it in. It stops when no completed slot and no special
	/// beginning-of-game slot remain, then slides the daily mission panel back in and goes idle.
	/// </summary>
	private IEnumerator ShowNewMissionsActivating()
	{
		_MissionUpdateState = MissionUpdateState.ShowingActiveMissions;
		
		// Show as transition is over, don't show any heighlighted missions...	
		_CompletedMission = null;
		_MissionSlideStyle = MissionSlideStyle.None;

		yield return new WaitForSeconds( 1.0f );

		while( true )
		{
			_MissionSlideIndex = GetNextCompletedMissionIndex( 0 );
			if( _MissionSlideIndex == -1 )
			{
				_MissionSlideIndex = GetSpecialBeginningOfGameCompletedMissionIndex();
			}

			Mission newMission = null;
			if( _MissionSlideIndex > -1 )
			{
				// Here: want to grab next eligable mission and slide it in...				
				if( _MissionSlideIndex < PersistentPlayerData.Instance.ActiveMissions.Count )
				{
					_MissionSlideStartTime = Time.timeSinceLevelLoad;
					_MissionSlideStyle = MissionSlideStyle.OffToLeft;
					UIAudioManager.Instance.PlayUIAudio( _OldMissionSlideOut );
					yield return new WaitForSeconds( _MissionSlideDuration );
					
					// Ask for a mission of the next higher difficulty...
					Mission oldMission = PersistentPlayerData.Instance.ActiveMissions[ _MissionSlideIndex ];
					// The old mission's Value minus one is cast to a difficulty. For example,
					// Value 2 requests MissionDifficulty value 1, and the old mission is also
					// passed to the manager.
					newMission = MissionManager.Instance.GetNextMissionOfDifficulty( (MissionDifficulty)( oldMission.Value - 1 ), oldMission );
				}
				else
				{
					// For the added slot, the slot index itself is used as the difficulty value.
					newMission = MissionManager.Instance.GetNextMissionOfDifficulty( (MissionDifficulty)_MissionSlideIndex );
				}
				
				// Now activate and slide in the new mission
				PersistentPlayerData.Instance.ActivateMission( _MissionSlideIndex, newMission );
				_XPAlreadyAwardedForThisMission[ _MissionSlideIndex ] = 0;
				
				_MissionSlideStyle = MissionSlideStyle.InFromRight;
				_MissionSlideStartTime = Time.timeSinceLevelLoad;
				UIAudioManager.Instance.PlayUIAudio( _NewMissionSlideIn );
				yield return new WaitForSeconds( _MissionSlideDuration );
				_MissionSlideStyle = MissionSlideStyle.None;				
				
				yield return new WaitForSeconds( _DelayBetweenMissionSlides );
			}
			else
			{
				break;
			}
		}
		
		_MissionUpdateState = MissionUpdateState.SlidingInDailyMission;
		_DailyMissionDisplaySlideStart = Time.timeSinceLevelLoad;
		yield return new WaitForSeconds( _LevelSlideInDuration );

		_MissionUpdateState = MissionUpdateState.Idle;
	}

	/// <summary>
	/// Draws the background, the mission rows (hidden while the skip dialog is open), the level
	/// display, the daily mission panel and any flying bone, then the overlay for the current
	/// state. The state handlers below also advance the slide offsets used on the next pass.
	/// </summary>
	private void OnGUI()
	{
		DoBaseMenuGUI();
		SharedUI.Instance.DrawVellum( _MissionLeatherBackgroundRect );
		
		if( !SharedUI.Instance.SkipMissionDialog.IsVisible )
		{
			DoAllMissionsGUI();
		}
		
		_PlayerLevelDisplay.DoGUI( _LevelDisplayOffset );
		
		// The daily mission can be in one of two locations depending on the animation state.
		Vector2 dailyMissionOffset = _DailyMissionDisplayInitialOffset;
		// States declared after SlidingOutDailyMission draw the panel at its final position.
		// Earlier states draw it at the initial one, so it slides out from one place and back in
		// at the other.
		if( (int)_MissionUpdateState > (int)MissionUpdateState.SlidingOutDailyMission )
		{
			dailyMissionOffset = _DailyMissionDisplayOffset;
		}
		_DailyMissionDisplay.DoGUI( dailyMissionOffset + _DailyMissionsDisplayMovementOffset );

		if( _SlidingBone != null )
		{
			_SlidingBone.DoGUI( _CompletedMissionDisplay.BoneIcon );
		}
						
		switch( _MissionUpdateState )
		{
			case MissionUpdateState.GrowingLevelUp:
				DoGrowingLevelUpGUI();
				break;
				
			case MissionUpdateState.ShrinkingNewTitle:
				DoShrinkingNewTitle();
				break;
			
			case MissionUpdateState.DoneShrinkingNewTitle:
				DoDoneShrinkingNewTitle();
				break;
			
			case MissionUpdateState.SlidingOutDailyMission:
				DoSlidingOutDailyMission();
				break;
			
			case MissionUpdateState.SlidingInDailyMission:
				DoSlidingInDailyMission();
				break;
				
			case MissionUpdateState.ShowingGoldBonus:
			case MissionUpdateState.ShowingItemUnlock:
				DoShowingBonus();
				break;
			
			case MissionUpdateState.SlidingOutTitle:
				DoSlidingOutTitleGUI();
				break;
				
			case MissionUpdateState.SlidingInNewLevelDisplay:
				DoSlidingInNewLevelDisplayGUI();
				break;
				
			case MissionUpdateState.Idle:
				DoIdleGUI();
				break;
		}
	}
	
	/// <summary>
	/// Progress t runs from 0 to 1 over _TitleSlideOutDuration and is shaped by the shared bounce
	/// curve. At a curve value of 1 the panel sits a full MenuWidth to the left.
	/// </summary>
	private void DoSlidingOutDailyMission()
	{
		float t = Mathf.Clamp01( ( Time.timeSinceLevelLoad - _DailyMissionDisplaySlideStart ) / _TitleSlideOutDuration );
		float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
		_DailyMissionsDisplayMovementOffset.x = -xOffset * MenuWidth;
	}
	
	/// <summary>
	/// Mirror of the slide-out: the offset starts at MenuWidth (off to the right) and reaches 0 as
	/// the curve reaches 1.
	/// </summary>
	private void DoSlidingInDailyMission()
	{
		float t = Mathf.Clamp01( ( Time.timeSinceLevelLoad - _DailyMissionDisplaySlideStart ) / _LevelSlideInDuration );
		float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
		_DailyMissionsDisplayMovementOffset.x = (1.0f-xOffset) * MenuWidth;
	}
	
	/// <summary>
	/// The new title is drawn offset by _LevelDisplayOffset, so it leaves together with the level
	/// display.
	/// </summary>
	private void DoSlidingOutTitleGUI()
	{
		float t = Mathf.Clamp01( ( Time.timeSinceLevelLoad - _LevelDisplaySlideStart ) / _TitleSlideOutDuration );
		float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
		_LevelDisplayOffset.x = -xOffset * MenuWidth;
			
		DoDoneShrinkingNewTitle();
	}
	
	private void DoSlidingInNewLevelDisplayGUI()
	{
		float t = Mathf.Clamp01( ( Time.timeSinceLevelLoad - _LevelDisplaySlideStart ) / _LevelSlideInDuration );
		float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
		_LevelDisplayOffset.x = ( 1.0f - xOffset ) * MenuWidth;
	}
	
	/// <summary>
	/// The new title stays visible under the bonus panel. With no slide-out started the panel comes
	/// in from the right; after it, the panel leaves to the left.
	/// </summary>
	private void DoShowingBonus()
	{
		DoDoneShrinkingNewTitle();
		
		Vector2 offset;
		if( _LevelBonusSlideOutStart > 0.0f )
		{
			float t = Mathf.Clamp01( ( Time.timeSinceLevelLoad - _LevelBonusSlideOutStart ) / _LevelBonusSlideTime );
			float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
			offset = new Vector2( -xOffset * MenuWidth, 0.0f ) ;
		}
		else
		{
			float t = Mathf.Clamp01( ( Time.timeSinceLevelLoad - _LevelBonusSlideInStart ) / _LevelBonusSlideTime );
			float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
			offset = new Vector2( ( 1.0f - xOffset ) * MenuWidth, 0.0f ) ;
		}
		_LevelBonusDisplay.DoGUI( offset );
	}
	
	/// <summary>
	/// The scale comes from _LevelUpGrowAnimationCurve at the clamped progress and is applied to
	/// both the splash texture and the message.
	/// </summary>
	private void DoGrowingLevelUpGUI()
	{
		float t = ( Time.timeSinceLevelLoad - _LevelUpMessageStartTime ) / _LevelUpMessageGrowDuration;
		float scale = _LevelUpGrowAnimationCurve.Evaluate( Mathf.Clamp01( t ) );
	
 		GUI.DrawTexture( UIUtils.GetScaledUpRect(  _LevelUpSplashRect, scale ), _LevelUpSplashTexture );		
		UIUtils.LabelScaledWithDropShadow( _LevelUpMessageRect, _LevelUpMessage, _LevelUpMessageStyle, _LevelUpMessageShadowOffset, scale );		
	}
	
	/// <summary>
	/// The level-up splash and message fade over _NewTitleShrinkDuration while the new title is
	/// scaled by _NewTitleShrinkAnimationCurve on the same clock.
	/// </summary>
	private void DoShrinkingNewTitle()
	{
		float t = ( Time.timeSinceLevelLoad - _NewTitleStartTime ) / _NewTitleShrinkDuration;
		
		// Want the level up image and text to linger while shrinking back in to 100 percent...
		Color oldColor = GUI.color;
		GUI.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f - t );
		GUI.DrawTexture( _LevelUpSplashRect, _LevelUpSplashTexture );		
		UIUtils.LabelWithDropShadow( _LevelUpMessageRect, _LevelUpMessage, _LevelUpMessageStyle, _LevelUpMessageShadowOffset );
		// GUI.color is restored so the fade alpha does not apply to the title or anything drawn
		// later.
		GUI.color = oldColor;
		
		float scale = _NewTitleShrinkAnimationCurve.Evaluate( Mathf.Clamp01( t ) );
		UIUtils.LabelScaledWithDropShadow( _LevelUpMessageRect, _NewTitle, _NewTitleStyle, _NewTitleShadowOffset, scale );
	}

	private void DoDoneShrinkingNewTitle()
	{
		UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _LevelUpMessageRect, _LevelDisplayOffset ), _NewTitle,  _NewTitleStyle, _NewTitleShadowOffset );		
	}
	
	/// <summary>
	/// Draws every slot, including null ones, at a vertical offset taken from the mission display.
	/// Only the row at _MissionSlideIndex is moved horizontally, and the row at
	/// _CompletedMissionIndex is flagged as the one being credited.
	/// </summary>
	private void DoAllMissionsGUI()
	{
		ReadOnlyCollection<Mission> activeMissions = PersistentPlayerData.Instance.ActiveMissions;
		
		Vector2 offset;		
		offset.x = _MissionDisplayBackgroundRect.x;
		
		for( int i = 0; i < activeMissions.Count; ++i )
		{
			Mission mission = activeMissions[i];
			bool isComplete = mission != null ? PersistentPlayerData.Instance.IsMissionComplete( mission.ID ) : false;
			offset.y = _MissionDisplayBackgroundRect.y + _CompletedMissionDisplay.GetVerticalOffsetOfMission( i );
			
			Vector2 missionOffset = offset;
			// This is the mission that is supposed to be animating off/in from the side...
			if( i == _MissionSlideIndex )
			{
				AdjustSlideOffset( ref missionOffset );
			}
			_CompletedMissionDisplay.DoGUI( missionOffset, i, mission, isComplete, _XPAlreadyAwardedForThisMission[i], _CompletedMissionIndex == i, _OnSkipMission );
		}
	}
	
	/// <summary>
	/// The slide distance is the background's width plus its x. With the default rect that is 560 +
	/// 40 = 600, enough to move a row fully off the left edge or start it fully off the right.
	/// </summary>
	private void AdjustSlideOffset( ref Vector2 ioSlideOffset )
	{
		float t = ( Time.timeSinceLevelLoad - _MissionSlideStartTime ) / _MissionSlideDuration;
		float xOffset = SharedUI.Instance.SlideBounceCurve.Evaluate( t );
		
		switch( _MissionSlideStyle )
		{
			case MissionSlideStyle.OffToLeft:
				ioSlideOffset.x -= ( _MissionDisplayBackgroundRect.width + _MissionDisplayBackgroundRect.x ) * xOffset ;
				break;
			
			case MissionSlideStyle.InFromRight:
				ioSlideOffset.x += ( _MissionDisplayBackgroundRect.width + _MissionDisplayBackgroundRect.x ) * ( 1.0f - xOffset );		
				break;
		}
	}
		
	/// <summary>
	/// The buttons are offered only when no skip dialog is open, and that dialog is drawn here
	/// while visible. The Escape key counts as pressing the visible button.
	/// </summary>
	private void DoIdleGUI()
	{
		if( !SharedUI.Instance.SkipMissionDialog.IsVisible )
		{
			if( _ShouldShowBackButton )
			{
				// Input.GetKeyDown stays true for the whole frame while OnGUI runs several event
				// passes, so the event type check limits the action to the KeyDown pass.
				if( _BackButton.DoGUI() || ( Input.GetKeyDown( KeyCode.Escape ) && Event.current.type == EventType.KeyDown )  )
				{
					Debug.Log(Event.current.type);
					// Coming back from FancyItemShopMenu scrolls in from the left, and any other
					// previous menu scrolls in from the right.
					MenuTransitionType transitionType = MenuManager.Instance.PreviousMenuState.Name == "FancyItemShopMenu" ? MenuTransitionType.ScrollInFromLeft : MenuTransitionType.ScrollInFromRight;
					MenuManager.Instance.PopMenu( transitionType, _TransitionToWrapUpDuration );
					MenuManager.Instance.ReenableCamera();
					PersistentPlayerData.Instance.Save();
				}
			}
			else
			{
				if( _ContinueButton.DoGUI() || ( Input.GetKeyDown( KeyCode.Escape ) && Event.current.type == EventType.KeyDown ) )
				{		
					MenuManager.Instance.SetTopMenu( "WrapUpMenu", MenuTransitionType.ScrollInFromRight, _TransitionToWrapUpDuration );
				}
			}
		}
		else
		{
			SharedUI.Instance.SkipMissionDialog.DoGUI();
		}
		
		// Clears any leftover slide offset every Idle pass, including the hide set by
		// HideDailyMissionDisplay.
		_DailyMissionsDisplayMovementOffset.x = 0.0f;
	}
	
	/// <summary>
	/// Skip callback handed to the mission rows. It opens the shared skip dialog and passes along a
	/// handler for buying more gold.
	/// </summary>
	private void ConfirmSkipMission( Mission inMission )
	{
		SharedUI.Instance.SkipMissionDialog.Show( inMission, HandleWantsToBuyMoreGold );
	}
	
	/// <summary>
	/// Opens the gold menu on top of this one, set to the Gold slot type.
	/// </summary>
	private void HandleWantsToBuyMoreGold()
	{
		GoldMenu goldMenu = (GoldMenu)MenuManager.Instance.PushMenu( "GoldMenu", MenuTransitionType.ScrollInFromRight );
		goldMenu.ItemSlotType = ItemSlotType.Gold;
	}
}
