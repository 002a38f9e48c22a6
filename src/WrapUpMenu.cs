using UnityEngine;

/// <summary>
/// End-of-round menu. Only one WrapUpState is shown at a time. A newly requested state waits in
/// _NextState until DoStateTransition swaps it in.
/// </summary>
public class WrapUpMenu : BaseMenu
{
	// PUBLIC

	// fields
	[SerializeField]
	Texture2D _YouDeadTexture;
	[SerializeField]
	GUIStyle _ScoreLabelStyle;
	[SerializeField]
	GUIStyle _ScoreStyle;
	[SerializeField]
	GUIStyle _TotalGoldStyle;
	public Rect DidRect;
	public GUIStyle DidLabelStyle;
	public GUIStyle DidStyle;
	[SerializeField]
	WrapUpStickerCollection _StickerCollection;
	[SerializeField]
	LeaderboardScrollBoxContentProvider _LeaderboardContentProvider;
	[SerializeField]
	ScrollBox _LeaderboardScrollBox;
	[SerializeField]
	Texture2D _LeaderboardBackgroundTexture;
	[SerializeField]
	Texture2D _LeaderboardDividerTexture;
	[SerializeField]
	GUIStyle _LeaderboardTitleStyle;
	[SerializeField]
	PrettyButton _MainMenuButton;
	[SerializeField]
	PrettyButton _ShowMissionsButton;
	[SerializeField]
	PrettyButton _PlayAgainButton;
	[SerializeField]
	PrettyButton _ShopButton;
	ItemStatus _ItemNewnessStatus;
	[SerializeField]
	public TallyCoinsWrapUpState TallyCoinsWrapUpState;
	[SerializeField]
	public DistanceWrapUpState DistanceWrapUpState;
	[SerializeField]
	public KillCountWrapUpState KillCountWrapUpState;
	[SerializeField]
	public AxeThrowCountWrapUpState AxeThrowCountWrapUpState;
	[SerializeField]
	public HintWrapUpState HintWrapUpState;
	[SerializeField]
	public StickerWrapUpState StickerWrapUpState;
	OffscreenItemRendering _OffscreenFunfettiRendering;
	[SerializeField]
	GameObject _FunfettiPrefab;
	public AudioClip StateSlideOutClip;
	public AudioClip StateSlideInClip;
	string _Score;
	WrapUpState _State;
	WrapUpState _NextState;
	bool _HasTalliedScoreAlready;
	[SerializeField]
	Rect _BackgroundRect = new Rect(40f, 40f, 560f, 880f);
	[SerializeField]
	Rect _YouDeadRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Vector2 _StatShadowOffset = new Vector2(2f, 2f);
	[SerializeField]
	Rect _ScoreLabelRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Rect _ScoreRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Rect _TotalGoldPotRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Rect _TotalGoldRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Vector2 _TotalGoldShadowOffset = new Vector2(2f, 2f);
	public Vector2 DidShadowOffset = new Vector2(2f, 2f);
	[SerializeField]
	Rect _LeaderboardBackgroundRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Rect _LeaderboardDividerRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Rect _LeaderboardTitleRect = new Rect(0f, 0f, 640f, 100f);
	[SerializeField]
	Vector2 _LeaderboardTitleOffset = new Vector2(-2f, -2f);
	[SerializeField]
	Rect _NewLabelRect = new Rect(0f, 300f, 640f, 150f);
	[SerializeField]
	float _TransitionToMissionsDuration = 0.25f;
	[SerializeField]
	Vector2 _FacebookConnectOffset = new Vector2(0f, 0f);
	[SerializeField]
	Vector2 _FacebookInviteOffset = new Vector2(0f, 0f);
	[SerializeField]
	public GoToMenuWrapupState GoToMainMenuWrapupState = new GoToMenuWrapupState();
	[SerializeField]
	public IdleWrapupState IdlingWrapupState = new IdleWrapupState();
	[SerializeField]
	Rect _FunfettiRect = new Rect(0f, 0f, 640f, 960f);
	[SerializeField]
	Vector3 _FunfettiOffset = new Vector3(0f, 0f, 2.5f);
	bool _IsGUIEnabled = true;

