global using TutorialStage = PersistentPlayerData.TutorialStages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The player's whole saved state, in one JSON file under persistentDataPath. Save writes a
/// checksum of the data; a file whose data does not match it loads as not genuine, and a data
/// set that is not genuine is never written back.
/// </summary>
public class PersistentPlayerData
{
    public enum TutorialStages
    {
        NeverStarted,
        Intro,
        ClickBuyButton,
        QuestComplete_AwardReceived,
        TutorialStage3
    }

    private const string _FileName = "PlayerData.json";
    private static PersistentPlayerData _Instance = null;

    private PlayerBank _PlayerBank = new PlayerBank();
    private MissionDataTracker _MissionDataTracker = new MissionDataTracker();
    private SentMessageTracker _SentMessageTracker = new SentMessageTracker();
    private AccountData _AccountData = new AccountData();
    private AchievementTracker _AchievementTracker = new AchievementTracker();
    private CampTracker _CampTracker = new CampTracker(new JSONClass());
    private Dictionary<string, ItemStatus> _ItemStatuses = new Dictionary<string, ItemStatus>();
    private Dictionary<string, float> _UpgradedAttributes = new Dictionary<string, float>();
    private StatRecord _PermaRecord = new StatRecord();
    private bool _IsGenuine = true;
    private bool _HasShownComboOfferThisSession;
    private bool _HasShownRezGiveThisSession;

    private PersistentPlayerData()
    {
        MusicLevel = 1.0f;
        SFXLevel = 1.0f;
        LastVersionPlayed = string.Empty;
        CurrentDailyMission = string.Empty;
    }

