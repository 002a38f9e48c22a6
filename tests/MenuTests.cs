/*
 * Drives the main menu scene through the test engine host and checks what it draws and how the
 * menu stack changes. Each test starts the scene through StartMainMenu, which can seed player data
 * first, then simulates clicks, keys and elapsed time and inspects draw records, the top menu and
 * the MenuManager stack. Top is the shown menu and is not part of the stack; the stack holds only
 * the menus it covers, so opening the guide from the main menu leaves a stack of just MainMenu.
 */
using System;
using System.Linq;
using System.Reflection;
using Store;
using UnityEngine;
using Xunit;
using Stages = PersistentPlayerData.TutorialStages;
using static TestGame;

public class MenuTests
{
	// A fresh main menu scene, as the host builds it, after its start; inSetup runs on the new
	// player data first.
	static void StartMainMenu(Action<PersistentPlayerData> inSetup = null)
	{
		StartScene("MainMenu", inSetup);
	}

	static string[] StackNames()
	{
		// Names come from the covered menu states, bottom to top, which lets assertions compare
		// sequences such as MainMenu then GuideMenu.
		return MenuManager.Instance.Stack.Select(state => state.Name).ToArray();
	}

	[Fact]
	public void MainMenu_ShowsPlay_AndFromTutorialStage3TheOtherButtons()
	{
		// At the Intro stage only Play is drawn, so the absent ShopButton shows the other buttons
		// are gated by tutorial stage.
		StartMainMenu(data => { data.TutorialStage = Stages.Intro; data.UnlockItem("MAXAXE"); });
		Assert.NotNull(Find("PlayButton"));
		Assert.Null(Find("ShopButton"));

		// The stage is changed on live data without restarting the scene, and one frame is enough
		// for the full button set to appear.
		Data.TutorialStage = Stages.TutorialStage3;
		EngineHost.Frame();
		foreach (string name in new[] { "PlayButton", "ShopButton", "GuideButton", "MissionsButton", "SettingsButton", "Connect", "NewLabelTexture" })
			Assert.True(Find(name) != null, name + " is not drawn");
	}

	[Fact]
	public void MainMenu_PlayLoadsAGameLevel()
	{
		StartMainMenu();
		ClickOn("PlayButton");
		Assert.Equal(StartLevelManager.DefaultLevelName, Application.loadedLevelName);
		Assert.NotNull(MaxAxeGame.Instance);
		Assert.Null(UnityEngine.Object.FindObjectOfType<MainMenu>());
	}

	[Fact]
	public void MainMenu_GuideSettingsShopAndMissionsPushTheirMenus()
	{
		// Each tuple holds the button to click, the expected menu name and the expected component
		// type; the settings menu is named SettingsMenu but built from PlainMenu, so the name and
		// the type differ.
		foreach (var button in new[] { Tuple.Create("GuideButton", "GuideMenu", "GuideMenu"), Tuple.Create("SettingsButton", "SettingsMenu", "PlainMenu"),
			Tuple.Create("ShopButton", "ShopMenu", "ShopMenu"), Tuple.Create("MissionsButton", "MissionUpdateMenu", "MissionUpdateMenu") })
		{
			// The scene is restarted for every button, so each push starts from a bare main menu
			// with an empty stack.
			StartMainMenu();
			ClickOn(button.Item1);
			Assert.Equal(button.Item2, Top.MenuName);
			Assert.Equal(button.Item3, Top.GetType().Name);
			Assert.Equal(new[] { "MainMenu" }, StackNames());
			Assert.Equal("MainMenu", MenuManager.Instance.PreviousMenuState.Name);
			// While covered, the main menu component no longer exists; popping back rebuilds it
			// from its stored state.
			Assert.Null(UnityEngine.Object.FindObjectOfType<MainMenu>());
			// Only the missions menu keeps a main camera; every other pushed menu leaves
			// Camera.main null.
			Assert.Equal(button.Item1 != "MissionsButton", Camera.main == null);
		}
	}

	[Fact]
	public void MainMenu_TicklingPlaysTheMannequinsFlourish()
	{
		StartMainMenu();
		PlayerMannequin mannequin = UnityEngine.Object.FindObjectOfType<PlayerMannequin>();
		ClickOn("TickleArea", 0.5f);
		Assert.Equal("Tickle", mannequin.CurrentFlourish);
		// The flourish clears within two seconds of simulated time, and the main menu stays on top
		// throughout.
		EngineHost.RunFor(2f);
		Assert.Null(mannequin.CurrentFlourish);
		Assert.IsType<MainMenu>(Top);
	}