	// properties
	public string CurrentTotalCoinCount { get; set; }


	// METHODS

	#region Handlers

	// methods
	#region BaseMenu Overrides

	// Use this for initialization
	void Start()
	{
		// Ensure that our game clock is not paused.
		GameClock.Instance.IsPaused = false;

		SharedUI.Instance.EnsureLoaded();
		
		InitBaseMenu();
		
		_LeaderboardScrollBox.ContentProvider = _LeaderboardContentProvider;
		
		// Most times, the leaderboard should be visible.
		_LeaderboardScrollBox.IsShowing = true;

		DoTutorialWrapUpIfNecessary();
		
		PersistentPlayerData.Instance.Save();

		// Only German gets these font sizes. They overwrite the serialized GUIStyle values on this
		// component.
		if(LocalizationManager.Instance.CurrentLanguage == SystemLanguage.German)
		{
			_ScoreLabelStyle.fontSize = 53;
			_ScoreStyle.fontSize = 80;
		}

		// MaxAxeGame.Instance may be null, so the score falls back to a fixed value. The cast
		// truncates before "n0" adds group separators, e.g. 12345.7 becomes "12,345" in an English
		// culture.
		Player playerCharacter = MaxAxeGame.Instance != null ? MaxAxeGame.Instance.Player : null;
		if(playerCharacter != null)
		{
			_Score = ((int)playerCharacter.Score).ToString("n0");
		}
		else
		{
			_Score = (1001).ToString("n0");
		}

		// BaseMenu.Update does this if it's not the top menu, but we want to do it a little earlier here.
		LeaderboardManager.Instance.UpdateLeaderboard(MaxAxeGame.ScoreLeaderboardName);

		_ItemNewnessStatus = PersistentPlayerData.Instance.GetNewestForSaleStatusOfAnyType();

		this.StickerWrapUpState.StickerCollection = _StickerCollection;

		// The flag may come back true from the saved menu state. In that case the coin tally is
		// skipped, so it only plays once for the round.
		if(_HasTalliedScoreAlready)
		{
			GoToState(this.DistanceWrapUpState);
		}
		else
		{
			GoToState(this.TallyCoinsWrapUpState);
			// Set after choosing the tally state so that UpdateMenuState saves it as already done.
			_HasTalliedScoreAlready = true;
		}
	}


	protected override void UpdateMenuState()
	{
		// Stored in the menu state so the flag survives the menu being shown again.
		_MenuState.Vars["HasTalliedScoreAlready"] = _HasTalliedScoreAlready;
	}


	protected override void UpdateFromMenuState()
	{
		object hasTalliedScoreAlreadyObj = null;
		// A missing key leaves the current value, which is false on a fresh instance. The stored
		// object must be a bool.
		if(_MenuState.Vars.TryGetValue("HasTalliedScoreAlready", out hasTalliedScoreAlreadyObj))
		{
			_HasTalliedScoreAlready = (bool)hasTalliedScoreAlreadyObj;
		}
	}

	#endregion

	void UpdateLeaderboard()
	{
		// Assigned once. Until the manager has the leaderboard, this check runs again every frame.
		if(_LeaderboardContentProvider.Leaderboard == null)
		{
			Leaderboard leaderboard = LeaderboardManager.Instance.GetLeaderboard(MaxAxeGame.ScoreLeaderboardName);
			if(leaderboard != null)
			{
				// We'll take this opportunity to see if we can update the results with the new score from this round.
				LeaderboardManager.Instance.ForceUpdateOnLeaderboard(PersistentPlayerData.Instance.HighScore, leaderboard);
				
				_LeaderboardContentProvider.Leaderboard = leaderboard;
				
				// A rank of -1 means the player is not on this leaderboard.
				int rank = LeaderboardManager.Instance.GetPlayerRankOnLeaderboard(leaderboard);
				
				// if we are on the leaderboard, display it, so it shows up the next time you to this screen (if your score is low enough not to be your high score)
				if (rank != -1)
				{
					PersistentPlayerData.Instance.RecordNewRankOnLeaderboard(rank);
				}
			}
		}		
		
		// The scroll box takes no pointer input while the menu is transitioning.
		if(!IsTransitioning)
		{
			_LeaderboardScrollBox.Update(GetPositionInMenuSpace(Input.mousePosition));
		}
	}


