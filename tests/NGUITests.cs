/*
 * Exercises the NGUI menus: main menu layout by tutorial stage and sign-in state, button routing,
 * the order of session-start messages, the revive menu's token costs, popups, the level display
 * and the UI root. The field initializer resets the engine and player data with NGUI levels for
 * every test instance and keeps the data path for the one test that spawns the host process. Tests
 * press buttons by invoking public methods of the top menu through reflection, advance simulated
 * time, and read the scene as text lines through Shown. Service stubs for the store, web requests,
 * ads, multiplayer launch and leaderboards are set per test to steer each branch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using Store;
using UnityEngine;
using Xunit;
using static TestGame;
using Stages = PersistentPlayerData.TutorialStages;

public class NGUITests
{
	// Each test: a fresh engine and player, levels built as the --ngui host builds them.
	readonly string _DataPath = Reset(inNGUI: true);

	/// <summary>
	/// The description is rebuilt on every read, so copying it into a local freezes a snapshot of
	/// one moment.
	/// </summary>
	static string[] Shown { get { return Scenes.Describe().ToArray(); } }
	static string TopName { get { return Top == null ? null : Top.MenuName; } }

	// The host's --ngui main menu scene, for a returning player past the menu tutorials unless inSetup says otherwise.
	static void StartMenu(Action<PersistentPlayerData> inSetup = null)
	{
		// The defaults are set before inSetup runs, so a setup can undo them, for example by
		// returning the stage to NeverStarted.
		Data.TutorialStage = Stages.TutorialStage3;
		Data.HasSeenBlackheartTutorial = Data.HasSeenMultiplayerTutorial = true;
		inSetup?.Invoke(Data);
		// The level loads only after setup, so the menu builds from the adjusted data; the half
		// second of running lets it appear before any assertion.
		Application.LoadLevel("MainMenu");
		EngineHost.RunFor(0.5f);
	}

	// An NGUI button press, as the host's `tap`: the public method of the top menu or popup.
	static void Tap(string inMethod, float inWait = 0.5f)
	{
		// The method is looked up by name on the runtime type of whatever is on top, popup or
		// menu. Each parameter receives null, which Invoke turns into the default for value types.
		// If no public method has that name, the call throws.
		object top = Scenes.TopMenu();
		MethodInfo method = top.GetType().GetMethod(inMethod);
		method.Invoke(top, new object[method.GetParameters().Length]);
		EngineHost.RunFor(inWait);
	}

	static void PopToMainMenu()
	{
		MenuManager.Instance.PopMenu(MenuTransitionType.None, true);
		EngineHost.RunFor(0.2f);
		// Every caller expects the NGUI main menu back on top after a single pop.
		Assert.Equal("NGUIMainMenu", TopName);
	}

	static void Key(KeyCode inKey)
	{
		EngineHost.KeyDown(inKey);
		EngineHost.RunFor(0.1f);
	}

	[Fact]
	public void MainMenu_LayoutForFirstTimeAndReturningPlayers_AndTheFacebookState()
	{
		StartMenu(data => data.TutorialStage = Stages.NeverStarted);
		// A first-time, signed-out player sees the combined play-and-connect buttons with a
		// pulsing Play and no returning-player or Facebook-connect sprites.
		Assert.Contains("sprite FirstTime PlayAndConnectButtons", Shown);
		Assert.Contains("sprite PulsingPlay PlayPulse", Shown);
		Assert.DoesNotContain(Shown, line => line.StartsWith("sprite NotFirstTime") || line.StartsWith("sprite FacebookConnect"));

		StartMenu();
		string[] shown = Shown;
		// Each expected line is matched by prefix, because the description lines can carry more
		// text after these names.
		foreach (string line in new[] { "sprite NotFirstTime", "sprite FacebookConnect FacebookButton", "sprite Leaderboard FacebookIcon", "label FreeStuff \"Free Stuff\"", "sprite Multiplayer MultiplayerButton" })
			Assert.Contains(shown, l => l.StartsWith(line));
		Assert.DoesNotContain(shown, line => line.StartsWith("sprite Inbox") || line.StartsWith("sprite BegForRez") || line.StartsWith("sprite FirstTime"));

		// After signing in, the first-time layout shows a lone Play button, and returning players
		// get the ask-for-Rez button instead of Facebook connect.
		SignInFacebook();
		StartMenu(data => data.TutorialStage = Stages.NeverStarted);
		Assert.Contains("sprite FirstTime PlayButton", Shown);
		StartMenu();
		Assert.Contains("sprite BegForRez AskForRezButton", Shown);
		Assert.DoesNotContain(Shown, line => line.StartsWith("sprite FacebookConnect") || line.StartsWith("sprite Inbox"));

		// The stubbed service answers only the app-requests query, returning a single request,
		// which is enough to show the inbox, its alert and an enabled envelope scale tween.
		FB.Service = request => request == "GET me/apprequests" ? "{\"data\":[{\"id\":\"m1\",\"from\":{\"name\":\"Ann\",\"id\":\"2\"},\"data\":\"RequestRez\"}]}" : null;
		StartMenu();
		Assert.Contains("sprite Inbox InboxButton", Shown);
		Assert.Contains("sprite InboxAlert Alert", Shown);
		Assert.True(EngineHost.AllGameObjects.First(g => g.name == "Envelope").GetComponent<TweenScale>().enabled);

		// Switching the app store changes which logo texture the menu assigns at start.
		VersionInfo.Instance.PlatformAppStore = PlatformAppStore.ChinaStore;
		StartMenu();
		Assert.Equal("_ChinaLogo", Field<UITexture>(Top, "_LogoTexture").mainTexture.name);
	}

	[Fact]
	public void MainMenu_PlayStartsAGameBeforeTheTutorial_AndAfterwardsOpensTheShop()
	{
		StartMenu(data => data.TutorialStage = Stages.NeverStarted);
		// Before the tutorial, Play goes straight into the default game level.
		Tap("DoPlay");
		Assert.Equal(StartLevelManager.DefaultLevelName, Application.loadedLevelName);
		Assert.NotNull(MaxAxeGame.Instance);

		StartMenu();
		// Past the tutorial, Play opens the shop instead, marked as coming from the main menu,
		// with the main menu covered beneath it.
		Tap("DoPlay");
		ShopMenuNGUI shop = Assert.IsType<ShopMenuNGUI>(Top);
		Assert.True(shop.CameFromMainMenu);
		Assert.Equal(new[] { "NGUIMainMenu" }, MenuManager.Instance.Stack.Select(state => state.Name));
	}

	[Fact]
	public void MainMenu_MultiplayerOpensTheMultiplayerUI_AndAMatchStartsAGame()
	{
		StartMenu(data => data.TutorialStage = Stages.NeverStarted);
		string shownDuringLaunch = null;
		// The launch callback runs while the multiplayer UI is up, so it snapshots the scene at
		// that moment, joined with '|' so a substring check can find the loading label.
		PropellerSDK.OnLaunch = (listener, result) => shownDuringLaunch = string.Join("|", Shown);
		Tap("DoMultiplayer");
		Assert.Contains("label _LoadingLabel \"Loading\"", shownDuringLaunch);

		// A failed launch returns to the main menu, still in the first-time layout.
		PropellerSDK.OnLaunch = (listener, result) => listener.SdkFailed("closed");
		Tap("DoMultiplayer");
		Assert.Contains("sprite FirstTime PlayAndConnectButtons", Shown);

		// A launch that completes with a match loads the game level with a multiplayer match set.
		PropellerSDK.OnLaunch = (listener, result) => listener.SdkCompletedWithMatch(new System.Collections.Generic.Dictionary<string, string> { { "matchID", "7" } });
		Tap("DoMultiplayer");
		Assert.Equal(StartLevelManager.DefaultLevelName, Application.loadedLevelName);
		Assert.True(MultiplayerManager.Instance.HasMultiplayerMatch);
	}

	[Fact]
	public void MainMenu_LeaderboardShowsThePopupOfTheProvider_OrSignsIn()
	{
		StartMenu();
		Assert.DoesNotContain(Shown, line => line.StartsWith("sprite LeaderboardPopup"));
		Tap("DoLeaderboard");
		Assert.Contains("sprite LeaderboardPopup LeaderboardAndSignOut", Shown);
		Assert.DoesNotContain("sprite LeaderboardPopup Leaderboard", Shown);

		// On Android the same button shows no popup and only logs a sign-in error.
		Application.platform = RuntimePlatform.Android;
		StartMenu();
		Tap("DoLeaderboard");
		Assert.DoesNotContain(Shown, line => line.StartsWith("sprite LeaderboardPopup"));
		Assert.Contains("Error: For Facebook, you must sign in with desired permissions...", UnityEngine.Debug.Messages);
	}

	[Fact]
	public void MainMenu_ButtonsOpenTheirMenus()
	{
		StartMenu();
		Tap("DoInboxButton");
		Assert.Equal(InboxMenu.Tabs.Inbox, Assert.IsType<InboxMenu>(Top).CurrentTab);
		PopToMainMenu();
		Tap("DoAddRezMenu");
		Assert.Equal(InboxMenu.Tabs.RequestRez, Assert.IsType<InboxMenu>(Top).CurrentTab);
		PopToMainMenu();
		// Each tuple holds the method to tap, the expected top name and whether a main camera
		// should remain; the free-stuff and missions popups keep it, while the full menus do not.
		foreach (var button in new[] { Tuple.Create("GoToFree", "NGUI Free Stuff Popup", true), Tuple.Create("GoToSettingsMenu", "SettingsMenu", false),
			Tuple.Create("GoToTiltMenu", "TiltMenu", false), Tuple.Create("GoToMissionMenu", "NGUIMissionUpdateMenu", true) })
		{
			Tap(button.Item1);
			Assert.Equal(button.Item2, TopName);
			Assert.Equal(button.Item3, Camera.main != null);
			PopToMainMenu();
			Assert.NotNull(Camera.main);
		}
		// The guide is a separate scene, not a pushed menu.
		Tap("GotoGuide");
		Assert.Equal("Book", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenu_MoreAppsButtonAndBackShowMoreApps()
	{
		// On Android the menu asks for more apps to be cached at start, and the button appears
		// only after the cached event is raised.
		Application.platform = RuntimePlatform.Android;
		StartMenu();
		Assert.Equal("cacheMoreApps Default", Chartboost.Requests.Last());
		Assert.DoesNotContain("sprite MoreApps MoreAppsButton", Shown);
		Chartboost.Raise("didCacheMoreApps", CBLocation.Default);
		Assert.Contains("sprite MoreApps MoreAppsButton", Shown);
		Tap("GoToMoreApps");
		Assert.Equal("showMoreApps Default", Chartboost.Requests.Last());
		// The request log is cleared so that the single entry left afterwards can only have come
		// from Escape, which shows more apps instead of quitting.
		Chartboost.Requests.Clear();
		Key(KeyCode.Escape);
		Assert.Equal(new[] { "showMoreApps Default" }, Chartboost.Requests);
	}

	[Fact]
	public void MainMenu_ATutorialStageLetsOnlyItsOwnButtonThrough()
	{
		// With the Blackheart tutorial unseen, a finger points at the guide, and taps on Play and
		// Multiplayer neither change the top menu nor raise a popup.
		StartMenu(data => data.HasSeenBlackheartTutorial = false);
		Assert.Contains("sprite BlackheartFinger Finger", Shown);
		Assert.Contains(Shown, line => line.StartsWith("label TutorialText"));
		Assert.DoesNotContain("sprite PulsingPlay PlayPulse", Shown);
		Tap("DoPlay");
		Tap("DoMultiplayer");
		Assert.Equal("NGUIMainMenu", TopName);
		Assert.Null(Scenes.TopMenu() as NGUIPopupMenu);
		Tap("GotoGuide");
		Assert.Equal("Book", Application.loadedLevelName);
		// Reloading from storage shows that the seen flag was saved, not just set in memory.
		PersistentPlayerData.Reload();
		Assert.True(Data.HasSeenBlackheartTutorial);

		StartMenu(data => data.HasSeenMultiplayerTutorial = false);
		Assert.Contains("sprite MultiplayerFinger Finger", Shown);
		// During the multiplayer tutorial, Settings is blocked until Multiplayer has been tapped,
		// which hides the finger and saves the flag.
		Tap("GoToSettingsMenu");
		Assert.Equal("NGUIMainMenu", TopName);
		Tap("DoMultiplayer");
		Assert.DoesNotContain("sprite MultiplayerFinger Finger", Shown);
		PersistentPlayerData.Reload();
		Assert.True(Data.HasSeenMultiplayerTutorial);
		Tap("GoToSettingsMenu");
		Assert.Equal("SettingsMenu", TopName);
	}

	[Fact]
	public void MainMenu_SessionStartMessages_InTheirOrder()
	{
		// An older last-played version puts the post-update message first.
		StartMenu(data => data.LastVersionPlayed = "1.5.2");
		Tap("ShowMessageUponInitialBoot");
		Assert.IsType<NGUIPostUpdateMessage>(Scenes.TopMenu());

		// With the version current but no authentic time yet, the daily bonus shows its error
		// popup.
		StartMenu(data => data.LastVersionPlayed = VersionInfo.Instance.Version);
		Tap("ShowMessageUponInitialBoot");
		Assert.Equal("NGUI Login Bonus Error", TopName);

		// Seconds since the Unix epoch, returned as the time server's reply, make the bonus popup
		// appear.
		long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		WWW.Service = url => url == AuthenticTimeKeeper.TimeServerURL ? now.ToString() : null;
		PopToMainMenu();
		Tap("ShowMessageUponInitialBoot");
		Assert.Equal("NGUI Login Bonus Popup", TopName);

		// The bonus state is saved and reloaded, so the next boot moves past it; a received Rez
		// request then opens the inbox on its Inbox tab.
		Data.Save();
		PersistentPlayerData.Reload();
		SocialMessageManager.Instance.ReceiveMessage(new SocialMessage("m1", new SocialPlayer("2", "Ann", "Ann", true, null), "Rez", "Help!", "RequestRez", DateTime.UtcNow));
		PopToMainMenu();
		Tap("ShowMessageUponInitialBoot");
		Assert.Equal(InboxMenu.Tabs.Inbox, ((InboxMenu)Top).CurrentTab);

		// Once the messages are refreshed and the ad chance is 1, the boot stays on the main menu
		// and only shows a session-start ad.
		SocialMessageManager.Instance.RefreshMessages(null);
		PopToMainMenu();
		TuningVariables.Instance.ChanceOfAdAtSessionStart = 1f;
		Tap("ShowMessageUponInitialBoot");
		Assert.Equal("NGUIMainMenu", TopName);
		Assert.True(PlatformServices.Instance.Ads.HasShownAdAtSessionStart);

		// Signed in, the boot opens the inbox on the GiveRez tab.
		SignInFacebook();
		Tap("ShowMessageUponInitialBoot");
		Assert.Equal(InboxMenu.Tabs.GiveRez, ((InboxMenu)Top).CurrentTab);
	}

	[Fact]
	public void MainMenu_NoPostUpdateMessageForANewPlayer()
	{
		// The reset player keeps its default last-played version, which produces no post-update
		// message.
		StartMenu();
		Tap("ShowMessageUponInitialBoot");
		Assert.Null(UnityEngine.Object.FindObjectOfType<NGUIPostUpdateMessage>());
	}

	[Fact]
	public void MainMenu_BackWithoutMoreAppsQuitsTheHost()
	{
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		// Runs the host as a separate process with the same data path and scripts Escape, show and
		// quit on its input.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + host + "\" --ngui") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["PERSISTENT_DATA_PATH"] = _DataPath;
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write("key Escape\nshow\nquit\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(30000));
			// The echoed Escape without an echoed show means the host exited on Escape, because no
			// more-apps content was cached.
			Assert.Contains("> key Escape", output);
			Assert.DoesNotContain("> show", output);
		}
	}

	// A game scene with the revive menu pushed over it, as the host's `push NGUIRezMenu`.
	static void StartRezMenu(int inTokens)
	{
		Application.LoadLevel(StartLevelManager.DefaultLevelName);
		// Adds the difference to reach inTokens: with 0 held and 3 wanted it adds 3, and a surplus
		// gives a negative amount.
		Data.PlayerBank.AddCurrency(CurrencyType.Rez, inTokens - Tokens);
		Scenes.Push("NGUIRezMenu");
		EngineHost.RunFor(0.5f);
		// The revive menu must sit directly under the NGUI root transform.
		Assert.Same(NGUIRoot.Instance.RootTransform, Top.transform.parent);
	}

	[Fact]
	public void Revive_ShowsTokensAndCost_TheFirstIsFree_ThenTokensResurrect()
	{
		// The first revive costs 0 and has no close or video option; it keeps all 3 tokens,
		// revives the player and saves HasResurrected.
		StartRezMenu(3);
		Assert.Contains("label _TokenCount \"3\"", Shown);
		Assert.Contains("label _CostLabel \"x\u20050\"", Shown);
		Assert.DoesNotContain(Shown, line => line.StartsWith("sprite Close") || line.StartsWith("sprite RezForVideo"));
		MaxAxeGame.Instance.Player.IsDead = true;

		Tap("TryToRez");
		Assert.Equal(3, Tokens);
		Assert.False(MaxAxeGame.Instance.Player.IsDead);
		Assert.True(Data.HasResurrected);
		Assert.Null(Top);
		PersistentPlayerData.Reload();
		Assert.True(Data.HasResurrected);

		// The second revive costs 2 and can be closed; paying it leaves 1 of the 3 tokens.
		Scenes.Push("NGUIRezMenu");
		EngineHost.RunFor(0.5f);
		Assert.Contains("label _CostLabel \"x\u20052\"", Shown);
		Assert.Contains("sprite Close CloseButton", Shown);
		Tap("TryToRez");
		Assert.Equal(1, Tokens);
	}

	[Fact]
	public void Revive_TooFewTokensOffersThePack_OrSaysSo()
	{
		// The price is loaded into the item data, and Pay succeeds only for this pack id.
		InAppStore.Prices["TokenHandful"] = "$0.99";
		IAPManager.Instance.RefreshProductData(ItemManager.Instance.UpdatePricesOfIAPs);
		InAppStore.Pay = (id, count) => id == "TokenHandful";
		// The free revive is marked as used, so the revive now costs tokens the player lacks.
		Data.PayForResurrection(0);
		StartRezMenu(0);
		Tap("TryToRez");
		Assert.Contains("label _TitleLabel \"Not Enough Tokens!\"", Shown);
		// Buying the pack from the popup ends with 4 tokens and no menu on top.
		Tap("HandleOption1");
		Assert.Equal(4, Tokens);
		Assert.Null(Top);

		// With purchases disabled, the same shortfall shows an apology instead of an offer.
		TuningVariables.Instance.IsIAPAllowed = false;
		StartRezMenu(0);
		Tap("TryToRez");
		Assert.Contains("label _TitleLabel \"Sorry\"", Shown);
		Assert.Contains("label _PromptLabelWithButtons \"You Don't Have Enough Rez Tokens\"", Shown);
	}

	[Fact]
	public void Revive_VideoRez_AfterTheFreeOne()
	{
		Data.PayForResurrection(0);
		StartRezMenu(0);
		Assert.Contains("sprite RezForVideo VideoButton", Shown);
		// During the video wait, a click blocker covers the menu; an unsuccessful ad result
		// removes it and leaves the menu up.
		Tap("RezForVideo", 0.2f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ClickBlocker>());
		Assert.Equal("NGUIRezMenu", TopName);
		PlatformServices.Instance.Ads.HandleVideoAdWatched(false, "Cheat");
		EngineHost.RunFor(1f);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ClickBlocker>());
		Assert.Equal("NGUIRezMenu", TopName);
		// A second video tap, given 1.2 seconds, revives the player without spending tokens.
		Tap("RezForVideo", 1.2f);
		Assert.Null(Top);
		Assert.Equal(0, Tokens);
		Assert.False(MaxAxeGame.Instance.Player.IsDead);
	}

	[Fact]
	public void Revive_TheCountdownAfterTheFirstRezEndsInStayingDead()
	{
		// While the free revive is still available, the menu shows no countdown and stays for 6
		// seconds.
		StartRezMenu(0);
		EngineHost.RunFor(6f);
		Assert.Equal("NGUIRezMenu", TopName);

		Data.PayForResurrection(0);
		// After the free revive, a countdown mask shows at 3.5 seconds, and by 4.5 seconds the
		// wrap-up menu has replaced the revive menu.
		StartRezMenu(0);
		EngineHost.RunFor(3.5f);
		Assert.Equal("NGUIRezMenu", TopName);
		Assert.Contains(Shown, line => line.StartsWith("sprite CountdownMask"));
		EngineHost.RunFor(1f);
		Assert.Equal("WrapUpMenu", TopName);
	}

	static UISprite Background(NGUIPopupMenu inPopup)
	{
		// The background is found by sprite name across the whole scene.
		return UnityEngine.Object.FindObjectsOfType<UISprite>().First(sprite => sprite.spriteName == "PopupBackground");
	}

	[Fact]
	public void Popup_OneOrTwoOptions_AndAChoiceSlidesItOutAndDestroysIt()
	{
		StartMenu();
		// Without a connection, Multiplayer raises a one-button popup whose background rests at x
		// 0.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("DoMultiplayer");
		NGUIPopupMenu popup = Assert.IsType<NGUIPopupMenu>(Scenes.TopMenu());
		Assert.Contains("label _TitleLabel \"No Internet Connection!\"", Shown);
		Assert.Contains("label _PromptLabelWithButtons \"You must be connected to the Internet\"", Shown);
		Assert.Contains("sprite Option0 OkayButton", Shown);
		Assert.DoesNotContain(Shown, line => line.StartsWith("sprite Option1") || line.StartsWith("sprite Option0 Cancel"));
		Assert.Equal(0f, Background(popup).transform.localPosition.x, 1);
		// 0.15 seconds after a choice, the background has slid left, and 0.2 seconds later the
		// popup object is destroyed, so its Unity truthiness is false.
		Tap("HandleOption0", 0.15f);
		Assert.InRange(Background(popup).transform.localPosition.x, -639f, -1f);
		EngineHost.RunFor(0.2f);
		Assert.False(popup);
		Assert.Equal("NGUIMainMenu", TopName);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// With a connection, the Facebook prompt offers Cancel and Okay; choosing Okay fails to
		// connect and shows an error popup.
		Tap("PromptToConnectToFacebook");
		Assert.Contains("sprite Option0 CancelButton", Shown);
		Assert.Contains("sprite Option1 OkayButton", Shown);
		Tap("HandleOption1");
		Assert.Contains("label _TitleLabel \"Facebook Connect\"", Shown);
		Assert.Contains(Shown, line => line.StartsWith("label _PromptLabelWithButtons \"Could not connect to Facebook."));
	}

	[Fact]
	public void Popup_EscapePicksTheDefaultOption_TheTimeUntilTomorrow_AndPausing()
	{
		int chosen = -1, choices = 0;
		// Built directly rather than from a menu; the prompt's {0} is filled with the time until
		// the next UTC midnight.
		PopupParams popupParams = new PopupParams { Header = "Come back", HeaderColor = "FF0000", Prompt = "Next in {0}\nbye", Option1 = "Okay", ShouldPause = true, ShouldFormatPromptWithTimeUntilTomorrow = true };
		NGUIPopupMenu popup = SharedUI.Instance.ShowNGUIPopupDialog(popupParams, (option, menu) => { chosen = option; choices++; }, null, null);
		EngineHost.RunFor(0.5f);
		Assert.True(GameClock.Instance.IsPaused);
		// The header colour is prefixed in NGUI's bracketed colour form.
		Assert.Contains("label _TitleLabel \"[FF0000]Come back\"", Shown);
		string prompt = Shown.First(line => line.StartsWith("label _PromptLabelWithButtons")).Split('"')[1];
		TimeSpan left = DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow;
		// The prompt starts with "Next in ", 8 characters, so the span runs from index 8 to the
		// newline and must be within 2 seconds of the expected time left.
		Assert.InRange((left - TimeSpan.Parse(prompt.Substring(8, prompt.IndexOf('\n') - 8))).TotalSeconds, -2, 2);
		// The asserted background height is 2 * 20 + 64 + 80 = 184.
		Assert.Equal(2 * 20 + 64 + 80, Background(popup).height);

		// Escape picks option 1, the default; a second Escape and a direct HandleOption1 call do
		// not call the callback again.
		Key(KeyCode.Escape);
		Assert.Equal(1, chosen);
		Key(KeyCode.Escape);
		popup.HandleOption1();
		Assert.Equal(1, choices);
		EngineHost.RunFor(0.3f);
		Assert.False(popup);
	}

	[Fact]
	public void PostUpdateMessage_PaysTheComebackBonusOnce_RecordsTheVersionAndSaves()
	{
		// The two level increments set up the 20 Blingonite comeback bonus that the message
		// offers, and the message pauses the game clock.
		StartMenu(data => { data.LastVersionPlayed = "1.5.2"; data.IncrementLevel(); data.IncrementLevel(); });
		Tap("ShowMessageUponInitialBoot");
		Assert.Contains("label _ComebackBonusDescriptionLabel \"Comeback bonus: 20 Blingonite!\"", Shown);
		Assert.True(GameClock.Instance.IsPaused);
		// Two Close taps are made before the main menu is back on top and the clock runs again.
		Tap("Close", 0.1f);
		Tap("Close");
		Assert.IsType<NGUIMainMenu>(Scenes.TopMenu());
		Assert.False(GameClock.Instance.IsPaused);
		PersistentPlayerData.Reload();
		// After a reload, the bonus and the newly recorded version are both in storage.
		Assert.Equal(20, Data.PlayerBank.GetCurrentValue(CurrencyType.Hard));
		Assert.Equal("1.6.0", Data.LastVersionPlayed);

		// A second boot shows no message and pays nothing more.
		Tap("ShowMessageUponInitialBoot");
		Assert.Null(UnityEngine.Object.FindObjectOfType<NGUIPostUpdateMessage>());
		Assert.Equal(20, Data.PlayerBank.GetCurrentValue(CurrencyType.Hard));
	}

	static T Field<T>(object inOwner, string inName)
	{
		// Reads a private instance field by name; an unknown name makes GetField return null and
		// the call throw.
		return (T)inOwner.GetType().GetField(inName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inOwner);
	}

	[Fact]
	public void PlayerLevelDisplay_LabelsBones_BrighteningAndTweens()
	{
		// Two XP put the player at level 1 with the first two of three bones bright.
		Data.AddXP(2);
		NGUIPlayerLevelDisplay display = new GameObject("LevelDisplay").AddComponent<NGUIPlayerLevelDisplay>();
		EngineHost.Frame();
		Assert.Contains("label _LevelLabelAndNumber \"Level[FFD43A] 1\"", Shown);
		Assert.Contains("label _LevelName \"[FFD43A]\"Greenhorn\"\"", Shown);
		NGUIPlayerLevelBone[] bones = Enumerable.Range(0, 3).Select(i => display.GetBoneTransform(i).GetComponent<NGUIPlayerLevelBone>()).ToArray();
		Assert.Equal(new[] { true, true, false }, bones.Select(bone => bone.IsBright));
		Assert.Equal(new Vector3(9.5f, -2f, 0f), bones[2].transform.localPosition);
		// Brightening bone 2 moves it from (9.5, -2) to (7.5, 0).
		display.BrightenBone(2);
		Assert.True(bones[2].IsBright);
		Assert.Equal(new Vector3(7.5f, 0f, 0f), bones[2].transform.localPosition);

		display.GrowLevelUp(0.5f);
		TweenScale grow = Field<TweenScale>(display, "_LevelUpScaleTween");
		Assert.True(grow.enabled && grow.gameObject.activeInHierarchy);
		display.ShowNewLevelName(1f, "Woodcutter");
		Assert.Equal("Woodcutter", Field<UILabel>(display, "_NewLevelNameLabel").text);
		Assert.True(Field<TweenScale>(display, "_NewLevelTweenScale").enabled);
		// While the tweens run, no level labels and no cloned objects appear in the description;
		// after 1.1 seconds the grow tween has disabled itself.
		Assert.DoesNotContain(Shown, line => line.StartsWith("label _Level") || line.Contains("(Clone)"));
		EngineHost.RunFor(1.1f);
		Assert.False(grow.enabled);

		// Updating to the current level redraws the level name and adds three cloned objects.
		display.UpdateToCurrentLevel();
		EngineHost.Frame();
		Assert.Contains(Shown, line => line.StartsWith("label _LevelName"));
		Assert.Equal(3, Shown.Count(line => line.Contains("(Clone)")));
	}

	[Fact]
	public void NGUIRoot_OneRootIsKept_AndTheViewportFollowsTheUsedWidth()
	{
		NGUIRoot root = NGUIRoot.Instance;
		// A duplicated root is removed within one frame, and the original stays as the single
		// Instance.
		UnityEngine.Object.Instantiate(SharedUI.Instance.NGUIRoot.gameObject);
		EngineHost.Frame();
		Assert.Same(root, Assert.Single(UnityEngine.Object.FindObjectsOfType<NGUIRoot>()));
		Assert.Same(root, NGUIRoot.Instance);
		Assert.Equal(1f, root.Camera.rect.width);

		// With the screen 1280 wide, the viewport uses half the width and is centred: x = (1 -
		// 0.5) / 2 = 0.25.
		UnityEngine.Screen.width = 1280;
		EngineHost.Frame();
		Assert.Equal(0.5f, root.Camera.rect.width, 3);
		Assert.Equal(0.25f, root.Camera.rect.x, 3);
	}

	[Fact]
	public void Rules_NoBootMessageBeforeTheTutorial_AndTheClock()
	{
		// Before the tutorial starts, the boot shows no message at all.
		StartMenu(data => data.TutorialStage = Stages.NeverStarted);
		Tap("ShowMessageUponInitialBoot");
		Assert.IsType<NGUIMainMenu>(Scenes.TopMenu());

		long hoursAhead = (long)(DateTime.UtcNow.AddHours(2) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		// Every request returns a server time 2 hours ahead, which counts as authentic time but
		// fails the daily-bonus clock check.
		WWW.Service = url => hoursAhead.ToString();
		AuthenticTimeKeeper.Instance.UpdateTimeFromServerIfNecessary();
		EngineHost.RunFor(0.1f);
		Assert.True(AuthenticTimeKeeper.Instance.HasAuthenticTime);
		Assert.False(Utils.IsClockCloseEnoughForDailyLoginBonus());
	}
}
