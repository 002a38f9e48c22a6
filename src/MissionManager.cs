using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class MissionManager : ScriptableObject
{
    [SerializeField]
    private List<Mission> _Missions = new List<Mission>();

    private static MissionManager _Instance = null;
    public static MissionManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load("MissionManager") as MissionManager;
            }
            return _Instance;
        }
    }

    public Mission GetMissionByID(string inID)
    {
        return _Missions.Find(mission => mission.ID == inID);
    }

    /// <summary>
    /// The missions of a difficulty come round in turn: the first one after the last active one
    /// of that difficulty that is not active itself, or null when all are active. inReplaced, the
    /// mission leaving its slot, is free to come round again.
    /// </summary>
    public Mission GetNextMissionOfDifficulty(MissionDifficulty inDifficulty, Mission inReplaced = null)
    {
        List<Mission> missions = _Missions.FindAll(mission => mission.Difficulty == inDifficulty);
        ReadOnlyCollection<Mission> activeMissions = PersistentPlayerData.Instance.ActiveMissions;
        int start = 0;
        foreach (Mission active in activeMissions)
        {
            start = Mathf.Max(start, missions.IndexOf(active) + 1);
        }
        for (int i = 0; i < missions.Count; i++)
        {
            Mission mission = missions[(start + i) % missions.Count];
            if (!activeMissions.Contains(mission) || mission == inReplaced)
            {
                return mission;
            }
        }
        return null;
    }
}
