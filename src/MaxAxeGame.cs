using UnityEngine;

/// <summary>
/// The game scene: its player and HUD, the active missions' game start, and the daily mission
/// targets placed among the scene's crates.
/// </summary>
public class MaxAxeGame : MonoBehaviour
{
    public const string ScoreLeaderboardName = "HighScores";

    private static MaxAxeGame _Instance = null;

    [SerializeField]
    private Player _Player;
    [SerializeField]
    private HUD _HUD;

    public static MaxAxeGame Instance
    {
        get { return _Instance; }
    }

    public Player Player
    {
        get { return _Player; }
    }

    public HUD HUD
    {
        get { return _HUD; }
    }

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        MissionEventHandler.Instance.HandleNewGameStarting();
        // The crates laid out in the level are the ones a daily mission target may replace.
        foreach (CrateGeneric crate in FindObjectsOfType<CrateGeneric>())
        {
            DailyMissionHandler.Instance.PendingDailyMissionTargets.Add(crate.gameObject);
        }
    }

    void Update()
    {
        if (!GameClock.Instance.IsPaused)
        {
            DailyMissionHandler.Instance.Update();
        }
    }

    void OnDestroy()
    {
        if (_Instance == this)
        {
            _Instance = null;
        }
    }

    public void SendEndGameEvent()
    {
        Analytics.Instance.SendEvent("End Game", "Score", (int)_Player.Score, "Coins", _Player.CoinCount, "Level", PersistentPlayerData.Instance.PlayerLevelNum);
    }

    /// <summary>
    /// The player stays dead: the game ends and its wrap-up takes the revive menu's place.
    /// </summary>
    public void ShowMenuPostRezOption()
    {
        SendEndGameEvent();
        MissionEventHandler.Instance.HandleSessionEnded();
        MenuManager.Instance.SetTopMenu("WrapUpMenu", MenuTransitionType.ScrollInFromRight, BaseMenu.DefaultMenuTransitionTime);
    }
}
