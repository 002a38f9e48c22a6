/*
 * ScriptableObject asset that holds notification definitions, each with a delay in days and a list
 * of description and reward options. Instance loads the asset from Resources by name on first
 * access, and OnEnable builds lookup tables from the serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationManager : ScriptableObject 
{
    [System.Serializable]
    public class LocalNotificationDetail
    {
        public string Description;
        public GameObject Reward;
    }

    [System.Serializable]
    public class LocalNotificationInfo
    {
        public double DaysToNotification;
        public List<LocalNotificationDetail> DetailOptions = new List<LocalNotificationDetail>();
        public Dictionary<string, GameObject> RewardByDescription = new Dictionary<string, GameObject>();

        public LocalNotificationDetail GetRandomNotification()
        {
            // Random.Range with integers excludes its upper bound, so any index from 0 to Count -
            // 1 can be chosen; the list must hold at least one option.
            return DetailOptions[UnityEngine.Random.Range(0, DetailOptions.Count)];
        }

        public void CreateRewardDictionary()
        {
            foreach(LocalNotificationDetail detail in DetailOptions)
            {
                // Dictionary.Add throws on a repeated key, so descriptions must be unique within
                // one notification.
                RewardByDescription.Add(detail.Description, detail.Reward);
            }
        }
    }

    [SerializeField]
    private List<LocalNotificationInfo> _Notifications = new List<LocalNotificationInfo>();

    private Dictionary<string, LocalNotificationInfo> _NotificationByDay = new Dictionary<string, LocalNotificationInfo>();

    private static LocalNotificationManager _Instance = null;
    public static LocalNotificationManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load("LocalNotificationManager") as LocalNotificationManager;
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Calling this through Instance is enough to make the getter load the asset.
    /// </summary>
    public void EnsureLoaded()
    {
        
    }

    void OnEnable()
    {
        foreach(LocalNotificationInfo info in _Notifications)
        {
            info.CreateRewardDictionary();
            // Notifications are keyed by their day count as text, so two entries with the same
            // DaysToNotification make Add throw.
            _NotificationByDay.Add(info.DaysToNotification.ToString(), info);
        }
    }

    public void SchedueleAllLocalNotifications()
    {
    }

    public void Update()
    {
    }
}
