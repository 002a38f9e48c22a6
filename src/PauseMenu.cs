using UnityEngine;

/// <summary>
/// Pause overlay shown over a run. While a confirmation popup is up, it hides its own controls but
/// still draws the popup.
/// </summary>
public class PauseMenu : BaseMenu
{
	[SerializeField]
	private Texture2D _PausedPlaqueTexture;

	[SerializeField]
	private Rect _PausedPlaqueRect = new Rect( 47.0f, 300.0f, 545.0f, 96.0f );

	[SerializeField]
	private GUIStyle _PausedTextStyle;

	[SerializeField]
	private Rect _PausedTextRect = new Rect( 47.0f, 300.0f, 545.0f, 90.0f );

	[SerializeField]
	private Vector2 _PausedEmbossOffset = new Vector2( -2.0f, -2.0f );

	[SerializeField]
	private PrettyButton _UnpauseButton;

	[SerializeField]
	private PrettyButton _MainMenuButton;

	[SerializeField]
	private Vector2 _PlayerLevelDisplayOffset = new Vector2(0.0f, 0.0f);

	[SerializeField]
	private Vector2 _DailyMissionDisplayOffset = new Vector2(0.0f, 0.0f);

	[SerializeField]
	private MissionsMenu _MissionsMenu;

	[SerializeField]
	private Rect _BackgroundRect = new Rect( 0, 0, 200f, 200f );

	[SerializeField]
	public Rect _DebugRect = new Rect( 47.0f, 300.0f, 545.0f, 90.0f );

	private bool _IsShowingPopUp = false;

	private void Start()
	{
		InitBaseMenu();

		// The daily mission description is cached once when the menu starts; the per-frame draw
		// below reads it through the shared display.
		SharedUI.Instance.DailyMissionDisplay.CacheDailyMissionDescription();
	}

	private void Update()
	{
		UpdateTransition();
	}

	private void GoToMainMenu( int inOption )
	{
		if( inOption == 1 )
		{
			// The end-of-game and session-ended events are sent before the menu scene starts
			// loading.
			MaxAxeGame.Instance.SendEndGameEvent();
			MissionEventHandler.Instance.HandleSessionEnded();
			Application.LoadLevelAsync("MainMenu");
		}
		else
		{
			_IsShowingPopUp = false;
		}
	}

	private void OnGUI()
	{
		DoBaseMenuGUI();

		SharedUI.Instance.DrawVellum( _BackgroundRect );

		GUI.DrawTexture( _PausedPlaqueRect, _PausedPlaqueTexture );
		
		// Hair spaces (U+200A) spread the letters of the title apart.
		UIUtils.LabelWithDropShadow( _PausedTextRect, "P\u200Aa\u200Au\u200As\u200Ae\u200Ad", _PausedTextStyle, _PausedEmbossOffset );
		// While a popup is open, none of these controls are drawn, so only the popup takes clicks.
		if( !Application.isLoadingLevel && !_IsShowingPopUp )
		{
			if( SharedUI.Instance.SkipMissionDialog.IsVisible )
			{
				SharedUI.Instance.SkipMissionDialog.DoGUI();
			}
			else
			{
			
				_MissionsMenu.DoGUI( ConfirmSkipMission );
					
				if( _MainMenuButton.DoGUI() )
				{
					UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
	
					if( !IsTransitioning )
					{
						SharedUI.Instance.PopupDialog.Show( LM.Localize("Are you sure you want to return to the Menu"), "No", "Yes", GoToMainMenu );
						SharedUI.Instance.PopupDialog.ShouldHideOnChoice = true;
						_IsShowingPopUp = true;
					}
				}
	
				// && binds tighter than ||. Escape counts only on the KeyDown event because OnGUI
				// runs several times per frame and GetKeyDown stays true for the whole frame.
				if( _UnpauseButton.DoGUI() || Input.GetKeyDown( KeyCode.Escape ) && Event.current.type == EventType.KeyDown )
				{
					UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
	
					if( !IsTransitioning )
					{
						// The menu is popped before the clock resumes. The IsTransitioning guard
						// keeps a second press from popping twice.
						MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToTop);
						GameClock.Instance.IsPaused = false;
					}
				}
			}
			
			SharedUI.Instance.PlayerLevelDisplay.DoGUI( _PlayerLevelDisplayOffset );
			SharedUI.Instance.DailyMissionDisplay.DoGUI( _DailyMissionDisplayOffset );
			
		}

		// This is drawn last so the popup sits on top of everything above.
		SharedUI.Instance.PopupDialog.DoGUI();
	}

	private void ConfirmSkipMission( Mission inMission )
	{
		SharedUI.Instance.SkipMissionDialog.Show( inMission, HandleWantsToBuyMoreGold );
	}

	private void HandleWantsToBuyMoreGold()
	{
		var goldMenu = (GoldMenu)MenuManager.Instance.PushMenu( "GoldMenu", MenuTransitionType.ScrollInFromRight );
		goldMenu.ItemSlotType = ItemSlotType.Gold;
	}
}