	[Fact]
	public void MainMenu_ComboOfferShowsWhenDue_AndItsBuyGoesToTheStore()
	{
		string asked = null;
		StartMainMenu(data =>
		{
			// The setup makes the combo offer due and stubs the store so that Pay records the
			// requested product id and reports failure.
			data.HandleVisitedShoppe();
			InAppStore.Prices["IntroOffer"] = "$0.99";
			InAppStore.Pay = (id, count) => { asked = id; return false; };
		});
		// While the offer is due it replaces the main buttons, so Play is not drawn.
		Assert.NotNull(Find("Special Offer!"));
		Assert.Null(Find("PlayButton"));

		ClickOn("Buy");
		Assert.Equal("IntroOffer", asked);
		Assert.True(Data.HasPurchasedIntroComboPack);
	}

	[Fact]
	public void MainMenu_KeyS_SwitchesTheTextToFrench()
	{
		StartMainMenu();
		// Before the switch, no Button draw carries the localized Play text.
		Assert.Null(EngineHost.Draws.FirstOrDefault(d => d.Kind == "Button" && d.Text == LM.Localize("Play")));
		EngineHost.KeyDown(KeyCode.S);
		EngineHost.Frame();
		Assert.Equal(SystemLanguage.French, LocalizationManager.Instance.CurrentLanguage);

		// The menu picks its styles when it starts: back from the guide, Play is a localized label.
		ClickOn("GuideButton");
		ClickOn("Back");
		Assert.NotNull(EngineHost.Draws.FirstOrDefault(d => d.Kind == "Button" && d.Text == LM.Localize("Play")));
	}

	[Fact]
	public void MainMenu_APlayerSentToTheShopGoesStraightThere()
	{
		// The flag is set before the scene starts, so the menu pushes the shop at once and clears
		// the flag.
		StartMainMenu(data => data.WantsToGoToShop = true);
		Assert.Equal("ShopMenu", Top.MenuName);
		Assert.Equal(new[] { "MainMenu" }, StackNames());
		Assert.False(Data.WantsToGoToShop);
	}

	[Fact]
	public void Guide_DrawsItsTexts()
	{
		StartMainMenu();
		ClickOn("GuideButton");
		string[] labels = EngineHost.Draws.Where(d => d.Kind == "Label").Select(d => d.Text).ToArray();
		// The heading is drawn twice, once wrapped in a colour tag and once plain, while the
		// feature list label carries no colour tag.
		Assert.Contains("<color=#e0b91b>Coming Soon</color>", labels);
		Assert.Contains("Coming Soon", labels);
		Assert.Contains(labels, text => text.StartsWith("<color=#9fcae0>" + LM.Localize("We Are Independent")));
		Assert.Contains(labels, text => text.Contains("- Ride a wooly mammoth") && !text.Contains("<color"));
	}

	[Fact]
	public void Guide_EmailOpensTheMailAddress()
	{
		StartMainMenu();
		ClickOn("GuideButton");
		ClickOn("Email Us");
		// Exactly one URL is opened: a mailto link whose subject is percent-encoded.
		Assert.Equal(new[] { "mailto:info@game-studio.example?subject=Max%20Axe" }, EngineHost.OpenedURLs);
	}

	[Fact]
	public void Guide_FacebookOpensTheFanPageThroughTheFacebookManager()
	{
		StartMainMenu();
		ClickOn("GuideButton");
		ClickOn("Facebook");
		Assert.Contains(EngineHost.OpenedURLs, url => url.EndsWith(NORVEVOFacebookManager.FanPageFacebookID));
	}

	// Plays a leaderboard service, noting which board it is asked to show.
	class ShownBoards : ILeaderboardProvider
	{
		/// <summary>
		/// Holds the last id passed to ShowGlobalLeaderboard and stays null until that call.
		/// </summary>
		public string Shown;
		public string DefaultLeaderboardId { get; set; }
		public string PlayerID { get { return "me"; } }
		public string PlayerName { get { return "Me"; } }
		public void UpdateLeaderboard(string inLeaderboardId, Action inOnUpdated) { }
		public Leaderboard GetLeaderboard(string inLeaderboardId) { return null; }
		public bool ShowGlobalLeaderboard(string inLeaderboardId) { Shown = inLeaderboardId; return true; }
	}

	[Fact]
	public void Guide_LeaderboardIsAskedFor()
	{
		StartMainMenu();
		ShownBoards boards = new ShownBoards();
		// The private provider list is reached by reflection, and the stub is inserted ahead of
		// any existing providers so that it handles the request.
		FieldInfo providers = typeof(LeaderboardManager).GetField("_Providers", BindingFlags.NonPublic | BindingFlags.Instance);
		((System.Collections.Generic.List<ILeaderboardProvider>)providers.GetValue(LeaderboardManager.Instance)).Insert(0, boards);
		ClickOn("GuideButton");
		ClickOn("Leaderboards");
		Assert.Equal(MaxAxeGame.ScoreLeaderboardName, boards.Shown);
	}

