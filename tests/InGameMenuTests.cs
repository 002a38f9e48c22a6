/*
 * Drives the in-game menus (pause, mission skip, revive, mission update, wrap-up and hints) the
 * way a player would: pushing menus, running host frames and clicking drawn text, then checking
 * both what is drawn and the player data behind it. Each test starts a fresh game scene through
 * StartGame, whose callback can set up the new player data first. Waiting is measured in game
 * seconds by running the host frame by frame. WaitFor and WaitToSee poll with a time limit, so a
 * menu that never shows fails the test instead of hanging it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class InGameMenuTests
{
	static Player Player { get { return MaxAxeGame.Instance.Player; } }
	static Mission Mission(string inID) { return MissionManager.Instance.GetMissionByID(inID); }

	// A fresh game scene as the host builds it; inSetup runs on the new player data first.
	static void StartGame(Action<PersistentPlayerData> inSetup = null)
	{
		StartScene(StartLevelManager.DefaultLevelName, inSetup, EngineHost.FrameStep);
	}

	// The host's `push`.
	static void Push(string inMenu, float inWait = 1f)
	{
		// After the push, one second by default is run so menu transitions finish before the test
		// looks.
		Scenes.Push(inMenu);
		EngineHost.RunFor(inWait);
	}

	static DrawRecord FindText(string inPart)
	{
		// This returns the first draw whose text contains the part, or null when there is none, so
		// callers can assert presence or absence.
		return EngineHost.Draws.FirstOrDefault(d => d.Text != null && d.Text.Contains(inPart));
	}

	static void WaitFor(Func<bool> inCondition, string inWhat, float inMax = 15f)
	{
		// The condition is checked before each frame, so nothing runs if it already holds. t
		// advances by FrameStep, so inMax is in game seconds: with the default 15, the assert
		// fails once t reaches 15 without the condition.
		for (float t = 0f; !inCondition(); t += EngineHost.FrameStep)
		{
			Assert.True(t < inMax, "never came: " + inWhat);
			EngineHost.Frame();
		}
	}

	static void WaitToSee(string inName)
	{
		// Either a named object or drawn text will do. The extra half second lets the item settle
		// before it is clicked or measured.
		WaitFor(() => Find(inName) != null || FindText(inName) != null, inName);
		EngineHost.RunFor(0.5f);
	}

	static void SetRun(float inScore, int inCoins, params string[] inStickers)
	{
		// The fixed figures for a run are used by the wrap-up checks: distance 321.7 shows as
		// "321m", with 12 kills and 30 axes.
		Player.Score = inScore;
		Player.CoinCount = inCoins;
		Player.Distance = 321.7f;
		Player.KillCount = 12;
		Player.AxeThrowCount = 30;
		Player.Stickers.AddRange(inStickers);
	}

	[Fact]
	public void Pause_ListsMissionsToSkip_UnpauseOrEscapeResumes_MainMenuAsksFirst()
	{
		// Easy2 in slot 1 beside the new player's first mission gives two missions, hence two Skip
		// buttons.
		StartGame(data => data.ActivateMission(1, Mission("Easy2")));
		GameClock.Instance.IsPaused = true;
		Push("PauseMenu");
		Assert.NotNull(Find("Crate Cracker"));
		Assert.NotNull(Find("Play 3 games"));
		Assert.Equal(2, EngineHost.Draws.Count(d => d.Kind == "Button" && d.Text == "Skip"));
		// Unpause pops the menu and clears the pause flag.
		ClickOn("Unpause");
		Assert.Null(Top);
		Assert.False(GameClock.Instance.IsPaused);

		GameClock.Instance.IsPaused = true;
		Push("PauseMenu");
		// Escape does the same as Unpause.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFor(1f);
		Assert.Null(Top);
		Assert.False(GameClock.Instance.IsPaused);

		Push("PauseMenu");
		// Main Menu asks first, and the question replaces the pause buttons; No goes back to the
		// pause menu.
		ClickOn("Main Menu");
		Assert.NotNull(Find("Are you sure you want to return to the Menu"));
		Assert.Null(Find("Unpause"));
		ClickOn("No");
		Assert.IsType<PauseMenu>(Top);
		Assert.NotNull(Find("Unpause"));
		ClickOn("Main Menu");
		ClickOn("Yes");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Leaving mid-game still counts the game for Easy2, so its count goes from 0 to 1.
		Assert.Equal(1, Data.MissionDataTracker.GetActiveMissionData("Easy2").Values[0]);
	}

	[Fact]
	public void SkipMission_PaysWhenAffordable_ElseOffersGold_CancelCloses()
	{
		// 600 coins cover the 500 skip of Easy1, leaving 100, which falls short of Medium1's
		// 1,000.
		StartGame(data => { data.AddCoins(600); data.ActivateMission(1, Mission("Medium1")); });
		Push("PauseMenu");
		// The first Skip opens the confirmation, and the Skip inside it pays.
		ClickOn("Skip");
		Assert.NotNull(Find("Skip Mission"));
		Assert.Null(Find("Unpause"));
		Assert.NotNull(Find(" 500"));
		ClickOn("Skip");
		Assert.True(Data.IsMissionComplete("Easy1"));
		Assert.Equal(100, Data.CoinCount);
		Assert.Null(Find("Skip Mission"));

		// The next Skip is priced at 1,000, more than the 100 left. Confirming brings up Not
		// Enough Gold, and Yes opens the gold menu with the coins unchanged.
		ClickOn("Skip");
		Assert.NotNull(Find(" 1,000"));
		ClickOn("Skip");
		Assert.NotNull(Find("Not Enough Gold!"));
		Assert.False(Data.IsMissionComplete("Medium1"));
		ClickOn("Yes");
		Assert.Equal("GoldMenu", Top.MenuName);
		Assert.Equal(100, Data.CoinCount);

		// Popping the gold menu returns to the pause menu. The X in the skip dialog then closes it
		// without skipping.
		MenuManager.Instance.PopMenu(MenuTransitionType.None);
		EngineHost.RunFor(1f);
		ClickOn("Skip");
		ClickOn("X");
		Assert.Null(Find("Skip Mission"));
		Assert.NotNull(Find("Unpause"));
		Assert.False(Data.IsMissionComplete("Medium1"));
	}

	[Fact]
	public void Revive_ANewPlayerWithNoTokensRisesFree_ThenTooFewFreezeTheCountdown_WhichThenRunsOut()
	{
		StartGame();
		// On the first death, with no tokens, no "5" is drawn and the heart revives the player
		// without tokens, closing the menu.
		Player.IsDead = true;
		Push("RezMenu");
		Assert.NotNull(Find("Rise from your"));
		Assert.Null(Find("5"));
		ClickOn("HeartButton");
		Assert.False(Player.IsDead);
		Assert.Equal(0, Data.ResurrectionTokenCount);
		Assert.Null(Top);

		Player.IsDead = true;
		Push("RezMenu");
		Assert.NotNull(Find("5"));
		Assert.NotNull(Find("2"));
		// On the second death, clicking the heart with 3 s allowed opens a token offer, and the
		// "5" is still drawn while it is up. After No Thanks the "5" is gone, and four more
		// seconds end at the wrap-up menu with the player still dead.
		ClickOn("HeartButton", 3f);
		Assert.NotNull(Find("Not Enough Tokens!"));
		Assert.NotNull(Find("Handful of Tokens"));
		Assert.NotNull(Find("5"));
		ClickOn("No Thanks", 2f);
		Assert.IsType<RezMenu>(Top);
		Assert.Null(Find("5"));
		EngineHost.RunFor(4f);
		Assert.IsType<WrapUpMenu>(Top);
		Assert.True(Player.IsDead);
	}

	[Fact]
	public void Revive_BackFromTheItemShopWithEnoughCoinsBuysIt()
	{
		StartGame(data => data.AddCoins(1000));
		Player.IsDead = true;
		Push("RezMenu");
		((FancyItemShopMenu)MenuManager.Instance.PushMenu("FancyItemShopMenu", MenuTransitionType.None)).ItemSlotType = ItemSlotType.Axe;
		EngineHost.RunFor(1f);
		MenuManager.Instance.PopMenu(MenuTransitionType.None);
		EngineHost.RunFor(1f);
		Assert.False(Player.IsDead);
		Assert.True(Data.HasResurrected);
		Assert.Null(Top);
	}

	[Fact]
	public void MissionUpdate_DailyRewardFirst_XPBoneByBone_LevelUpBonusesWaitForClicks_SlotsRefill()
	{
		// The setup gives 1 XP, one daily completion worth 100 at streak 1, Medium1 in slot 1, and
		// skips of both Easy1 and Medium1, so two completions are waiting to be shown.
		StartGame(data =>
		{
			data.AddXP(1);
			data.CompleteDailyMission();
			data.ActivateMission(1, Mission("Medium1"));
			MissionEventHandler.Instance.SkipMission(Mission("Easy1"));
			MissionEventHandler.Instance.SkipMission(Mission("Medium1"));
		});
		// Setting the session flag makes the menu lead with the daily reward.
		DailyMissionHandler.Instance.CompletedDailyMissionThisSession = true;
		Push("MissionUpdateMenu");
		WaitToSee("100 coins!");
		EngineHost.RunFor(1f);
		// Nothing is paid until the reward is clicked away: coins stay 0 and XP stays 1 until the
		// click.
		Assert.Equal(0, Data.CoinCount);
		Assert.Equal(1, Data.XPThisLevel);
		EngineHost.Click(320f, 480f);
		WaitFor(() => Data.CoinCount == 100, "the daily reward");

		// The first bone brings level 0 to 2 XP without a level-up; the next completes the level,
		// giving index 1 and a 500-coin bonus.
		WaitFor(() => Data.XPThisLevel == 2, "the first bone");
		Assert.Equal(0, Data.PlayerLevelIndex);
		WaitToSee("500 coins!");
		Assert.Equal(1, Data.PlayerLevelIndex);
		Assert.NotNull(Find("Woodcutter"));
		EngineHost.RunFor(1f);
		// The 500 is paid only on the click (100 before, 600 after), which then shows the first
		// unlocked item.
		Assert.Equal(100, Data.CoinCount);
		EngineHost.Click(320f, 480f);
		WaitToSee("Legend Axe");
		Assert.Equal(600, Data.CoinCount);
		Assert.Equal(ItemStatus.NewlyUnlocked, Data.GetItemStatus("MAXAXE"));
		EngineHost.RunFor(1f);
		// While the Legend Axe is shown, the Barbarian Destroyer is not yet NewlyUnlocked; each
		// unlock waits for its own click.
		Assert.NotEqual(ItemStatus.NewlyUnlocked, Data.GetItemStatus("BarbarianDestroyer"));
		EngineHost.Click(320f, 480f);
		WaitToSee("Barbarian Destroyer");
		EngineHost.RunFor(0.5f);
		EngineHost.Click(320f, 480f);

		// The remaining XP lands on the new level as 1.
		WaitFor(() => Data.XPThisLevel == 1, "the last bone, on the new level");
		Assert.Equal(1, Data.PlayerLevelIndex);
		WaitFor(() => Find("Continue") != null, "the idle menu");
		// Easy1 and Medium1 are replaced by Medium2 and Hard1, and the completed count becomes 2.
		Assert.Equal(new[] { "Medium2", "Hard1" }, Data.ActiveMissions.Select(m => m.ID));
		Assert.Equal(2, Data.CompletedMissionCount);
		ClickOn("Continue");
		Assert.IsType<WrapUpMenu>(Top);
	}

	[Fact]
	public void MissionUpdate_WithAllThreeHardMissionsActiveTheCompletedOneComesRoundAgain()
	{
		StartGame(data =>
		{
			// After one level-up, Hard1 to Hard3 fill all three slots. When the skipped Hard2 is
			// replaced, Hard2 itself comes back into its slot; the ?. guards against an empty
			// slot.
			data.IncrementLevel();
			for (int i = 0; i < 3; i++) data.ActivateMission(i, Mission("Hard" + (i + 1)));
			MissionEventHandler.Instance.SkipMission(Mission("Hard2"));
		});
		Push("MissionUpdateMenu");
		WaitFor(() => Find("Continue") != null, "the idle menu");
		Assert.Equal(new[] { "Hard1", "Hard2", "Hard3" }, Data.ActiveMissions.Select(m => m?.ID));
	}

	[Fact]
	public void MissionUpdate_CompletingTheTopLevelEntersTheLastOne_WhereXPIsCredited()
	{
		StartGame(data =>
		{
			// Four level-ups reach the top level. 19 XP plus the skipped Easy1 completes it, and
			// the 5,000 bonus is shown; after the click, 1 XP is credited on the last level.
			for (int i = 0; i < 4; i++) data.IncrementLevel();
			data.AddXP(19);
			MissionEventHandler.Instance.SkipMission(Mission("Easy1"));
		});
		Push("MissionUpdateMenu");
		WaitToSee("5000 coins!");
		EngineHost.Click(320f, 480f);
		WaitFor(() => Find("Continue") != null, "the idle menu");
		Assert.Equal(1, Data.XPThisLevel);
	}

	[Fact]
	public void WrapUp_ScoreAndTotal_CoinTally_Hint_ThenTheRunsFigures_ThenPlayAgain()
	{
		StartGame(data => data.AddCoins(1000));
		// The score 12,345.6 shows and stores as 12,345. The run's 250 coins are added at once
		// (1,000 to 1,250), while the display only tallies up to 1,250 later.
		SetRun(12345.6f, 250, "FirstBlood", "LongHaul");
		Scenes.Push("WrapUpMenu");
		EngineHost.Frame();
		Assert.NotNull(Find("12,345"));
		Assert.NotNull(Find("1,000"));
		Assert.NotNull(Find("Coins:"));
		Assert.NotNull(Find("250"));
		Assert.Equal(1250, Data.CoinCount);
		Assert.Equal(12345, Data.HighScore);
		WaitToSee("1,250");
		// The rate hint comes first for a player who hasn't rated. Rate pays 250 (1,250 to 1,500)
		// and opens the store page once.
		WaitToSee("Rate Us");
		Assert.NotNull(Find("Rate the game and get 250 coins!"));
		Assert.Null(Find("Play Again"));
		ClickOn("Rate");
		Assert.True(Data.HasGoneToRateGame);
		Assert.Equal(1500, Data.CoinCount);
		Assert.Equal(new[] { "market://details?id=com.example.MaxAxe" }, EngineHost.OpenedURLs);

		// The run's figures then follow in turn: 321m beside the 1,500 total, 12 kills, 30 axes,
		// then the stickers.
		WaitToSee("321m");
		Assert.NotNull(Find("Distance:"));
		Assert.NotNull(Find("1,500"));
		WaitToSee("Kills:");
		Assert.NotNull(Find("12"));
		WaitToSee("Axes Thrown:");
		Assert.NotNull(Find("30"));
		WaitToSee("LongHaul");
		Assert.NotNull(Find("FirstBlood"));
		Assert.NotNull(Find("OffscreenItem1"));
		WaitToSee("Play Again");
		ClickOn("Play Again");
		Assert.Equal(StartLevelManager.DefaultLevelName, Application.loadedLevelName);
	}

	[Fact]
	public void WrapUp_LeaderboardRanksTheRound_MissionsLetsASkipThenBack_MainMenuAsksFirst()
	{
		StartGame(data => data.AddCoins(600));
		FB.IsLoggedIn = true;
		// The lambda answers two requests, the profile of user 1 and a score list with the other
		// user at 900 and user 1 at 400; any other request gives null.
		FB.Service = request => request == "GET /me" ? "{\"id\":\"1\",\"first_name\":\"Me\"}"
			: request.StartsWith("GET /YOUR_FACEBOOK_APP_ID/scores") ? "{\"data\":[{\"score\":900,\"user\":{\"name\":\"Ann\",\"id\":\"2\"}},{\"score\":400,\"user\":{\"name\":\"Me\",\"id\":\"1\"}}]}" : null;
		SetRun(1000f, 50);
		Push("WrapUpMenu");
		Assert.NotNull(Find("- Leaderboards -"));
		// This round's 1,000 beats the other entry's 900, so the player's row has the smaller y
		// and rank 1.
		Assert.True(Find("Me").Rect.y < Find("Ann").Rect.y);
		Assert.NotNull(Find("1,000"));
		Assert.Equal(1, Data.LeaderboardRank);

		WaitToSee("No Thanks");
		ClickOn("No Thanks");
		WaitToSee("Missions");
		ClickOn("Missions");
		Assert.IsType<MissionUpdateMenu>(Top);
		// Two Skips confirm a skip that costs 450 here (600 to 150). The menu then shows Back once
		// the skipped mission's XP is in, with all three slots filled.
		ClickOn("Skip");
		ClickOn("Skip");
		Assert.Equal(150, Data.CoinCount);
		WaitFor(() => Data.XPThisLevel == 2 && Find("Back") != null, "the skipped mission's XP");
		Assert.Equal(3, Data.ActiveMissions.Count);
		ClickOn("Back");
		Assert.IsType<WrapUpMenu>(Top);
		// Back in the wrap-up, the coin step is not shown again, and the coins stay at 150.
		WaitToSee("Distance:");
		Assert.Null(Find("Coins:"));
		Assert.Equal(150, Data.CoinCount);

		WaitToSee("Main Menu");
		ClickOn("Main Menu");
		Assert.NotNull(Find("Are you sure you want to return to the Menu"));
		Assert.Null(Find("Play Again"));
		ClickOn("No");
		WaitToSee("Play Again");
		ClickOn("Main Menu");
		ClickOn("Yes");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WrapUp_TheShopButtonAndTheFirstRoundsMessageLeadToTheShop(bool inFirstRound)
	{
		// NeverStarted marks the first round: there is no score screen, 1,000 coins are added to
		// the run's 5, and the bucket is unlocked, with a button straight to the shop. Both paths
		// end in the main-menu level with the shop menu on top.
		StartGame(data => { if (inFirstRound) data.TutorialStage = PersistentPlayerData.TutorialStages.NeverStarted; });
		SetRun(10f, 5);
		Push("WrapUpMenu");
		if (inFirstRound)
		{
			Assert.Null(Find("Score:"));
			Assert.Equal(1005, Data.CoinCount);
			Assert.Equal(ItemStatus.NewlyUnlocked, Data.GetItemStatus("RustyBucket"));
			ClickOn("To the Shoppe!");
		}
		else
		{
			WaitToSee("No Thanks");
			ClickOn("No Thanks");
			WaitToSee("Shop");
			ClickOn("Shop");
		}
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("ShopMenu", Top.MenuName);
	}

	[Theory]
	[InlineData(Hint.Type.Item, "Legend Axe", "Buy")]
	[InlineData(Hint.Type.VideoAd, "Watch a Video", "Watch")]
	[InlineData(Hint.Type.SignInFacebook, "Facebook", "Connect")]
	[InlineData(Hint.Type.LikeOnFacebook, "Like Us", "Like")]
	[InlineData(Hint.Type.InviteOnFacebook, "Invite Friends", "Invite")]
	[InlineData(Hint.Type.PostOnFacebook, "Share", "Sign In")]
	public void WrapUp_EachHintMakesItsOffer(Hint.Type inType, string inTitle, string inButton)
	{
		// The setup takes earlier hints out of the rotation: rating is done, and the sign-in or
		// like reward is marked as taken only for the Post and Invite cases. The Wood Axe is
		// equipped, and the Legend Axe is unlocked only for the item case.
		StartGame(data =>
		{
			data.HasGoneToRateGame = true;
			data.HasRewardForSigningInFacebook = inType == Hint.Type.PostOnFacebook;
			data.HasRewardForLikingOnFacebook = inType == Hint.Type.InviteOnFacebook;
			data.AddCoins(3000);
			data.EquipItem(Item("WoodAxe"));
			data.UnlockItem(inType == Hint.Type.Item ? "MAXAXE" : "WoodAxe");
		});
		TuningVariables.Instance.IsVideoAdAllowed = inType == Hint.Type.VideoAd;
		FB.IsLoggedIn = inType == Hint.Type.LikeOnFacebook || inType == Hint.Type.InviteOnFacebook;
		// The lambda answers login with id 7, the profile, a likes list, and an app request sent
		// to two recipients, which is why Invite gives 2 tokens.
		FB.Service = request => request.StartsWith("LOGIN") ? "7" : request == "GET /me" ? "{\"id\":\"7\"}"
			: request.StartsWith("GET /me?fields=likes") ? "{\"likes\":{\"data\":[{\"id\":\"x\"}]}}"
			: request.StartsWith("APPREQUEST") ? "{\"request\":\"r\",\"to\":[\"5\",\"6\"]}" : null;
		Push("WrapUpMenu");
		WaitToSee(inTitle);
		int coins = Data.CoinCount;
		// The click gets 2 s to go through. The item case leaves for the main menu with the Legend
		// Axe marked as wanted, so it returns before the shared checks.
		ClickOn(inButton, 2f);
		switch (inType)
		{
			case Hint.Type.Item:
				Assert.Equal("MAXAXE", Data.WantsToBuyItem.IDString);
				Assert.Equal("MainMenu", Application.loadedLevelName);
				return;
			case Hint.Type.VideoAd:
				Assert.Equal(coins + 100, Data.CoinCount);
				Assert.NotNull(Find("Thanks for Watching!"));
				break;
			case Hint.Type.SignInFacebook:
				Assert.Equal(coins + 500, Data.CoinCount);
				Assert.True(Data.HasRewardForSigningInFacebook);
				break;
			case Hint.Type.LikeOnFacebook:
				Assert.Equal(coins + 250, Data.CoinCount);
				break;
			case Hint.Type.InviteOnFacebook:
				Assert.Equal(2, Data.ResurrectionTokenCount);
				break;
			case Hint.Type.PostOnFacebook:
				Assert.True(NORVEVOFacebookManager.Instance.IsLoggedIn);
				Assert.Equal(coins, Data.CoinCount);
				break;
		}
		// Every other accepted offer closes its hint, and the wrap-up moves on to Play Again.
		Assert.Null(Find(inTitle));
		WaitToSee("Play Again");
	}

	[Fact]
	public void WrapUp_AHintVideoThatFailsIsNeitherCountedNorThanked()
	{
		StartGame(data => { data.HasGoneToRateGame = true; data.EquipItem(Item("WoodAxe")); data.UnlockItem("WoodAxe"); });
		Push("WrapUpMenu");
		WaitToSee("Watch a Video");
		ClickOn("Watch", 0.1f);
		// The ad is reported as not watched, so neither the watch count nor the thanks may appear.
		Ads.Instance.HandleVideoAdWatched(false, "Cheat");
		EngineHost.RunFor(2f);
		Assert.Equal(0, Data.VideosWatchedForGold);
		Assert.Null(Find("Thanks for Watching!"));
	}

	[Fact]
	public void WrapUpState_AStepSlidesOutBeforeTheNextSlidesIn_ALaterRequestReplacesTheWaitingOne()
	{
		StartGame(data => data.AddCoins(1000));
		SetRun(10f, 300);
		Scenes.Push("WrapUpMenu");
		EngineHost.Frame();
		// On the first frame the coin step is still sliding in from the right (x > 300). After
		// half a second it rests at x 62, and the 1,300 total hasn't been drawn yet.
		Assert.True(Find("Coins:").Rect.x > 300f);
		EngineHost.RunFor(0.5f);
		Assert.Equal(62f, Find("Coins:").Rect.x, 1);
		Assert.Null(Find("1,300"));

		WrapUpMenu menu = (WrapUpMenu)Top;
		// The second request replaces the first while it waits, so Kills never shows. The coin
		// step first slides out (x < 62), the total reaches 1,300, and then Axes Thrown comes in.
		menu.GoToState(menu.KillCountWrapUpState);
		menu.GoToState(menu.AxeThrowCountWrapUpState);
		EngineHost.RunFor(0.1f);
		Assert.True(Find("Coins:").Rect.x < 62f);
		Assert.NotNull(Find("1,300"));
		WaitToSee("Axes Thrown:");
		Assert.Null(Find("Coins:"));
		Assert.Null(Find("Kills:"));
		WaitToSee("Stickers:");
	}

	[Fact]
	public void HintManager_TakesTurnsAmongTheHintsWhoseOfferStands()
	{
		StartGame();
		NORVEVOFacebookManager facebook = NORVEVOFacebookManager.Instance;
		EngineHost.Frame();
		Func<int, Hint.Type[]> next = count => Enumerable.Range(0, count).Select(i => HintManager.Instance.GetWrapUpHint().HintType).ToArray();
		// With nothing claimed, the hints take turns in this order and wrap back to RateApp after
		// Message.
		Assert.Equal(new[] { Hint.Type.RateApp, Hint.Type.VideoAd, Hint.Type.SignInFacebook, Hint.Type.PostOnFacebook, Hint.Type.Message, Hint.Type.RateApp }, next(6));

		Data.HasGoneToRateGame = true;
		Data.HasRewardForSigningInFacebook = true;
		Data.UnlockItem("MAXAXE");
		// With rating, the sign-in reward and the video ad out, and the Legend Axe only unlocked,
		// just Post and Message alternate.
		TuningVariables.Instance.IsVideoAdAllowed = false;
		// No item hint: the shop doesn't sell the Legend Axe before the Wood Axe is owned.
		Assert.Equal(new[] { Hint.Type.PostOnFacebook, Hint.Type.Message, Hint.Type.PostOnFacebook }, next(3));

		Data.EquipItem(ItemManager.Instance.GetItemByID("MAXAXE"));
		FB.IsLoggedIn = true;
		// Once the Legend Axe is equipped and the player is logged in, Post no longer comes up but
		// Like and Invite do; after the like reward is taken, only Invite and Message remain.
		Assert.Equal(new[] { Hint.Type.Message, Hint.Type.LikeOnFacebook, Hint.Type.InviteOnFacebook, Hint.Type.Message }, next(4));
		Data.HasRewardForLikingOnFacebook = true;
		Assert.Equal(new[] { Hint.Type.InviteOnFacebook, Hint.Type.Message }, next(2));
	}
}