	// Update is called once per frame
	void Update()
	{
		// The state update is skipped mid-transition, so states never advance while the menu
		// slides.
		UpdateTransition();
		
		UpdateLeaderboard();
		
		if(!IsTransitioning && _State != null)
		{
			_State.Update();
		}
	}

	/// <summary>
	/// The hint state is used only when the hint manager returns a hint. Otherwise the menu goes
	/// straight to the distance stats.
	/// </summary>
	public void GoToPostTallyState()
	{ 
		Hint hint = HintManager.Instance.GetWrapUpHint();
		if(hint != null)
		{
			HintWrapUpState.Hint = hint;
			GoToState(this.HintWrapUpState);
		}
		else
		{
			GoToState(this.DistanceWrapUpState);
		}
	}

	/// <summary>
	/// Init runs at once even when the state must first wait for the current one to slide out.
	/// Calling this again before the swap replaces the waiting state.
	/// </summary>
	public void GoToState(WrapUpState inState)
	{
		inState.Init(this);

		if(_State != null)
		{
			_NextState = inState;
			_State.StartSlidingOut();
		}
		else
		{
			_State = inState;
			_State.StartSlidingIn();
		}
	}

	/// <summary>
	/// Does nothing when no state is waiting.
	/// </summary>
	public void DoStateTransition()
	{
		if(_NextState != null)
		{
			_State = _NextState;
			_State.StartSlidingIn();
			_NextState = null;
		}
	}

	void PlayAgain()
	{
		// The test scene reloads itself with a cleared menu stack instead of starting a game
		// through StartLevelManager.
		if (Application.loadedLevelName == "MountTest")
		{
			MenuManager.Instance.ClearTopAndStack();
			Application.LoadLevel("MountTest");
		}
		else
		{	
			StartLevelManager.Instance.StartGame();
		}
	}

	void GoToShop()
	{
		Application.LoadLevel("MainMenu");
		
		PersistentPlayerData.Instance.WantsToGoToShop = true;
	}

	/// <summary>
	/// Popup callback. Index 1 matches the second label, "Yes". Any other choice restores the idle
	/// state, which shows navigation again.
	/// </summary>
	void GoToMainMenu(int inOption)
	{ 
		if(inOption == 1) 
		{
			Application.LoadLevel("MainMenu");
		}
		else
		{
			GoToState(IdlingWrapupState);
		}
	}

	void ShowMissions()
	{
		// Just calling add coins with 0 to make sure it stops any tally SFX.
		PersistentPlayerData.Instance.AddCoins(0);

		// Pushed on the menu stack, so this menu stays underneath.
		MenuManager.Instance.PushMenu("MissionUpdateMenu", MenuTransitionType.ScrollInFromLeft, _TransitionToMissionsDuration);		
	}
	#endregion


	#region Drawing

	void DrawStat(Rect inRect, string inLabel, string inValue, GUIStyle inLabelStyle, GUIStyle inValueStyle)
	{
		UIUtils.LabelWithDropShadow(inRect, inLabel, inLabelStyle, _StatShadowOffset);
		UIUtils.LabelWithDropShadow(inRect, inValue, inValueStyle, _StatShadowOffset);
	}


	void DrawIconStat(Rect inRect, Texture2D inTexture, string inValue, GUIStyle inLabelStyle, GUIStyle inValueStyle)
	{
		GUI.DrawTexture(inRect, inTexture, ScaleMode.ScaleToFit);
		UIUtils.LabelWithDropShadow(inRect, inValue, inValueStyle, _StatShadowOffset);
	}


