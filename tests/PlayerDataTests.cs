using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    static PersistentPlayerData Reload()
    {
        typeof(PersistentPlayerData).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return PersistentPlayerData.Instance;
    }

    static PersistentPlayerData StartFresh()
    {
        EngineHost.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "playerdata-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        return Reload();
    }

    [Fact]
    public void SavedDataLoadsBack_BoughtItemStaysOwnedEquippedAndPaid()
    {
        PersistentPlayerData data = StartFresh();
        ItemData bucket = ItemManager.Instance.GetItemByID("RustyBucket");
        ItemData horns = ItemManager.Instance.GetItemByID("BarbarianDestroyer");
        data.AddCoins(horns.Cost + 300);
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
        data.MissionDataTracker.ActiveMissionData[0].Values[0] = 2;
        data.Save();

        PersistentPlayerData loaded = Reload();

        Assert.NotSame(data, loaded);
        Assert.True(loaded.IsGenuine);
        Assert.Equal(300, loaded.CoinCount);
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
        PersistentPlayerData data = StartFresh();
        data.AddCoins(10);
        data.Save();
        string text = File.ReadAllText(PersistentPlayerData.FilePath);
        Assert.Contains("\"CoinCount\":10,", text);
        File.WriteAllText(PersistentPlayerData.FilePath, text.Replace("\"CoinCount\":10,", "\"CoinCount\":99999,\"IsGenuine\":true,"));

        PersistentPlayerData loaded = Reload();
        Assert.False(loaded.IsGenuine);
        loaded.Save();
        Assert.False(Reload().IsGenuine);
    }

    [Fact]
    public void NotEnoughCoinsDoesNotBuy()
    {
        PersistentPlayerData data = StartFresh();
        ItemData axe = ItemManager.Instance.GetItemByID("MAXAXE");
        data.UnlockItem(axe.IDString);
        data.AddCoins(axe.Cost - 1);

        Assert.False(data.BuyItem(axe));
        Assert.Equal(axe.Cost - 1, data.CoinCount);
        Assert.Equal(ItemStatus.NewlyUnlocked, data.GetItemStatus(axe.IDString));
        Assert.Null(data.GetEquippedItem(ItemSlotType.Axe));
    }

    [Fact]
    public void XPOverALevelLevelsUp_PaysItsGoldAndUnlocksItsItems()
    {
        PersistentPlayerData data = StartFresh();
        PlayerLevel first = PlayerLevelManager.Instance.Levels[0];
        Assert.NotEmpty(first.ItemsUnlockedOnCompletion);
        foreach (string id in first.ItemsUnlockedOnCompletion)
        {
            Assert.Equal(ItemStatus.Locked, data.GetItemStatus(id));
        }

        data.AddXP(first.XPToComplete);
        Assert.Equal(0, data.PlayerLevelIndex);
        Assert.Equal(0, data.CoinCount);

        data.AddXP(1);
        Assert.Equal(1, data.PlayerLevelIndex);
        Assert.Equal(2, data.PlayerLevelNum);
        Assert.Equal(1, data.XPThisLevel);
        Assert.Equal(first.GoldBonusOnCompletion, data.CoinCount);
        foreach (string id in first.ItemsUnlockedOnCompletion)
        {
            Assert.Equal(ItemStatus.NewlyUnlocked, data.GetItemStatus(id));
        }
    }

    [Fact]
    public void BankTellsOfEveryCurrencyChange()
    {
        PersistentPlayerData data = StartFresh();
        int changes = 0;
        data.PlayerBank.OnCurrencyChange += () => changes++;

        ItemManager.Instance.HandleSpecialRequirementItemObtained("GiftOfLove", 1);
        Assert.Equal(1, changes);
        Assert.Equal(ItemManager.Instance.GetItemByID("GiftOfLove").TokenBonusOnPurchase, data.ResurrectionTokenCount);

        data.PayForResurrection(data.ResurrectionTokenCount);
        Assert.Equal(2, changes);
        Assert.Equal(0, data.PlayerBank.GetCurrentValue(CurrencyType.Rez));
        Assert.True(data.HasResurrected);
    }
}
