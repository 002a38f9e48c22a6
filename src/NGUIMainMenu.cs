/*
 * Drives the game's main menu screen: on Start it prepares ads, the clock, in-app purchase prices
 * and the logo, then either hands off to incoming cloud data, jumps straight to the shop or share
 * menu, or builds the full menu according to the stored MainMenuPurpose. The full build picks one
 * of three layout containers, wires Facebook, inbox, sign-in and more-apps buttons, and chooses a
 * tutorial stage. That stage, kept in _MainMenuTutorialStage, is shared state read by
 * CanDoButtonAction, which every button handler consults before acting. Update polls the back key,
 * incoming cloud data and the daily login bonus each frame. Event handlers subscribed in Start are
 * removed in OnDestroy under the same Loader check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUIMainMenu : BaseMenu
{
	#region Inspector Fields
	/// <summary>
	/// After MainMenuDisplayStyle is set exactly one of these three containers is active;
	/// SwitchToLoadingLabel turns all three off.
	/// </summary>
	[SerializeField] private GameObject _FirstTimeContainer;
	[SerializeField] private GameObject _NoFacebookFirstTimeContainer;
	[SerializeField] private GameObject _NotFirstTimeContainer;
	/// <summary>
	/// UpdateLayout changes nothing when this label is unassigned; it hides the label there, and
	/// SwitchToLoadingLabel shows it again with localized text.
	/// </summary>
	[SerializeField] private UILabel _LoadingLabel;
	
	[SerializeField]
	[Header("Logo")]
	private UITexture _LogoTexture;
	/// <summary>
	/// Used only in Start for the ChinaStore build, replacing the default logo texture, rotation
	/// and position.
	/// </summary>
	[SerializeField] private Texture2D _ChinaLogo;
	[SerializeField] private Vector3 _ChinaLogoPosition = new Vector3();
	[SerializeField] private Vector3 _ChinaLogoRotation = new Vector3();
	
	[Header("Audio")]
	[SerializeField] private AudioClip _Music;
	/// <summary>
	/// Scaled by the player's own music level in StartMusic, e.g. a player level of 0.5 gives 0.5 *
	/// 0.65 = 0.325.
	/// </summary>
	[SerializeField] private float _MusicLevel = 0.65f;
	
	[SerializeField]
	[Header("Buttons")]
	private GameObject _InfoButton;
	[SerializeField] private GameObject _BegForRezButton;
	[SerializeField] private GameObject _FacebookConnectButton;
	[SerializeField] private GameObject _InboxButton;
	/// <summary>
	/// Acts as a gate: UpdateInboxButton and UpdateFacebookButton do nothing at all when this is
	/// unassigned.
	/// </summary>
	[SerializeField] private GameObject _InboxAlert;
	[SerializeField] private GameObject _EnvelopeIcon;
	[SerializeField] private GameObject _MoreAppsButton;
	[SerializeField] private GameObject _PulsingPlayButton;
	[SerializeField] private UISprite _LeaderboardIcon;
	[SerializeField] private UILabel _FreeStuffLabel;
	[SerializeField] private List<GameObject> _TestButtons;
	
	[SerializeField]
	[Header("Social")]
	private MainMenuMultiplayer _MainMenuMultiplayer;
	[SerializeField] private NGUILeaderboardPopupMenu _LeaderboardPopup;
	/// <summary>
	/// Which popup is initialised and shown depends on whether the sign-in provider allows signing
	/// out; both are reset whenever the menu becomes visible.
	/// </summary>
	[SerializeField] private NGUILeaderboardPopupMenu _LeaderboardPopupNoSignout;
	
	[Header("Tutorial")]
	[SerializeField] private UILabel _TutorialTextLabel;
	[SerializeField] private GameObject _BlackheartTutorialFinger;
	#endregion
	
	#region Member Variables
	/// <summary>
	/// Set by InitAppropriateTutorial and cleared by DoMultiplayer; while it is not None,
	/// CanDoButtonAction rejects any button not passing this same stage.
	/// </summary>
	private MainMenuTutorialStage _MainMenuTutorialStage;
	/// <summary>
	/// Becomes true once the ads service reports more apps cached; a back release then opens more
	/// apps instead of quitting.
	/// </summary>
	private bool _HasMoreApps;
	/// <summary>
	/// Set when a back release opened more apps, so a later back press while they are still showing
	/// kills the process.
	/// </summary>
	private bool _DidPressBackToShowMoreApps;
	#endregion
	
	#region Properties
	/// <summary>
	/// Write-only; each value turns on its matching container and turns the other two off. The
	/// global:: prefix is needed because this property shares its name with the enum type.
	/// </summary>
	private MainMenuDisplayStyle MainMenuDisplayStyle
	{
		set
		{
			Debug.Log("Showing MainMenuDisplayStyle: " + value);
			_FirstTimeContainer.gameObject.SetActive(
				value == global::MainMenuDisplayStyle.FirstTimeWithFacebook);
			_NoFacebookFirstTimeContainer.gameObject.SetActive(
				value == global::MainMenuDisplayStyle.FirstTimeWithoutFacebook);
			_NotFirstTimeContainer.gameObject.SetActive(
				value == global::MainMenuDisplayStyle.NotFirstTime);
		}
	}
	
	public bool _InboxObject
	{
		get;
		set;
	}
	#endregion
	
	#region Init & Cleanup
	/// <summary>
	/// Runs before Start, so the main camera is registered before any tweens or HUD text on this
	/// menu are set up.
	/// </summary>
	private void Awake()
	{
		// This script (or one below it in the hierarchy), is responsible
		// for communicating the screen dimensions to Tween and HUDText. 
		ScreenManager.Instance.RegisterCamera(Camera.main);
	}
	
	// Use this for initialization
	private void Start()
	{
		// All setup below runs only when LoadIfNotLoaded returns true; otherwise this Start leaves
		// the menu uninitialised.
		if (Loader.LoadIfNotLoaded())
		{
			PlatformServices.Instance.Ads.HideAllBannerAds();
			AuthenticTimeKeeper.Instance.UpdateTimeFromServerIfNecessary();
			PlatformServices.Instance.Ads.SetShouldDisplayInterstitial(true);
			
			GameClock.Instance.IsPaused = false;
			MenuManager.Instance.SetOnlyMenu(this);
			
			// UpdatePricesOfIAPs is passed as a callback and runs when the product data arrives,
			// not during this call.
			PlatformServices.Instance.IAPManager.RefreshProductData(
				ItemManager.Instance.UpdatePricesOfIAPs);
			
			// Only the ChinaStore case changes anything; other stores keep the logo as set in the
			// scene.
			switch (VersionInfo.Instance.PlatformAppStore)
			{
				case PlatformAppStore.ChinaStore:
				{
					_LogoTexture.mainTexture = _ChinaLogo;
					_LogoTexture.transform.rotation = Quaternion.Euler(_ChinaLogoRotation);
					
					// When the logo has a TweenPosition, the tween drives the position, so its end
					// point is retargeted; otherwise the position is set directly.
					TweenPosition tweenPosition = _LogoTexture.GetComponent<TweenPosition>();
					if (tweenPosition != null)
					{
						tweenPosition.to = _ChinaLogoPosition;
					}
					else
					{
						_LogoTexture.transform.position = _ChinaLogoPosition;
					}
					break;
				}
			}
			
			InitBaseMenu();
			InitMoreAppsButton();
			HideTestButtons();
			
			// When cloud data is received, its callback pops this menu with no transition and
			// Start returns here, skipping the purpose handling, event subscriptions and tutorial
			// setup below.
			if (MaxAxeCloudSaveUtils.ReceiveIncomingCloudData(delegate { MenuManager.Instance.PopMenu(MenuTransitionType.None, true); }))
			{
				return;
			}
			
			// Shop and Share reset the purpose to MainMenu and push their menu at once; only the
			// MainMenu case builds the full menu.
			switch (PersistentPlayerData.Instance.MainMenuPurpose)
			{
				case MainMenuPurpose.Shop:
				{
					GoToShopImmediately();
					break;
				}
				
				case MainMenuPurpose.Share:
				{
					GoToShareImmediately();
					break;
				}
				
				case MainMenuPurpose.MainMenu:
				{
					MultiplayerManager.Instance.ClearMultiplayerMatch();
					if (Intro.HasPlayedIntro)
					{
						StartMusic();
					}
					
					UpdateLayout();
					// Removed again in OnDestroy and in HandleFacebookConnectSuccess.
					NORVEVOFacebookManager.Instance.OnLoginChanged += UpdateFacebookButton;
					
					_MainMenuMultiplayer.Init(this);
					
					InitPlatformSignInButton();
					
					if (LocalizationManager.Instance.IsAsian)
					{
						AdjustForAsian();
					}
					
					_FreeStuffLabel.transform.parent.gameObject.SetActive(TuningVariables.Instance.ShouldShowFreeStuffMenu);
					
					// Must run before InitPulsingPlayButton, which reads the tutorial stage chosen
					// here.
					InitAppropriateTutorial();
					
					InitPulsingPlayButton();
					
					break;
				}
			}
		}
	}

	private void HideTestButtons()
	{
		for (int index = 0, count = _TestButtons.Count; index < count; index++)
		{
			_TestButtons[index].SetActive(false);
		}
	}
	
	private void InitMoreAppsButton()
	{
		// Stays hidden until the ads service fires OnMoreAppsCached; when ShouldShowMoreApps is
		// false it never appears and _HasMoreApps stays false.
		_MoreAppsButton.SetActive(false);
		
		if (TuningVariables.Instance.ShouldShowMoreApps)
		{
			PlatformServices.Instance.Ads.OnMoreAppsCached += HandleMoreAppsCached;
			PlatformServices.Instance.Ads.CacheMoreApps();
		}
	}
	
	private void HandleMoreAppsCached()
	{
		_HasMoreApps = true;
		
		_MoreAppsButton.SetActive(true);
	}
	
	private void InitPlatformSignInButton()
	{
		string iconSpriteName = PlatformServices.Instance.SignInManager.Provider.GetIconSpriteName();
		// The sign-in button shows when the provider supplies an icon name, and always in the
		// editor, even if the sprite name is null there.
		_LeaderboardIcon.transform.parent.gameObject.SetActive(iconSpriteName != null || Application.isEditor);
		_LeaderboardIcon.spriteName = iconSpriteName;
		
		if (PlatformServices.Instance.SignInManager.Provider.DoesAllowSignOut)
		{
			_LeaderboardPopup.Init();
		}
		else
		{
			_LeaderboardPopupNoSignout.Init();
		}
	}
	
	private void InitPulsingPlayButton()
	{
		if (_MainMenuTutorialStage == MainMenuTutorialStage.None)
		{
			_PulsingPlayButton.SetActive(true);
		}
		else
		{
			_PulsingPlayButton.SetActive(false);
		}
	}
	
	private void AdjustForAsian()
	{
		// The same 0.7 factor is applied to all three labels shown on this menu.
		SharedUI.Instance.AdjustUILabelForAsian(_LoadingLabel, 0.7f);
		SharedUI.Instance.AdjustUILabelForAsian(_FreeStuffLabel, 0.7f);
		SharedUI.Instance.AdjustUILabelForAsian(_TutorialTextLabel, 0.7f);
	}
	#endregion
	
	public void ShowMessageFirstTimePostUpdate()
	{
		if (!IsTransitioning)
		{
			// If the player got this far, they've gone through the tutorial,
			// so show the message.
			if (PersistentPlayerData.Instance.TutorialStage > 0)
			{
				SharedUI.Instance.ShowNGUIPostUpdateMessage();
			}
		}
	}
	
	/// <summary>
	/// With a changed version older than 1.6.0, shows the post-update message and may flag the
	/// welcome-back shop tutorial. With an unchanged version and a started tutorial, shows the
	/// first that applies of: login bonus, new inbox messages, rez giving, session-start ad.
	/// </summary>
	public void ShowMessageUponInitialBoot()
	{
		if (!IsTransitioning)
		{
			if (CheatManager.Instance.ShouldShowAdOnMainMenu)
			{
				PlatformServices.Instance.Ads.ShowStaticAd("sessionStart");
			}
			
			if (PersistentPlayerData.Instance.LastVersionPlayed != VersionInfo.Instance.Version)
			{
				// Only a CompareVersions result of -1 against "1.6.0" triggers this; any other
				// version change shows nothing here.
				if (Utils.CompareVersions(PersistentPlayerData.Instance.LastVersionPlayed, "1.6.0") == -1)
				{
					ShowMessageFirstTimePostUpdate();
					
					// Owned or any higher status counts as owning HDSpecial.
					if (PersistentPlayerData.Instance.GetItemStatus("HDSpecial") >= ItemPurchaseStatus.Owned)
					{
						PersistentPlayerData.Instance.ShowWelcomeBackShopTutorial = true;
					}
				}
			}
			else if (PersistentPlayerData.Instance.TutorialStage > 0)
			{
				// With an unsynchronised clock the error menu is shown. Otherwise the bonus popup
				// appears only if a reward video is ready or video ads are disallowed, and in any
				// other case nothing is pushed by this call.
				if (Utils.IsEligibleForDailyLoginBonus())
				{
					if (!Utils.IsClockCloseEnoughForDailyLoginBonus())
					{
						MenuManager.Instance.PushMenu("NGUI Login Bonus Error", MenuTransitionType.ScrollInFromRight);
					}
					else if (PlatformServices.Instance.Ads.IsVideoAvailableForItem(ItemManager.Instance.GetItemByID("RuntimeCurrencyGiver"))
						|| !TuningVariables.Instance.IsVideoAdAllowed)
					{
						MenuManager.Instance.PushMenu("NGUI Login Bonus Popup", MenuTransitionType.ScrollInFromRight);
					}
				}
				else if (SocialMessageManager.Instance.NewMessageCount > 0)
				{
					InboxMenu inboxMenu = MenuManager.Instance.PushMenu("NGUI InboxMenu", MenuTransitionType.ScrollInFromRight) as InboxMenu;
					inboxMenu.CurrentTab = InboxMenu.Tabs.Inbox;
				}
				else if (PersistentPlayerData.Instance.IsTimeToShowRezGive())
				{
					InboxMenu inboxMenu = MenuManager.Instance.PushMenu("NGUI InboxMenu", MenuTransitionType.ScrollInFromRight) as InboxMenu;
					inboxMenu.CurrentTab = InboxMenu.Tabs.GiveRez;
				}
				else if (!PlatformServices.Instance.Ads.HasShownAdAtSessionStart)
				{
					// Set before showing, so later calls skip this branch whether or not the
					// probability roll actually shows an ad.
					PlatformServices.Instance.Ads.HasShownAdAtSessionStart = true;
					
					PlatformServices.Instance.Ads.ShowStaticAdWithProbability(
						TuningVariables.Instance.ChanceOfAdAtSessionStart,
						"sessionStart",
						TuningVariables.Instance.DelayTillAdOnMainMenu,
						this);
				}
			}
		}
	}
	
	protected override void HandleTransitionComplete(bool inIsVisible)
	{
		if (inIsVisible)
		{
			// When the app becomes visible, we check persistent data
			// to see if we should try to show any menus/dialogues.
			ShowMessageUponReturnToMainMenu();
			
			_LeaderboardPopup.Reset();
			_LeaderboardPopupNoSignout.Reset();
		}
	}
	
	private void ShowMessageUponReturnToMainMenu()
	{
		// The combo offer needs the player's level index to reach the ad threshold unless the
		// cheat forces it; the offer's own timing check still applies either way.
		if (PersistentPlayerData.Instance.PlayerLevelIndex >= TuningVariables.Instance.MinLevelIndexForAds
			|| CheatManager.Instance.ShouldForceComboOffer)
		{
			if (PersistentPlayerData.Instance.IsTimeToShowComboOfferOnMainMenu())
			{
				SharedUI.Instance.ShowNGUIInstantComboPurchase();
			}
		}
	}
	
	private void UpdateInboxButton()
	{
		if (_InboxAlert)
		{
			// With no received messages the beg-for-rez button replaces the inbox button;
			// otherwise the alert and envelope animation track whether any new messages exist.
			if (SocialMessageManager.Instance.RecievedMessages.Count <= 0)
			{
				_BegForRezButton.SetActive(true);
				_InboxButton.SetActive(false);
			}
			else if (_EnvelopeIcon != null)
			{
				Debug.Log("Message count: " + SocialMessageManager.Instance.NewMessageCount);
				
				bool shouldEnableInboxAlert = SocialMessageManager.Instance.NewMessageCount > 0;
				_InboxAlert.SetActive(shouldEnableInboxAlert);
				
				TweenScale tweenScale = _EnvelopeIcon.GetComponent<TweenScale>();
				if (tweenScale != null)
				{
					tweenScale.enabled = shouldEnableInboxAlert;
				}
				
				TweenRotation tweenRotation = _EnvelopeIcon.GetComponent<TweenRotation>();
				if (tweenRotation != null)
				{
					tweenRotation.enabled = shouldEnableInboxAlert;
				}
				
				if (!shouldEnableInboxAlert)
				{
					// Disabling the rotation tween leaves the envelope at whatever angle it
					// reached, so it is put back upright.
					_EnvelopeIcon.transform.localRotation = Quaternion.identity;
				}
			}
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		// Mirrors Start, which subscribes only after loading; removing a handler that was never
		// added, as after the cloud-data early return, has no effect.
		if (Loader.HasLoaded)
		{
			NORVEVOFacebookManager.Instance.OnLoginChanged -= UpdateFacebookButton;
			
			PlatformServices.Instance.Ads.OnMoreAppsCached -= HandleMoreAppsCached;
			
			_MainMenuMultiplayer.UnregisterDelegates();
		}
	}
	
	// Update is called once per frame
	public override void Update()
	{
		base.Update();
		
		LocalNotificationManager.Instance.Update();
		
		// All three conditions must hold: the stored flag, some network reachability, and a ready
		// reward video for the currency item.
		if (PersistentPlayerData.Instance.NeedsToShowDailyLoginBonus
			&& Application.internetReachability != NetworkReachability.NotReachable
			&& PlatformServices.Instance.Ads.IsVideoAvailableForItem(ItemManager.Instance.GetItemByID("RuntimeCurrencyGiver")))
		{
			MenuManager.Instance.PushMenu("NGUI Login Bonus Popup", MenuTransitionType.ScrollInFromRight);
		}
		
		// Input and cloud polling pause during transitions and while the combo purchase is up; a
		// showing static ad blocks the back release and cloud polling, but not the back press.
		if (!IsTransitioning && !SharedUI.Instance.IsShowingInstantComboPurchase)
		{
			if (!PlatformServices.Instance.Ads.IsStaticAdShowing)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					HandleBackReleased();
				}
				
				MaxAxeCloudSaveUtils.ReceiveIncomingCloudData(delegate
				{
					MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToRight, true);
				});
			}
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				HandleBackPressed();
			}
		}
	}
	
	private void Quit()
	{
		Debug.Log("Quit!");
		// Process.Kill ends the process immediately, so later Unity callbacks such as OnDestroy
		// are not guaranteed to run.
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
	
	private void HandleBackPressed()
	{
		bool isMoreAppsShowing = PlatformServices.Instance.Ads.IsMoreAppsShowing;
		Debug.Log("HandleBackPressed, _DidPressBackToShowMoreApps: " + _DidPressBackToShowMoreApps
			+ " isMoreAppsShowing: " + isMoreAppsShowing);
		
		// Quits only when more apps is still showing and was opened by an earlier back release
		// from this menu.
		if (isMoreAppsShowing && _DidPressBackToShowMoreApps)
		{
			Quit();
		}
	}
	
	private void HandleBackReleased()
	{
		Debug.Log("HandleBackReleased!");
		
		// When the ads service consumes the back button, nothing else happens.
		if (PlatformServices.Instance.Ads.HandleBackButton())
		{
		}
		else if (_HasMoreApps && !PlatformServices.Instance.Ads.IsMoreAppsShowing)
		{
			// The flag is set before GoToMoreApps, which can still refuse through
			// CanDoButtonAction.
			_DidPressBackToShowMoreApps = true;
			
			GoToMoreApps();
		}
		else
		{
			Quit();
		}
	}
	
	public void DoInfoButton()
	{
		Debug.Log("Handle Info Button Released");
		SharedUI.Instance.ShowNGUIInfoPane();
	}

	private void EnableInfoButton()
	{
		// The info button shows only when IsAboutGame returns true, but the Facebook and inbox
		// buttons are always hidden on this path.
		if (NORVEVOChinaServicesBinding.IsAboutGame())
		{
			_InfoButton.SetActive(true);
		}
		
		_FacebookConnectButton.SetActive(false);
		_InboxButton.SetActive(false);
	}

	public void UpdateLayout()
	{
		if (_LoadingLabel)
		{
			_LoadingLabel.gameObject.SetActive(false);
			
			// A tutorial stage above zero gives the returning-player layout; otherwise a player
			// already signed in to Facebook gets the first-time layout without the connect prompt.
			if (PersistentPlayerData.Instance.TutorialStage > 0)
			{
				MainMenuDisplayStyle = global::MainMenuDisplayStyle.NotFirstTime;
				
				// Android builds for the China store use the info button in place of the Facebook
				// and inbox buttons.
				if (Application.platform == RuntimePlatform.Android
					&& VersionInfo.Instance.PlatformAppStore == PlatformAppStore.ChinaStore)
				{
					EnableInfoButton();
				}
				else
				{
					UpdateFacebookButton();
				}
			}
			else
			{
				{
					if (NORVEVOFacebookManager.Instance.IsSignedIn)
					{
						MainMenuDisplayStyle = global::MainMenuDisplayStyle.FirstTimeWithoutFacebook;
					}
					else
					{
						MainMenuDisplayStyle = global::MainMenuDisplayStyle.FirstTimeWithFacebook;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs directly from UpdateLayout and as the OnLoginChanged handler. Signed out, the connect
	/// button shows only where Facebook is supported; signed in, the inbox shows and
	/// UpdateInboxButton runs once messages refresh.
	/// </summary>
	private void UpdateFacebookButton()
	{
		if (_InboxAlert)
		{
			_InboxAlert.SetActive(false);

			if (!NORVEVOFacebookManager.Instance.IsSignedIn)
			{
				_FacebookConnectButton.SetActive(NORVEVOFacebookManager.Instance.IsFacebookSupported);
				_BegForRezButton.SetActive(false);
				_InboxButton.SetActive(false);
			}
			else
			{
				_InboxButton.SetActive(true);
				_FacebookConnectButton.SetActive(false);
				SocialMessageManager.Instance.RefreshMessages(UpdateInboxButton);
			}
		}
	}

	private void GoToShopImmediately()
	{
		// The purpose is reset first so the next main menu load builds the normal menu.
		PersistentPlayerData.Instance.MainMenuPurpose = MainMenuPurpose.MainMenu;
		
		CameraTransitionManager cameraTransitionManager = Camera.main.GetComponent<CameraTransitionManager>();
		if (cameraTransitionManager)
		{
			cameraTransitionManager.TransitionToPosition("DefaultShop");
		}
		
		// A direct cast, so this throws if the pushed menu is not a ShopMenuNGUI; CameFromMainMenu
		// is false here but true when reached through DoPlay.
		ShopMenuNGUI shopMenu = (ShopMenuNGUI)MenuManager.Instance.PushMenu("NGUIShopMenu", MenuTransitionType.None);
		shopMenu.CameFromMainMenu = false;
	}

	private void GoToShareImmediately()
	{
		PersistentPlayerData.Instance.MainMenuPurpose = MainMenuPurpose.MainMenu;
		MenuManager.Instance.PushMenu("ShareMenu", MenuTransitionType.None);
	}
	
	public void DoTestMenu()
	{
		MenuManager.Instance.PushMenu("ShareMenu", MenuTransitionType.ScrollInFromLeft);
	}

	public void GoToShareMenu()
	{
		PersistentPlayerData.Instance.MainMenuPurpose = MainMenuPurpose.MainMenu;
		MenuManager.Instance.PushMenu("ShareMenu", MenuTransitionType.ScrollInFromLeft);
	}
	
	public void GoToSettingsMenu()
	{
		if (CanDoButtonAction())
		{
			MenuManager.Instance.PushMenu("SettingsMenu", MenuTransitionType.ScrollInFromRight);
			MenuManager.Instance.DisableCamera();
		}
	}

	public void GoToTiltMenu()
	{
		if (CanDoButtonAction())
		{
			MenuManager.Instance.PushMenu("TiltMenu", MenuTransitionType.ScrollInFromRight);
			MenuManager.Instance.DisableCamera();
		}
	}
	
	public void GotoGuide()
	{
		// Also allowed during the Blackheart tutorial stage, unlike most buttons.
		if (CanDoButtonAction(MainMenuTutorialStage.Blackheart))
		{
			SwitchToLoadingLabel();
			
			// The tutorial is marked seen and saved before the Book scene begins loading
			// asynchronously.
			if (PersistentPlayerData.Instance.IsReadyForBlackheartTutorial)
			{
				PersistentPlayerData.Instance.HasSeenBlackheartTutorial = true;
				PersistentPlayerData.Instance.Save();
			}
			
			Application.LoadLevelAsync("Book");
		}
	}
	
	public void GoToMissionMenu()
	{
		if (CanDoButtonAction())
		{
			MenuManager.Instance.PushMenu("NGUIMissionUpdateMenu", MenuTransitionType.ScrollInFromLeft);
			// Unlike settings and tilt, the menu camera is disabled here only on slow platforms.
			if (PlatformInfoManager.Instance.IsPlatformSlow)
			{
				MenuManager.Instance.DisableCamera();
			}
		}
	}

	public void GoToFree()
	{
		if (CanDoButtonAction())
		{
			MenuManager.Instance.PushMenu("NGUI Free Stuff Popup", MenuTransitionType.ScrollInFromRight);
		}
	}
	
	public void GoToMoreApps()
	{
		if (CanDoButtonAction())
		{
			PlatformServices.Instance.Ads.ShowMoreApps();
		}
	}
	
	public void DoInboxButton()
	{
		if (CanDoButtonAction())
		{
			InboxMenu inboxMenu = MenuManager.Instance.PushMenu("NGUI InboxMenu", MenuTransitionType.ScrollInFromRight) as InboxMenu;
			inboxMenu.CurrentTab = InboxMenu.Tabs.Inbox;
		}
	}
	
	public void DoAddRezMenu()
	{
		if (CanDoButtonAction())
		{
			InboxMenu inboxMenu = MenuManager.Instance.PushMenu("NGUI InboxMenu", MenuTransitionType.ScrollInFromRight) as InboxMenu;
			inboxMenu.CurrentTab = InboxMenu.Tabs.RequestRez;
		}
	}
	
	private void DoPlaySaga()
	{
		if (CanDoButtonAction())
		{
			// During the Intro stage the first saga level starts directly instead of opening level
			// select.
			if (PersistentPlayerData.Instance.TutorialStage == TutorialStage.Intro)
			{
				SagaManager.Instance.StartSagaLevel(SagaManager.Instance.SagaLevels[0]);
			}
			else
			{
				MenuManager.Instance.PushMenu("SagaLevelSelectMenu", MenuTransitionType.ScrollInFromRight);
			}
		}
	}
	
	public void DoTestMammoth()
	{
		if (CanDoButtonAction())
		{
			StartLevelManager.Instance.StartGame("Start_Mammoth");
		}
	}

	public void DoMultiplayer()
	{
		// Also allowed during the multiplayer tutorial stage; without connectivity a dialog with
		// an empty callback is shown instead.
		if (CanDoButtonAction(MainMenuTutorialStage.Multiplayer))
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				SharedUI.Instance.ShowNGUIPopupDialog(
					LM.Localize("No Internet Connection!"),
					LM.Localize("You must be connected to the Internet"), 
					"Okay",
					HandleNoConnectivity);
			}
			else
			{
				// Clearing the stage lifts the tutorial restriction from every other button.
				_MainMenuTutorialStage = MainMenuTutorialStage.None;
				
				// Only when the multiplayer helper returns true is the loading label shown and the
				// multiplayer UI opened, reporting back to TryToPlayMultiplayerGame.
				if (_MainMenuMultiplayer.HandleMultiplayerButtonPressed())
				{
					SwitchToLoadingLabel();
					MultiplayerManager.Instance.ShowUI(TryToPlayMultiplayerGame);
				}
			}
		}
	}
	
	public void DoPlay()
	{
		if (CanDoButtonAction())
		{
			// A stage of zero or below starts a game directly with a null level; any later stage
			// moves the camera to the shop and opens it.
			if (PersistentPlayerData.Instance.TutorialStage <= 0)
			{
				SwitchToLoadingLabel();
				
				StartLevelManager.Instance.StartGame(null);
			}
			else
			{
				CameraTransitionManager cameraTransitionManager = Camera.main.GetComponent<CameraTransitionManager>();
				if (cameraTransitionManager)
				{
					cameraTransitionManager.TransitionToPosition("DefaultShop");
				}
				
				ShopMenuNGUI shopMenu = (ShopMenuNGUI)MenuManager.Instance.PushMenu("NGUIShopMenu", MenuTransitionType.None);
				shopMenu.CameFromMainMenu = true;
			}
		}
	}
	
	public void DoLeaderboard()
	{
		if (CanDoButtonAction())
		{
			if (!PlatformServices.Instance.SignInManager.Provider.IsSignedIn)
			{
				Debug.Log("Platform is " + VersionInfo.Instance.PlatformAppStore);
			}
			
			// In the editor the leaderboard popup shows even when not signed in; elsewhere a
			// signed-out player is sent to sign in, or to a manual request if the provider forbids
			// it.
			if (Application.isEditor || PlatformServices.Instance.SignInManager.Provider.IsSignedIn)
			{
				if (PlatformServices.Instance.SignInManager.Provider.DoesAllowSignOut)
				{
					_LeaderboardPopup.Show();
				}
				else
				{
					_LeaderboardPopupNoSignout.Show();
				}
			}
			else
			{
				if (PlatformServices.Instance.SignInManager.Provider.DoesAllowSignIn)
				{
					// Try to sign in.
					PlatformServices.Instance.SignInManager.Provider.SignIn();
				}
				else
				{
					PlatformServices.Instance.SignInManager.Provider.ShowManualSignInRequest();
				}
			}
		}
	}
	
	public void PromptToConnectToFacebook()
	{
		if (CanDoButtonAction())
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				SharedUI.Instance.ShowNGUIPopupDialog(
					LM.Localize("No Internet Connection!"),
					LM.Localize("You must be connected to the Internet"), 
					"Okay",
					HandleNoConnectivity);
			}
			else
			{
				SharedUI.Instance.NGUIPromptToConnectToFacebook();
			}
		}
	}
	
	public void SwitchToLoadingLabel()
	{
		_FirstTimeContainer.SetActive(false);
		_NotFirstTimeContainer.SetActive(false);
		_NoFacebookFirstTimeContainer.SetActive(false);

		_LoadingLabel.text = LM.Localize("Loading");
		_LoadingLabel.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Success goes through DoPlay and its button checks again; failure restores the layout hidden
	/// by SwitchToLoadingLabel.
	/// </summary>
	public void TryToPlayMultiplayerGame(bool inDidSuceed)
	{
		Debug.Log("Tried to play multiplayer...did succeed? " + inDidSuceed);
		if (inDidSuceed)
		{
			DoPlay();
		}
		else
		{
			UpdateLayout();
		}
	}

	public void ConnectToFacebook()
	{
		Debug.Log("Doing first time connect to facebook!");
		// The loading label stays up until one of the two Facebook callbacks runs.
		SwitchToLoadingLabel();
		
		NORVEVOFacebookManager.Instance.LoginWithPermissions(
			NORVEVOFacebookManager.DesiredReadPermissions,
			NORVEVOFacebookManager.DesiredPostPermissions,
			HandleFacebookConnectSuccess,
			HandleFacebookConnectFail);
	}
	
	private void HandleNoConnectivity(int inOption, NGUIPopupMenu inPopupMenu)
	{
	}
	
	private void HandleFacebookConnectSuccess()
	{
		Debug.Log("Facebook Connect Success!");
		// After a successful connect this menu stops reacting to login changes before moving on to
		// play.
		NORVEVOFacebookManager.Instance.OnLoginChanged -= UpdateFacebookButton;

		DoPlay();
	}
	
	private void HandleFacebookConnectFail(string inError)
	{
		Debug.Log("Facebook Connect Error: " + inError);
		UpdateLayout();
	}
	
	public void StartMusic()
	{
		UIAudioManager.Instance.PlayMusic(_Music, PersistentPlayerData.Instance.MusicLevel * _MusicLevel, 0.25f);
	}
	
	public void DoTickle()
	{
		if (Intro.Instance)
		{
			Intro.Instance.PlayerMannequin.PlayFlourish("Tickle");
		}
	}
	
	/// <summary>
	/// Text and finger are hidden first; the multiplayer tutorial takes priority when both
	/// tutorials are ready.
	/// </summary>
	private void InitAppropriateTutorial()
	{
		SetTutorialText(null);
		_BlackheartTutorialFinger.gameObject.SetActive(false);
		
		if (PersistentPlayerData.Instance.IsReadyForMultiplayerTutorial)
		{
			_MainMenuTutorialStage = MainMenuTutorialStage.Multiplayer;
			_MainMenuMultiplayer.ShowMultiplayerTutorial();
		}
		else if (PersistentPlayerData.Instance.IsReadyForBlackheartTutorial)
		{
			_MainMenuTutorialStage = MainMenuTutorialStage.Blackheart;
			EnableBlackheartTutStuff();
		}
		else
		{
			_MainMenuTutorialStage = MainMenuTutorialStage.None;
		}
	}
	
	/// <summary>
	/// Example: during the Blackheart stage GoToSettingsMenu passes None and is refused with the
	/// wrong-button sound, while GotoGuide passes Blackheart and proceeds. A refusal from
	/// IsOkayToDoButtonAction plays no sound.
	/// </summary>
	private bool CanDoButtonAction(MainMenuTutorialStage inAllowedTutorialStage = MainMenuTutorialStage.None)
	{
		if (!IsOkayToDoButtonAction)
		{
			return false;
		}
		
		if (_MainMenuTutorialStage != MainMenuTutorialStage.None
			&& _MainMenuTutorialStage != inAllowedTutorialStage)
		{
			UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.TutorialWrongButtonClip);
			return false;
		}
		
		return true;
	}
	
	public void SetTutorialText(string inText)
	{
		GameObject tutorialTextLabelWindowGameObject = _TutorialTextLabel.transform.parent.gameObject;
		// A null or empty string hides the whole text window, which is the label's parent object.
		if (!string.IsNullOrEmpty(inText))
		{
			tutorialTextLabelWindowGameObject.SetActive(true);
			_TutorialTextLabel.text = inText;
		}
		else
		{
			tutorialTextLabelWindowGameObject.SetActive(false);
		}
	}
	
	public void EnableBlackheartTutStuff()
	{
		_BlackheartTutorialFinger.gameObject.SetActive(true);
		SetTutorialText(LM.Localize("BlackheartTut"));
	}
}