	void DrawScore()
	{
		UIUtils.LabelWithDropShadow(_ScoreLabelRect, LM.Localize("Score") + ":", _ScoreLabelStyle, _StatShadowOffset);
		UIUtils.LabelWithDropShadow(_ScoreRect, _Score, _ScoreStyle, _StatShadowOffset);
	}


	void DrawTotalGold()
	{
		GUI.DrawTexture(_TotalGoldPotRect, SharedUI.Instance.CoinBagTexture);
		UIUtils.LabelWithDropShadow(_TotalGoldRect, CurrentTotalCoinCount, _TotalGoldStyle, _TotalGoldShadowOffset);
	}

	// view
	void OnGUI()
	{
		// Once the tutorial popup turns this off, nothing here is drawn, including the popup
		// dialog. This class never sets it back to true.
		if(!_IsGUIEnabled)
			return;

		DoBaseMenuGUI();

		// Draw things that will be on the screen no matter what state we're in.
		SharedUI.Instance.DrawVellum(_BackgroundRect);
		GUI.DrawTexture(_YouDeadRect, _YouDeadTexture);
		
		SharedUI.Instance.DrawTintedBackground(DidRect);

		DrawScore();
		DrawTotalGold();
		
		// During a transition only the background, score and coin total are drawn.
		if(!IsTransitioning)
		{
			DrawLeaderboard();
			
			if(_State.ShouldAllowNavigation())
			{
				// Do this stuff second, because it can be covered up by other translucent stuff (like the leaderboard) otherwise.
				DoNavigationButtons();

				// The Facebook buttons are hidden while a popup is up, so they cannot be pressed
				// beneath it.
				if(!SharedUI.Instance.PopupDialog.IsVisible)
				{
					if(!NORVEVOFacebookManager.Instance.IsLoggedIn)
					{
						if(SharedUI.Instance.FacebookConnectButton.DoGUI(_FacebookConnectOffset))
						{
							SharedUI.Instance.PromptToConnectToFacebook();
						}
					}
					else
					{
						if(SharedUI.Instance.FacebookInviteButton.DoGUI(_FacebookInviteOffset))
						{
							SharedUI.Instance.PromptToInviteFriends();
						}
					}
				}
			}

			_StickerCollection.DoGUI();
			
			// Draw the current state last, because it can have buttons and possibly cover up the navigaiton buttons.
			if(_State != null)
			{
				_State.DoGUI();
			}
		}

		// The offscreen functti rendering is drawn last so our images aren't occluded by UI, background, etc. :)
		if(_OffscreenFunfettiRendering != null)
		{
			GUI.DrawTexture(_FunfettiRect, _OffscreenFunfettiRendering.RenderTexture);
		}

		// Drawn after the funfetti so the dialog stays on top.
		if(SharedUI.Instance.PopupDialog.IsVisible)
		{
			SharedUI.Instance.PopupDialog.DoGUI();
		}
	}


	void DrawLeaderboard()
	{
		GUI.DrawTexture(_LeaderboardBackgroundRect, _LeaderboardBackgroundTexture);
		GUI.DrawTexture(_LeaderboardDividerRect, _LeaderboardDividerTexture);
		UIUtils.LabelWithDropShadow(_LeaderboardTitleRect, "- " + LM.Localize("Leaderboards") + " -", _LeaderboardTitleStyle, _LeaderboardTitleOffset);
		_LeaderboardScrollBox.DoGUI();
	}

