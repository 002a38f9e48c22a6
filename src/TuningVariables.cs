/*
 * Instance loads the tuning asset from Resources on first access and keeps it; the values are set
 * on that asset, and this code only holds them.
 */
using UnityEngine;

/// <summary>
/// The game's tunable numbers and switches, from Resources/TuningVariables.
/// </summary>
public class TuningVariables : ScriptableObject
{
    private static TuningVariables _Instance;
    public static TuningVariables Instance
    {
        get
        {
            // A missing asset leaves Instance null, and each later access tries the load again.
            if (_Instance == null)
                _Instance = Resources.Load("TuningVariables", typeof(TuningVariables)) as TuningVariables;
            return _Instance;
        }
    }

    public float ChanceOfAdAtSessionStart;
    public float DelayTillAdOnMainMenu;
    public int MinLevelIndexForAds;
    public int MaxVideosPerItemPerDay;
    public bool IsIAPAllowed;
    public bool IsVideoAdAllowed;
    public bool ShouldShowFreeStuffMenu;
    public bool ShouldShowMoreApps;
    public bool ShouldShowVideoForRez;
}
