/*
 * Checks player save data, mission progress, daily missions, crate kills, local notifications,
 * buying and levelling against the managers' loaded data, and each test starts with Fresh on a
 * newly reset data directory. Helpers use reflection to reach private fields the public API hides,
 * such as the daily handler's cached instance, which is cleared so its creation logic runs again.
 * Persistence is checked in two ways: saving and reloading the file in place, or resetting onto
 * the last directory with Fresh(true). Expected numbers such as costs, goals and coin values come
 * from the mission, item, level and daily tables those managers load, not from values set here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using Xunit;
using Obj = Mission.Objective;
using static TestGame;

public class GameDataTests
{
    /// <summary>
    /// This is the widest set of flags, so GetField and GetProperty find private, static and
    /// instance members alike. Without NonPublic, lookups such as _Instance or _CrateType would
    /// give null and the SetValue call after them would throw.
    /// </summary>
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    /// <summary>
    /// This holds the directory from the last Fresh call and is passed back by Fresh(true). xUnit
    /// builds a new class instance for every test, so it never carries over from one test to the
    /// next.
    /// </summary>
    string _Dir;

    // A new player in a new data dir; inKeepSave restarts on the one saved last instead.
    PersistentPlayerData Fresh(bool inKeepSave = false)
    {
        // Reset gets null for a new directory, or the previous one to keep the save; whatever it
        // returns becomes the directory a later Fresh(true) reuses.
        _Dir = Reset(inKeepSave ? _Dir : null);
        return Data;
    }

    // The saved player data read back, all else kept.
    static PersistentPlayerData Reload()
    {
        // This rereads the file through the static Reload and then returns TestGame's Data, so
        // callers get the object built from disk; the save test checks with Assert.NotSame that it
        // is a different instance.
        PersistentPlayerData.Reload();
        return Data;
    }

    static DailyMissionHandler NewHandler()
    {
        // Nulling the private static _Instance makes the next Instance access build a new handler.
        // Its start-of-day logic then runs against whatever the test has just changed, such as
        // LastDayPlayed or the day of the last completion.
        typeof(DailyMissionHandler).GetField("_Instance", Any).SetValue(null, null);
        return DailyMissionHandler.Instance;
    }

    static MaxAxeGame StartGame()
    {
        // One host frame runs before the game is returned, so the new component has been through a
        // frame before tests read game.Player.
        MaxAxeGame game = new GameObject("MaxAxeGame").AddComponent<MaxAxeGame>();
        EngineHost.Frame();
        return game;
    }

    static CrateGeneric Crate(CrateType inType)
    {
        CrateGeneric crate = new GameObject("Crate").AddComponent<CrateGeneric>();
        // _CrateType is private, so it is set by reflection; everything else stays as AddComponent
        // left it.
        typeof(CrateGeneric).GetField("_CrateType", Any).SetValue(crate, inType);
        return crate;
    }

    static string Text(object inDisplay)
    {
        // This reads the private _MissionDescription of any display or toast, so the text they
        // would show can be compared without drawing it.
        return (string)inDisplay.GetType().GetField("_MissionDescription", Any).GetValue(inDisplay);
    }

    static Obj Objective(Obj.ObjectiveType inType, Obj.ComparisonOperator inComparison, int inGoal)
    {
        // Only type, comparison and goal are set; every other objective field keeps its default.
        return new Obj { Type = inType, Comparison = inComparison, Goal = inGoal };
    }

    [Fact]
    public void ActiveMission_ProgressCompletesForGood_OldStyleValuesAndJsonRoundTrip()
    {
        PersistentPlayerData data = Fresh();
        // The counts below fit a goal of five crate kills: four leave " 1 to go", with its leading
        // space, and five complete the mission.
        Mission crates = MissionManager.Instance.GetMissionByID("Easy1");
        data.ActivateMission(0, crates);
        ActiveMissionData active = data.MissionDataTracker.ActiveMissionData[0];
        for (int i = 0; i < 4; i++) MissionEventHandler.Instance.HandleGenericCrateKilled(null);
        Assert.Equal(" 1 to go", active.GetValueAsDescripton());
        // Ending a game with the mission unfinished drops its count back to 0, so progress has to
        // be made within one game.
        active.HandleGameEnded();
        Assert.Equal(0, active.Values[0]);
        for (int i = 0; i < 5; i++) MissionEventHandler.Instance.HandleGenericCrateKilled(null);
        Assert.True(data.IsMissionComplete("Easy1"));
        // After completion, a new game still zeroes Values but IsComplete stays true, so
        // completion is kept apart from the counters.
        active.HandleNewGameStarting();
        Assert.Equal(0, active.Values[0]);
        Assert.True(active.IsComplete());

        // The old-style array [3,8] holds more numbers than Easy1 has objectives, and the JSON
        // round trip brings back one value per objective: here just the 3.
        active.LoadOldStyleValues(JSON.Parse("[3,8]", "test").AsArray);
        active.LoadOldStyleActivationDay(12);
        // The copy is rebuilt from JSON text, but its Mission must be the same instance
        // MissionManager holds, found again by ID.
        ActiveMissionData copy = new ActiveMissionData(JSON.Parse(active.GetAsJSON().ToString(), "test") as JSONClass);
        Assert.Same(crates, copy.Mission);
        Assert.Equal(new[] { 3 }, copy.Values);
        Assert.Equal(12, copy.DayOfActivation);
        // The completed flag survives the round trip even though 3 is below the goal.
        Assert.True(copy.IsComplete());
    }

    [Fact]
    public void ActiveMission_ToGoByComparison_SkipsAvoidAndCombo_NeverBelowZero()
    {
        Fresh();
        // A hand-built mission keeps the test independent of the mission table; its six objectives
        // cover each case the description must handle.
        Mission mission = new Mission { ID = "x" };
        mission.ObjectiveList.AddRange(new[] {
            Objective(Obj.ObjectiveType.CratesKilled, Obj.ComparisonOperator.GreaterThan, 10),
            Objective(Obj.ObjectiveType.CratesKilled, Obj.ComparisonOperator.LessThan, 10),
            Objective(Obj.ObjectiveType.Avoid, Obj.ComparisonOperator.LessThan, 10),
            Objective(Obj.ObjectiveType.Combo, Obj.ComparisonOperator.EqualTo, 10),
            Objective(Obj.ObjectiveType.Distance, Obj.ComparisonOperator.GreaterThanOrEqualTo, 10),
            Objective(Obj.ObjectiveType.GamesPlayed, Obj.ComparisonOperator.EqualTo, 3) });
        ActiveMissionData active = new ActiveMissionData(mission);
        Assert.False(active.IsComplete());
        // Traced by position: "greater than 10" from 4 needs 7 more (11 − 4); "less than 10" from
        // 4 allows 5 more (9 − 4); Avoid and Combo are left out; "at least 10" from 4 needs 6m,
        // with the m marking distance; "equal to 3" from 5 would be −2 and shows 0. The trailing 9
        // has no objective.
        active.LoadOldStyleValues(JSON.Parse("[4,4,4,4,4,5,9]", "test").AsArray);
        Assert.Equal(" 7 to go, 5 to go, 6m to go, 0 to go", active.GetValueAsDescripton());
    }

    [Fact]
    public void ActiveMission_MetAtZeroIsCompleteAtOnce_SkipAndCumulativeSurviveGameEndAndReload()
    {
        PersistentPlayerData data = Fresh();
        Mission noRez = new Mission { ID = "NoRez" };
        noRez.ObjectiveList.Add(Objective(Obj.ObjectiveType.Resurrections, Obj.ComparisonOperator.LessThan, 1));
        // "Fewer than 1 resurrection" already holds at 0, so the mission counts as complete as
        // soon as it is built.
        Assert.True(new ActiveMissionData(noRez).IsCachedComplete);

        data.ActivateMission(0, MissionManager.Instance.GetMissionByID("Easy1"));
        data.ActivateMission(1, MissionManager.Instance.GetMissionByID("Easy2"));
        data.ActivateMission(2, MissionManager.Instance.GetMissionByID("Medium2"));
        // After one crate kill, Easy1 and Medium2's crate count are each at 1.
        MissionEventHandler.Instance.HandleGenericCrateKilled(null);
        // Skipping completes Easy1 for good, even though its counter later reads 0.
        MissionEventHandler.Instance.SkipMission(data.ActiveMissions[0]);
        // Three ended sessions complete Easy2, while Medium2 keeps its count of 1 across them,
        // unlike the per-game reset in the first test.
        for (int i = 0; i < 3; i++) MissionEventHandler.Instance.HandleSessionEnded();

        // This restarts on the same data directory, so the slots checked below must have survived
        // the restart.
        data = Fresh(true);
        ActiveMissionData[] slots = data.MissionDataTracker.ActiveMissionData;
        Assert.Equal(0, slots[0].Values[0]);
        Assert.True(data.IsMissionComplete("Easy1"));
        Assert.True(data.IsMissionComplete("Easy2"));
        Assert.Equal(1, slots[2].Values[0]);
        Assert.False(data.IsMissionComplete("Medium2"));
    }

    [Fact]
    public void DailyMission_NewDayStartsOne_ElseTheSavedOneResumesByName()
    {
        PersistentPlayerData data = Fresh();
        // A new player's handler starts a mission at once and writes its name into the player
        // data.
        DailyMissionTable.DailyMission started = DailyMissionHandler.Instance.CurrentMission;
        Assert.NotNull(started);
        Assert.Equal(started._MissionName, data.CurrentDailyMission);

        // The saved name, not the handler's earlier choice, decides which mission resumes after
        // the restart, and progress 1 comes back with it.
        data.SetNewDailyMission("LuckyCrates");
        data.AdvanceDailyMission();
        data.Save();
        data = Fresh(true);
        Assert.Equal("LuckyCrates", DailyMissionHandler.Instance.CurrentMission._MissionName);
        Assert.Equal(1, data.DailyMissionProgress);

        // LastDayPlayed is set to yesterday's day number by reflection, so the handler rebuilt
        // next treats today as a new day: it starts a mission and zeroes progress.
        typeof(PersistentPlayerData).GetProperty("LastDayPlayed").SetValue(data, Utils.GetUTCDaysSince1970(DateTime.UtcNow) - 1);
        Assert.NotNull(NewHandler().CurrentMission);
        Assert.Equal(0, data.DailyMissionProgress);
    }

    [Fact]
    public void DailyMission_NothingStartsAfterTodaysCompletion_UnknownSavedNameGivesNone()
    {
        PersistentPlayerData data = Fresh();
        // Once today's mission is done, a rebuilt handler starts none and the saved name is
        // emptied.
        DailyMissionHandler.Instance.CheatCompleteMission();
        Assert.Null(NewHandler().CurrentMission);
        Assert.Equal(string.Empty, data.CurrentDailyMission);

        // A saved name that matches no mission leaves CurrentMission null after the restart
        // instead of failing.
        data.SetNewDailyMission("Gone");
        data.Save();
        Fresh(true);
        Assert.Null(DailyMissionHandler.Instance.CurrentMission);
    }

    [Fact]
    public void DailyMission_ACompletionOn31DecemberLetsANewOneStartInTheNewYear()
    {
        PersistentPlayerData data = Fresh();
        DailyMissionHandler.Instance.CheatCompleteMission();
        // The completion is moved to 31 December of last year, as a day count since 1970; a
        // handler built afterwards must treat that day as past and start a mission.
        int december31 = Utils.GetUTCDaysSince1970(new DateTime(DateTime.UtcNow.Year - 1, 12, 31));
        typeof(PersistentPlayerData).GetProperty("DayOfLastDailyMissionCompleted").SetValue(data, december31);
        Assert.NotNull(NewHandler().CurrentMission);
    }

    [Fact]
    public void DailyMission_TargetDeathsAdvanceWithToast_CompleteAtTheTargetCount()
    {
        PersistentPlayerData data = Fresh();
        MaxAxeGame game = StartGame();
        DailyMissionHandler handler = DailyMissionHandler.Instance;
        DailyMissionTable.DailyMission mission = handler.CurrentMission;
        // The loop below relies on the starting mission needing exactly three targets.
        Assert.Equal(3, mission._MissionTargets.Count);
        for (int i = 0; i < 3; i++)
        {
            // Each pass clones the next target and kills it with 5 damage from the game's player;
            // progress goes up by one per kill.
            GameObject target = UnityEngine.Object.Instantiate(handler.GetNextDailyMissionTarget().gameObject);
            target.GetComponent<CrateGeneric>().TakeDamage(5, game.Player, null);
            Assert.Equal(i + 1, data.DailyMissionProgress);
            if (i == 0)
            {
                // One frame after the first kill lets the toast draw; with one of three done it
                // reads "Only 2 left to go!".
                EngineHost.Frame();
                Assert.Contains(EngineHost.Draws, d => d.Text == mission._MissionDescription + "\n<color=#f5e82eff>Only 2 left to go!</color>");
                Assert.False(handler.CompletedDailyMissionThisSession);
            }
        }
        // The third kill completes the mission: the mission is cleared, the streak becomes 1, and
        // the value at streak 1 is 100.
        Assert.True(handler.CompletedDailyMissionThisSession);
        Assert.Null(handler.CurrentMission);
        Assert.Equal(1, data.DailyMissionStreak);
        Assert.Equal(string.Empty, data.CurrentDailyMission);
        Assert.Equal(100, handler.CurrentMissionValue);

        // A hit after completion changes neither progress nor streak.
        handler.HandleDailyMissionTargetHit();
        Assert.Equal(3, data.DailyMissionProgress);
        Assert.Equal(1, data.DailyMissionStreak);
    }

    [Fact]
    public void DailyMission_ValuesByStreak_StreakRestartsAtTheTableLength()
    {
        PersistentPlayerData data = Fresh();
        DailyMissionHandler handler = DailyMissionHandler.Instance;
        List<int> current = new List<int>(), next = new List<int>();
        for (int streak = 1; streak <= 5; streak++)
        {
            // Each completion raises the streak. The values read for streaks 1 to 5 are 100, 200,
            // 300, 500 and 1000, and the next value runs one step ahead, giving 0 past the end of
            // the table.
            data.CompleteDailyMission();
            current.Add(handler.CurrentMissionValue);
            next.Add(handler.NextMissionValue);
            if (streak == 4)
            {
                // Starting a new mission at streak 4 keeps the streak.
                handler.StartNewMission();
                Assert.Equal(4, data.DailyMissionStreak);
            }
        }
        Assert.Equal(new[] { 100, 200, 300, 500, 1000 }, current);
        Assert.Equal(new[] { 200, 300, 500, 1000, 0 }, next);
        // At streak 5, the length of the table, starting a new mission resets the streak to 0.
        handler.StartNewMission();
        Assert.Equal(0, data.DailyMissionStreak);
    }

    [Fact]
    public void DailyMission_GameReplacesAPendingCrateByTheNextTargetInItsPlace()
    {
        Fresh();
        Transform row = new GameObject("Row").transform;
        CrateGeneric crate = Crate(CrateType.Wood);
        crate.transform.parent = row;
        crate.transform.position = new Vector3(3, 0, 5);
        DailyMissionTable.DailyMission mission = DailyMissionHandler.Instance.CurrentMission;
        // A chance of 1 makes the replacement certain, so the test doesn't depend on a random
        // roll.
        mission._PercentChanceOfReplacement = 1f;

        StartGame();
        EngineHost.Frame();

        // A destroyed Unity object converts to false, so this checks that the crate was removed.
        Assert.False(crate);
        Assert.Empty(DailyMissionHandler.Instance.PendingDailyMissionTargets);
        // The predicate uses the same conversion to skip the destroyed crate. Exactly one live
        // child must remain under the row: a clone of the first target, at the crate's old
        // position (3, 0, 5).
        Transform target = row.Cast<Transform>().Single(t => t);
        Assert.Equal(mission._MissionTargets[0].name + "(Clone)", target.name);
        Assert.NotNull(target.GetComponent<DailyMissionTarget>());
        Assert.Equal(new Vector3(3, 0, 5), target.position);
    }

    [Fact]
    public void DailyMission_DisplayAndToastTexts()
    {
        PersistentPlayerData data = Fresh();
        DailyMissionHandler handler = DailyMissionHandler.Instance;
        string description = handler.CurrentMission._MissionDescription;
        // Progress is 1 of 3 targets, so both texts say 2 left; only the toast adds "Only".
        data.AdvanceDailyMission();
        DailyMissionDisplay display = new DailyMissionDisplay();
        DailyMissionToast toast = new DailyMissionToast();
        display.CacheDailyMissionDescription();
        toast.InitText();
        Assert.Equal(description + "\n<color=#f5e82eff>2 left to go!</color>", Text(display));
        Assert.Equal(description + "\n<color=#f5e82eff>Only 2 left to go!</color>", Text(toast));

        // After a completion in this session, both show the congratulation text.
        handler.CheatCompleteMission();
        display.CacheDailyMissionDescription();
        toast.InitText();
        Assert.Equal("Congratulations on completing the Daily Mission!", Text(display));
        Assert.Equal(Text(display), Text(toast));

        // With the session flag cleared, the display counts down to the next challenge, worth 200:
        // the value at streak 2 once one completion is in.
        handler.CompletedDailyMissionThisSession = false;
        display.CacheDailyMissionDescription();
        Assert.Matches(@"^Next Daily Challenge in \d+:\d\d:\d\d\nWorth <color=#f5e82eff>200 coins!</color>$", Text(display));
    }

    [Fact]
    public void Crate_KilledByLivePlayerCountsItsTypeAndTellsMissions_OtherwiseNeither()
    {
        PersistentPlayerData data = Fresh();
        data.ActivateMission(0, MissionManager.Instance.GetMissionByID("Easy1"));
        MaxAxeGame game = StartGame();
        // Kill counts are keyed by a hash of crate type and mini-game, so metal and wood kills are
        // counted apart.
        int metal = TypeHasher.GetHash(CrateType.Metal, MiniGameType.MaxWalk);

        Crate(CrateType.Metal).TakeDamage(1, game.Player, null);
        Assert.Equal(1, game.Player.PermaRecord.GetValue(metal));
        Assert.Equal(0, game.Player.PermaRecord.GetValue(TypeHasher.GetHash(CrateType.Wood, MiniGameType.MaxWalk)));
        Assert.Equal(1, data.MissionDataTracker.ActiveMissionData[0].Values[0]);

        // A kill with no player and a kill by a dead player count nowhere: both the metal tally
        // and Easy1's count stay at 1.
        Crate(CrateType.Metal).TakeDamage(1, null, null);
        game.Player.IsDead = true;
        Crate(CrateType.Metal).TakeDamage(1, game.Player, null);
        Assert.Equal(1, game.Player.PermaRecord.GetValue(metal));
        Assert.Equal(1, data.MissionDataTracker.ActiveMissionData[0].Values[0]);

        // The kill record is saved with the player data and read back.
        data.Save();
        Assert.Equal(1, Reload().PermaRecord.GetValue(metal));
    }

    [Fact]
    public void LocalNotifications_LoadFromResourcesKeyedByDay()
    {
        Fresh();
        // The private dictionary is read by reflection. Its keys are day numbers as strings, and
        // they must be exactly 1, 3 and 7, in that order.
        var byDay = (Dictionary<string, LocalNotificationManager.LocalNotificationInfo>)typeof(LocalNotificationManager)
            .GetField("_NotificationByDay", Any).GetValue(LocalNotificationManager.Instance);
        Assert.Equal(new[] { "1", "3", "7" }, byDay.Keys);
        LocalNotificationManager.LocalNotificationInfo firstDay = byDay["1"];
        Assert.Equal(2, firstDay.RewardByDescription.Count);
        // The random pick must be one of the two descriptions for day 1.
        Assert.Contains(firstDay.GetRandomNotification().Description, firstDay.RewardByDescription.Keys);
    }

    [Fact]
    public void SavedDataLoadsBack_BoughtItemStaysOwnedEquippedAndPaid()
    {
        PersistentPlayerData data = Fresh();
        ItemData bucket = ItemManager.Instance.GetItemByID("RustyBucket");
        ItemData horns = ItemManager.Instance.GetItemByID("BarbarianDestroyer");
        // This gives enough coins for the horns plus 300. Since 300 is what reloads, the bucket
        // costs nothing here.
        data.AddCoins(horns.Cost + 300);
        // The horns are unlocked first; as the coins test shows, an unlocked item stays
        // NewlyUnlocked until bought.
        data.UnlockItem(horns.IDString);
        Assert.True(data.BuyItem(bucket));
        Assert.True(data.BuyItem(horns));
        data.PlayerBank.AddCurrency(CurrencyType.Rez, 3);
        data.AddXP(2);
        data.TutorialStage = PersistentPlayerData.TutorialStages.ClickBuyButton;
        data.SetNewDailyMission("Smash");
        data.AdvanceDailyMission();
        data.SetFacebookData("42", "Ann", "Ann", "Lee", "female", "ann@example.com");
        data.HasGoneToRateGame = true;
        data.MusicLevel = 0.5f;
        string missionID = data.ActiveMissions[0].ID;
        // Progress is set directly so the save can be checked for it; missionID comes from slot 0
        // as a new player has it.
        data.MissionDataTracker.ActiveMissionData[0].Values[0] = 2;
        data.Save();

        PersistentPlayerData loaded = Reload();

        Assert.NotSame(data, loaded);
        Assert.True(loaded.IsGenuine);
        Assert.Equal(300, loaded.CoinCount);
        // The horns are equipped in the helm slot; the bucket is only owned.
        Assert.Equal(ItemStatus.Equipped, loaded.GetItemStatus(horns.IDString));
        Assert.Same(horns, loaded.GetEquippedItem(ItemSlotType.Helm));
        Assert.Equal(ItemStatus.Owned, loaded.GetItemStatus(bucket.IDString));
        Assert.Equal(3, loaded.ResurrectionTokenCount);
        Assert.Equal(2, loaded.XPThisLevel);
        Assert.Equal(PersistentPlayerData.TutorialStages.ClickBuyButton, loaded.TutorialStage);
        Assert.Equal("Smash", loaded.CurrentDailyMission);
        Assert.Equal(1, loaded.DailyMissionProgress);
        Assert.Equal("Ann", loaded.FacebookName);
        Assert.Equal("ann@example.com", loaded.FacebookEmail);
        Assert.True(loaded.HasGoneToRateGame);
        Assert.Equal(0.5f, loaded.MusicLevel);
        Assert.Equal(missionID, loaded.ActiveMissions[0].ID);
        Assert.Equal(2, loaded.MissionDataTracker.ActiveMissionData[0].Values[0]);
    }

    [Fact]
    public void HandEditedFileIsNotGenuine_AndSavingDoesNotMakeItSo()
    {
        PersistentPlayerData data = Fresh();
        data.AddCoins(10);
        data.Save();
        string text = File.ReadAllText(PersistentPlayerData.FilePath);
        Assert.Contains("\"CoinCount\":10,", text);
        // The edit raises the coins and adds an IsGenuine field by hand; the edited file must
        // still load as not genuine.
        File.WriteAllText(PersistentPlayerData.FilePath, text.Replace("\"CoinCount\":10,", "\"CoinCount\":99999,\"IsGenuine\":true,"));

        PersistentPlayerData loaded = Reload();
        Assert.False(loaded.IsGenuine);
        // Saving the flagged data and reloading keeps IsGenuine false, so a save does not clear
        // the mark.
        loaded.Save();
        Assert.False(Reload().IsGenuine);
    }

    [Fact]
    public void NotEnoughCoinsDoesNotBuy()
    {
        PersistentPlayerData data = Fresh();
        ItemData axe = ItemManager.Instance.GetItemByID("MAXAXE");
        data.UnlockItem(axe.IDString);
        // With one coin short, BuyItem returns false and nothing changes: coins, the NewlyUnlocked
        // status and the empty axe slot all stay as they were.
        data.AddCoins(axe.Cost - 1);

        Assert.False(data.BuyItem(axe));
        Assert.Equal(axe.Cost - 1, data.CoinCount);
        Assert.Equal(ItemStatus.NewlyUnlocked, data.GetItemStatus(axe.IDString));
        Assert.Null(data.GetEquippedItem(ItemSlotType.Axe));
    }

    [Fact]
    public void XPOverALevelLevelsUp_PaysItsGoldAndUnlocksItsItems()
    {
        PersistentPlayerData data = Fresh();
        PlayerLevel first = PlayerLevelManager.Instance.Levels[0];
        Assert.NotEmpty(first.ItemsUnlockedOnCompletion);
        foreach (string id in first.ItemsUnlockedOnCompletion)
        {
            Assert.Equal(ItemStatus.Locked, data.GetItemStatus(id));
        }

        // Exactly XPToComplete does not level up. One more point does, and that point carries over
        // as XPThisLevel 1; PlayerLevelNum is the index plus one.
        data.AddXP(first.XPToComplete);
        Assert.Equal(0, data.PlayerLevelIndex);
        Assert.Equal(0, data.CoinCount);

        data.AddXP(1);
        Assert.Equal(1, data.PlayerLevelIndex);
        Assert.Equal(2, data.PlayerLevelNum);
        Assert.Equal(1, data.XPThisLevel);
        // Only at the level-up is the level's gold bonus paid and its items moved from Locked to
        // NewlyUnlocked.
        Assert.Equal(first.GoldBonusOnCompletion, data.CoinCount);
        foreach (string id in first.ItemsUnlockedOnCompletion)
        {
            Assert.Equal(ItemStatus.NewlyUnlocked, data.GetItemStatus(id));
        }
    }
}