	void DoNavigationButtons()
	{
		if(_PlayAgainButton.DoGUI())
		{
			PlayAgain();
		}

		if(_ShopButton.DoGUI())
		{
			GoToShop();
		}

		SharedUI.Instance.DrawItemNewnessLabel(_NewLabelRect, _ItemNewnessStatus);

		// OnGUI runs several times per frame, and GetKeyDown stays true for the whole frame.
		// Checking the KeyDown event keeps Escape from triggering this more than once.
		if(_MainMenuButton.DoGUI() || (Input.GetKeyDown(KeyCode.Escape) && Event.current.type == EventType.KeyDown))
		{
			// The go-to-menu state disallows navigation, which hides these buttons while the
			// confirmation is up.
			GoToState(GoToMainMenuWrapupState);
			SharedUI.Instance.PopupDialog.Show(LM.Localize("Are you sure you want to return to the Menu"), "No", "Yes" , GoToMainMenu);
			SharedUI.Instance.PopupDialog.ShouldHideOnChoice = true;
		}
		
		if(_ShowMissionsButton.DoGUI())
		{
			ShowMissions();
		}
			
		
	}
	#endregion

	/// <summary>
	/// Runs only on the first round with a running game. For example, 250 coins gets 750 added to
	/// reach 1000. Afterwards this menu's GUI stays off until the popup loads the main menu.
	/// </summary>
	void DoTutorialWrapUpIfNecessary()
	{
		// Check if this is our first time going through the game.
		if(MaxAxeGame.Instance != null && PersistentPlayerData.Instance.TutorialStage == PersistentPlayerData.TutorialStages.NeverStarted)
		{
			// May have started with some coins if they came from a test level, so make sure we'll have the minimum.
			if(PersistentPlayerData.Instance.CoinCount < 1000)
			{
				PersistentPlayerData.Instance.AddCoins(1000 - PersistentPlayerData.Instance.CoinCount);
			}

			PersistentPlayerData.Instance.UnlockItem("RustyBucket");

			// Show the congratulations message.
			MaxAxeGame.Instance.HUD.ShowPopup(TutorialTextManager.Instance.GetPopupParams("Post First Round Message"), HandleGoToShopFromTutorialConfirm);
			_IsGUIEnabled = false;
		}
	}


	/// <summary>
	/// Every choice leads to the shop. The scene loads asynchronously.
	/// </summary>
	void HandleGoToShopFromTutorialConfirm(int inChoiceIndex)
	{
		PersistentPlayerData.Instance.WantsToGoToShop = true;
		MaxAxeGame.Instance.HUD.HidePopup();		
		Application.LoadLevelAsync("MainMenu");
	}

	/// <summary>
	/// For example, 15000 becomes "15,000" in an English culture.
	/// </summary>
	public void ForceUpdateCurrentTotalCoinCount()
	{
		CurrentTotalCoinCount = PersistentPlayerData.Instance.CoinCount.ToString("n0");
	}

	/// <summary>
	/// The offscreen renderer is created once and reused. Each call spawns one more funfetti object
	/// into it.
	/// </summary>
	public void ShowFunfetti()
	{
		if(_OffscreenFunfettiRendering == null)
		{
			// Render the funfetti off screen so we can fade it in over the tallies, stats, total gold, and leaderboard. Rendering it off screen is faster than keeping transluscent surfaces in the game. :)
	        _OffscreenFunfettiRendering = SharedUI.Instance.CreateOffscreenItemRenderer("OffscreenItem1");
	        _OffscreenFunfettiRendering.TextureWidth = (int)_FunfettiRect.width;
	        _OffscreenFunfettiRendering.TextureHeight = (int)_FunfettiRect.height;
	        _OffscreenFunfettiRendering.SetItemGlowType(OffscreenItemRendering.GlowType.None);
		}

		GameObject funfetti = _OffscreenFunfettiRendering.SpawnObject(_FunfettiPrefab);
		funfetti.transform.localPosition = _FunfettiOffset;
	}


	// inner types
	#region WrapUpStates

	[System.Serializable]
	public class GoToMenuWrapupState : WrapUpState
	{
		/// <summary>
		/// Keeps the navigation buttons hidden while the return-to-menu confirmation is open.
		/// </summary>
		public override bool ShouldAllowNavigation() { return false; }
	}
	
	[System.Serializable]
	public class IdleWrapupState : WrapUpState
	{
		/// <summary>
		/// Brings the navigation buttons back after the confirmation is declined.
		/// </summary>
		public override bool ShouldAllowNavigation() { return true; }
	}
	
	#endregion
}