	[Fact]
	public void Guide_BackAndEscapePopToTheMainMenu()
	{
		StartMainMenu();
		ClickOn("GuideButton");
		// Back pops the guide, which empties the stack, restores the main camera and redraws Play.
		ClickOn("Back");
		Assert.IsType<MainMenu>(Top);
		Assert.Empty(StackNames());
		Assert.NotNull(Camera.main);
		Assert.NotNull(Find("PlayButton"));

		ClickOn("GuideButton");
		// Escape also pops the guide once the transition has had a second to finish.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFor(1f);
		Assert.IsType<MainMenu>(Top);
		Assert.NotNull(Camera.main);
	}

	[Fact]
	public void Transition_GuideSlidesInFromTheRight_AndIgnoresEscapeUntilAtRest()
	{
		StartMainMenu();
		DrawRecord guideButton = Find("GuideButton");
		// Clicking directly and advancing a single frame leaves the slide in progress, so Back
		// still sits more than 320 units to the right of its resting x of 330.
		EngineHost.Click(guideButton.Rect.center.x, guideButton.Rect.center.y);
		EngineHost.Frame();
		Assert.True(Find("Back").Rect.x > 330f + 320f);

		// Escape pressed mid-slide is ignored and the guide stays on top.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Frame();
		Assert.IsType<GuideMenu>(Top);

		EngineHost.RunFor(1f);
		Assert.Equal(330f, Find("Back").Rect.x, 1);
	}

	[Fact]
	public void Stack_PopRebuildsTheCoveredMenus_ThenLeavesNone()
	{
		StartMainMenu();
		MenuManager manager = MenuManager.Instance;
		manager.PushMenu("GuideMenu", MenuTransitionType.ScrollInFromRight);
		manager.PushMenu("SettingsMenu", MenuTransitionType.None);
		Assert.Equal(new[] { "MainMenu", "GuideMenu" }, StackNames());

		// PopMenu returns the newly shown menu, rebuilt from its stored state. It records the
		// popped Settings state, and PreviousMenuState then names the main menu that still lies
		// beneath.
		BaseMenu guide = manager.PopMenu(MenuTransitionType.ScrollOffToRight);
		Assert.IsType<GuideMenu>(guide);
		Assert.Same(guide, Top);
		Assert.Equal("SettingsMenu", manager.PreviouslyPoppedMenuState.Name);
		Assert.Equal("MainMenu", manager.PreviousMenuState.Name);
		EngineHost.RunFor(1f);
		Assert.NotNull(Find("Email Us"));

		// Popping the last menu empties the stack and clears PreviousMenuState; popping again
		// returns null and leaves no top menu.
		Assert.IsType<MainMenu>(manager.PopMenu(MenuTransitionType.None));
		Assert.Null(manager.PreviousMenuState);
		Assert.Null(manager.PopMenu(MenuTransitionType.None));
		Assert.Null(Top);
		EngineHost.Frame();
		// After one frame, no BaseMenu component is left on any game object.
		Assert.Empty(EngineHost.AllGameObjects.SelectMany(go => go.GetComponents<BaseMenu>()));
	}

	[Fact]
	public void Stack_ExclusiveSetTopClearAndUnknownNames()
	{
		StartMainMenu();
		MenuManager manager = MenuManager.Instance;
		manager.PushMenu("GuideMenu", MenuTransitionType.None);
		// The first exclusive push covers Guide as normal; the second finds Settings already on
		// top and changes nothing.
		manager.PushMenuExclusive("SettingsMenu", MenuTransitionType.None);
		manager.PushMenuExclusive("SettingsMenu", MenuTransitionType.None);
		Assert.Equal(new[] { "MainMenu", "GuideMenu" }, StackNames());
		manager.PushMenu("GuideMenu", MenuTransitionType.None);
		// Trace: after pushing Guide, the stack is MainMenu, GuideMenu, SettingsMenu; the
		// exclusive push drops the stacked Settings and covers Guide, giving MainMenu, GuideMenu,
		// GuideMenu.
		manager.PushMenuExclusive("SettingsMenu", MenuTransitionType.None);
		Assert.Equal(new[] { "MainMenu", "GuideMenu", "GuideMenu" }, StackNames());

		// An unknown name returns null and leaves both the top menu and the stack unchanged.
		Assert.Null(manager.PushMenu("NoSuchMenu", MenuTransitionType.None));
		Assert.Equal("SettingsMenu", Top.MenuName);
		Assert.Equal(3, StackNames().Length);

		// SetTopMenu replaces only the top menu; the three stacked states stay.
		manager.SetTopMenu("EmptyMenu", MenuTransitionType.None, 0f);
		Assert.Equal("EmptyMenu", Top.MenuName);
		Assert.Equal(3, StackNames().Length);

		manager.ClearTopAndStack();
		Assert.Null(Top);
		Assert.Empty(StackNames());
	}
}