    /// <summary>
    /// Created on first access; loads the saved file, or starts a new player with one easy mission.
    /// </summary>
    public static PersistentPlayerData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PersistentPlayerData();
                _Instance.Load();
            }
            return _Instance;
        }
    }

    public static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, _FileName); }
    }

    /// <summary>
    /// Drops the data in memory; the next Instance reads the file again.
    /// </summary>
    public static void Reload()
    {
        _Instance = null;
    }

    public bool IsGenuine { get { return _IsGenuine; } }

    public PlayerBank PlayerBank { get { return _PlayerBank; } }
    public MissionDataTracker MissionDataTracker { get { return _MissionDataTracker; } }
    public SentMessageTracker SentMessageTracker { get { return _SentMessageTracker; } }
    public StatRecord PermaRecord { get { return _PermaRecord; } }

    public int CoinCount { get; private set; }
    public int ResurrectionTokenCount { get { return _PlayerBank.GetCurrentValue(CurrencyType.Rez); } }
    public int PlayerLevelIndex { get; private set; }
    public int PlayerLevelNum { get { return PlayerLevelIndex + 1; } }
    public int XPThisLevel { get; private set; }
    public TutorialStages TutorialStage { get; set; }
    public int CompletedMissionCount { get; private set; }

    public string CurrentDailyMission { get; private set; }
    public int DailyMissionProgress { get; private set; }
    public int DailyMissionStreak { get; private set; }
    public int DayOfLastDailyMissionCompleted { get; private set; }
    /// <summary>
    /// The UTC day number (whole days since 1970) of the last session that saved; Save writes today.
    /// </summary>
    public int LastDayPlayed { get; private set; }

    public bool HasResurrected { get; private set; }
    public bool HasPurchasedIntroComboPack { get; set; }
    public bool HasGoneToRateGame { get; set; }
    public bool HasRewardForSigningInFacebook { get; set; }
    public bool HasRewardForLikingOnFacebook { get; set; }
    public bool HasSeenIntroFacebookPopup { get; private set; }
    public bool HasSeenBlackheartTutorial { get; set; }
    public bool HasSeenMultiplayerTutorial { get; set; }
    public bool HasVisitedShoppe { get; private set; }
    public bool ShowWelcomeBackShopTutorial { get; set; }
    public bool NeedsToShowDailyLoginBonus { get; set; }
    public float MusicLevel { get; set; }
    public float SFXLevel { get; set; }
    public string LastVersionPlayed { get; set; }
    public int HighScore { get; set; }
    public int LeaderboardRank { get; private set; }
    public int VideosWatchedForGold { get; private set; }
    public int VideosWatchedForToken { get; private set; }

    public string FacebookId { get; private set; }
    public string FacebookName { get; private set; }
    public string FacebookGender { get; private set; }
    public string FacebookEmail { get; private set; }

    // Not saved: requests handed from one scene to the next.
    [NonSerialized] public ItemData WantsToBuyItem;
    [NonSerialized] public bool WantsToGoToShop;
    [NonSerialized] public MainMenuPurpose MainMenuPurpose;

    public bool IsReadyForBlackheartTutorial
    {
        get { return !HasSeenBlackheartTutorial && TutorialStage >= TutorialStages.TutorialStage3; }
    }

    public bool IsReadyForMultiplayerTutorial
    {
        get { return HasSeenBlackheartTutorial && !HasSeenMultiplayerTutorial; }
    }

    public bool HasUnlockedDailyMission
    {
        get { return TutorialStage >= TutorialStages.TutorialStage3; }
    }

    /// <summary>
    /// The mission of each slot up to the last filled one; an empty slot gives null.
    /// </summary>
    public ReadOnlyCollection<Mission> ActiveMissions
    {
        get
        {
            List<Mission> missions = new List<Mission>();
            ActiveMissionData[] slots = _MissionDataTracker.ActiveMissionData;
            for (int i = 0; i < slots.Length; i++)
            {
                missions.Add(slots[i] != null ? slots[i].Mission : null);
            }
            while (missions.Count > 0 && missions[missions.Count - 1] == null)
            {
                missions.RemoveAt(missions.Count - 1);
            }
            return missions.AsReadOnly();
        }
    }

    #region Load and save
    /// <summary>
    /// Public properties with setters load by name; the rest under their own keys.
    /// </summary>
    private void Load()
    {
        if (!File.Exists(FilePath))
        {
            ActivateMission(0, MissionManager.Instance.GetNextMissionOfDifficulty(MissionDifficulty.Easy));
            LastVersionPlayed = VersionInfo.Instance.Version;
            return;
        }
        JSONClass root = JSON.Parse(File.ReadAllText(FilePath), "PersistentPlayerData") as JSONClass;
        JSONClass data = root != null ? root["Data"] as JSONClass : null;
        if (data == null)
        {
            _IsGenuine = false;
            return;
        }
        JSONUtils.LoadFieldsAndPropertiesFromJSON<PersistentPlayerData>(this, data);
        _IsGenuine = (string)root["Checksum"] == GetChecksum(data.ToString());
        _PlayerBank = new PlayerBank(data["Bank"].AsObject);
        _MissionDataTracker = new MissionDataTracker(data["Missions"].AsArray);
        _SentMessageTracker = new SentMessageTracker(data["SentMessages"].AsObject);
        _AccountData = new AccountData(data["Account"].AsObject);
        _AchievementTracker = new AchievementTracker(data["Achievements"].AsObject);
        _CampTracker = new CampTracker(data["Camp"].AsObject);
        _ItemStatuses = JSONUtils.ReadValue<Dictionary<string, ItemStatus>>(data["ItemStatuses"]);
        _UpgradedAttributes = JSONUtils.ReadValue<Dictionary<string, float>>(data["ItemUpgrades"]);
        _PermaRecord.Values = JSONUtils.ReadValue<Dictionary<int, int>>(data["PermaRecord"]);
    }

    public void Save()
    {
        if (!IsGenuine)
        {
            return;
        }
        JSONClass data = new JSONClass();
        JSONUtils.SetNodeFromPublicFieldsAndProperties(data, this);
        data["LastDayPlayed"] = new JSONData(Utils.GetUTCDaysSince1970(DateTime.UtcNow));
        data["Bank"] = _PlayerBank.GetAsJSON();
        data["Missions"] = _MissionDataTracker.GetAsJSON();
        data["SentMessages"] = _SentMessageTracker.GetAsJSON();
        data["Account"] = _AccountData.GetAsJSON();
        data["Achievements"] = _AchievementTracker.GetAsJSON();
        data["Camp"] = _CampTracker.GetAsJSON();
        data["ItemStatuses"] = JSONUtils.WriteValue(_ItemStatuses);
        data["ItemUpgrades"] = JSONUtils.WriteValue(_UpgradedAttributes);
        data["PermaRecord"] = JSONUtils.WriteValue(_PermaRecord.Values);
        JSONClass root = new JSONClass();
        root["Checksum"] = GetChecksum(data.ToString());
        root["Data"] = data;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, root.ToString());
    }

    private static string GetChecksum(string inData)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(inData)));
    }
    #endregion

    #region Currency
    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public void AddCoins(int inAmount)
    {
        CoinCount += inAmount;
    }

    public void PayForResurrection(int inCost)
    {
        _PlayerBank.AddCurrency(CurrencyType.Rez, -inCost);
        HasResurrected = true;
    }

    /// <summary>
    /// Counts a video watched for gold (saved with the rest); Ads pays the video's item itself.
    /// </summary>
    public void HandleWatchedVideoForGold()
    {
        VideosWatchedForGold++;
    }

    public void HandleWatchedVideoForToken()
    {
        VideosWatchedForToken++;
    }
    #endregion

    #region Levels
    /// <summary>
    /// XP that fills a level exactly stays there until IncrementLevel; XP beyond it levels up at
    /// once, paying the finished level's gold and unlocking its items.
    /// </summary>
    public void AddXP(int inXP)
    {
        XPThisLevel += inXP;
        List<PlayerLevel> levels = PlayerLevelManager.Instance.Levels;
        while (PlayerLevelIndex + 1 < levels.Count && XPThisLevel > levels[PlayerLevelIndex].XPToComplete)
        {
            PlayerLevel finishedLevel = levels[PlayerLevelIndex];
            IncrementLevel();
            AddCoins(finishedLevel.GoldBonusOnCompletion);
            foreach (string itemID in finishedLevel.ItemsUnlockedOnCompletion)
            {
                UnlockItem(itemID);
            }
        }
    }

    /// <summary>
    /// Moves to the next level, carrying XP beyond the finished level's XPToComplete. Nothing
    /// happens on the last level.
    /// </summary>
    public void IncrementLevel()
    {
        List<PlayerLevel> levels = PlayerLevelManager.Instance.Levels;
        if (PlayerLevelIndex + 1 < levels.Count)
        {
            XPThisLevel = Mathf.Max(0, XPThisLevel - levels[PlayerLevelIndex].XPToComplete);
            PlayerLevelIndex++;
        }
    }
    #endregion

    #region Items
    /// <summary>
    /// An item never set is NotForSale when its data says so, Locked while its required level is
    /// above the player's, else ForSale; an unknown id is Hidden.
    /// </summary>
    public ItemStatus GetItemStatus(string inItemID)
    {
        ItemStatus status;
        if (inItemID != null && _ItemStatuses.TryGetValue(inItemID, out status))
        {
            return status;
        }
        ItemData item = ItemManager.Instance.GetItemByID(inItemID);
        if (item == null)
        {
            return ItemStatus.Hidden;
        }
        if (item.IsNotForSale)
        {
            return ItemStatus.NotForSale;
        }
        return item.RequiredPlayerLevel > PlayerLevelNum ? ItemStatus.Locked : ItemStatus.ForSale;
    }

    /// <summary>
    /// False, and nothing changes, when the coins do not cover the cost. Otherwise the item is
    /// paid, owned, equipped and saved.
    /// </summary>
    public bool BuyItem(ItemData inItem)
    {
        if (inItem.Cost > CoinCount)
        {
            return false;
        }
        AddCoins(-inItem.Cost);
        EquipItem(inItem);
        Save();
        return true;
    }

    /// <summary>
    /// Same as BuyItem, with the given cost, and the item's primary attribute becomes inValue.
    /// </summary>
    public bool UpgradeItem(ItemData inItem, int inCost, float inValue)
    {
        if (inCost > CoinCount)
        {
            return false;
        }
        AddCoins(-inCost);
        _UpgradedAttributes[inItem.IDString] = inValue;
        EquipItem(inItem);
        Save();
        return true;
    }

    /// <summary>
    /// The item equipped before in the same slot goes back to Owned.
    /// </summary>
    public void EquipItem(ItemData inItem)
    {
        ItemData equippedItem = GetEquippedItem(inItem.ItemSlotType);
        if (equippedItem != null)
        {
            _ItemStatuses[equippedItem.IDString] = ItemStatus.Owned;
        }
        _ItemStatuses[inItem.IDString] = ItemStatus.Equipped;
    }

    public ItemData GetEquippedItem(ItemSlotType inItemSlotType)
    {
        return ItemManager.Instance.GetItemsForSlot(inItemSlotType).Find(item => GetItemStatus(item.IDString) == ItemStatus.Equipped);
    }

    /// <summary>
    /// An item not yet for sale becomes for sale and newly unlocked; others keep their status.
    /// </summary>
    public void UnlockItem(string inItemID)
    {
        if (GetItemStatus(inItemID) < ItemStatus.NewlyUnlocked)
        {
            _ItemStatuses[inItemID] = ItemStatus.NewlyUnlocked;
        }
    }

    public void UnlockAllItems()
    {
        foreach (ItemData item in GetAllItems())
        {
            UnlockItem(item.IDString);
        }
    }

    public float GetPrimaryAttributeForItem(ItemData inItem)
    {
        float value;
        return _UpgradedAttributes.TryGetValue(inItem.IDString, out value) ? value : inItem.PrimaryAttributeValue;
    }

    /// <summary>
    /// Items that are for sale, new or not.
    /// </summary>
    public int GetUnlockedItemCount()
    {
        int count = 0;
        foreach (ItemData item in GetAllItems())
        {
            ItemStatus status = GetItemStatus(item.IDString);
            if (status == ItemStatus.ForSale || status == ItemStatus.NewlyUnlocked)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The highest status among the slot's items not owned yet: NewlyUnlocked when any is new.
    /// Hidden when there are none.
    /// </summary>
    public ItemStatus GetNewestForSaleStatusForSlot(ItemSlotType inItemSlotType)
    {
        return GetNewestForSaleStatus(ItemManager.Instance.GetItemsForSlot(inItemSlotType));
    }

    public ItemStatus GetNewestForSaleStatusOfAnyType()
    {
        return GetNewestForSaleStatus(GetAllItems());
    }

    private ItemStatus GetNewestForSaleStatus(List<ItemData> inItems)
    {
        ItemStatus newest = ItemStatus.Hidden;
        foreach (ItemData item in inItems)
        {
            ItemStatus status = GetItemStatus(item.IDString);
            if (status < ItemStatus.Owned && status > newest)
            {
                newest = status;
            }
        }
        return newest;
    }

    public void SetNewFlagsofItemsToSeen(List<ItemData> inItems)
    {
        foreach (ItemData item in inItems)
        {
            if (GetItemStatus(item.IDString) == ItemStatus.NewlyUnlocked)
            {
                _ItemStatuses[item.IDString] = ItemStatus.ForSale;
            }
        }
    }

    public void SetNewFlagsOfItemTypeToSeen(ItemSlotType inItemSlotType)
    {
        SetNewFlagsofItemsToSeen(ItemManager.Instance.GetItemsForSlot(inItemSlotType));
    }

    public void HandleVisitedShoppe()
    {
        HasVisitedShoppe = true;
    }

    private static List<ItemData> GetAllItems()
    {
        List<ItemData> items = new List<ItemData>();
        foreach (ItemSlotType slotType in Enum.GetValues(typeof(ItemSlotType)))
        {
            items.AddRange(ItemManager.Instance.GetItemsForSlot(slotType));
        }
        return items;
    }
    #endregion

    #region Missions
    /// <summary>
    /// Puts inMission (null empties the slot) into slot inIndex; replacing a completed mission
    /// counts it in CompletedMissionCount.
    /// </summary>
    public void ActivateMission(int inIndex, Mission inMission)
    {
        ActiveMissionData[] slots = _MissionDataTracker.ActiveMissionData;
        if (slots[inIndex] != null && slots[inIndex].IsComplete())
        {
            CompletedMissionCount++;
        }
        slots[inIndex] = inMission != null ? new ActiveMissionData(inMission) : null;
    }

    public bool IsMissionComplete(string inMissionID)
    {
        ActiveMissionData data = _MissionDataTracker.GetActiveMissionData(inMissionID);
        return data != null && data.IsComplete();
    }
    #endregion

    #region Daily mission
    /// <summary>
    /// The streak starts over when no daily mission was completed yesterday or today.
    /// </summary>
    public void SetNewDailyMission(string inMissionName)
    {
        if (Utils.GetUTCDaysSince1970(DateTime.UtcNow) - DayOfLastDailyMissionCompleted > 1)
        {
            DailyMissionStreak = 0;
        }
        CurrentDailyMission = inMissionName;
        DailyMissionProgress = 0;
    }

    public void AdvanceDailyMission()
    {
        DailyMissionProgress++;
    }

    /// <summary>
    /// Counts the day in the streak and clears the current mission, so it is not resumed today.
    /// </summary>
    public void CompleteDailyMission()
    {
        DailyMissionStreak++;
        DayOfLastDailyMissionCompleted = Utils.GetUTCDaysSince1970(DateTime.UtcNow);
        CurrentDailyMission = string.Empty;
    }

    public void ResetDailyMissionStreak()
    {
        DailyMissionStreak = 0;
    }
    #endregion

    #region Offers, social and settings
    /// <summary>
    /// Once a session, after the shop has been visited, until the combo pack is bought.
    /// </summary>
    public bool IsTimeToShowComboOfferOnMainMenu()
    {
        if (HasPurchasedIntroComboPack || !HasVisitedShoppe || _HasShownComboOfferThisSession)
        {
            return false;
        }
        _HasShownComboOfferThisSession = true;
        return true;
    }

    /// <summary>
    /// Once a session, for a player signed in to Facebook: tokens are given to Facebook friends.
    /// </summary>
    public bool IsTimeToShowRezGive()
    {
        if (_HasShownRezGiveThisSession || !NORVEVOFacebookManager.Instance.IsSignedIn)
        {
            return false;
        }
        _HasShownRezGiveThisSession = true;
        return true;
    }

    public void SetHasSeenIntroFacebookPopup()
    {
        HasSeenIntroFacebookPopup = true;
    }

    public void SetFacebookData(string inId, string inName, string inFirstName, string inLastName, string inGender, string inEmail)
    {
        FacebookId = inId;
        FacebookName = inName;
        FacebookGender = inGender;
        FacebookEmail = inEmail;
        _AccountData.FacebookId = inId;
    }

    /// <summary>
    /// Asks Facebook for the user's data when signed in and none is cached yet; the answer comes
    /// back through SetFacebookData.
    /// </summary>
    public void CacheFacebookDataIfNecessary()
    {
        if (string.IsNullOrEmpty(FacebookId) && NORVEVOFacebookManager.Instance.IsSignedIn)
        {
            NORVEVOFacebookManager.Instance.CacheUserInfo();
        }
    }

    public void RecordNewRankOnLeaderboard(int inRank)
    {
        LeaderboardRank = inRank;
    }
    #endregion
}
