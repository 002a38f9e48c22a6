/// <summary>
/// Turns game events into progress on the active missions' objectives.
/// </summary>
public class MissionEventHandler
{
    private static MissionEventHandler _Instance = null;

    /// <summary>
    /// Created on first use; it holds no state, since all progress lives in the saved player data's
    /// mission slots.
    /// </summary>
    public static MissionEventHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new MissionEventHandler();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// The crate is not inspected: every kill adds one to each CratesKilled objective.
    /// </summary>
    public void HandleGenericCrateKilled(CrateGeneric inCrate)
    {
        AdvanceObjectives(Mission.Objective.ObjectiveType.CratesKilled, 1);
    }

    public void HandleResurrectionPurchased()
    {
        AdvanceObjectives(Mission.Objective.ObjectiveType.Resurrections, 1);
    }

    /// <summary>
    /// Counts the game, then non-cumulative missions start again from zero; completed ones stay
    /// complete.
    /// </summary>
    public void HandleSessionEnded()
    {
        // The game is counted before the values reset, so a GamesPlayed goal reached by this very
        // game still completes its mission.
        AdvanceObjectives(Mission.Objective.ObjectiveType.GamesPlayed, 1);
        foreach (ActiveMissionData data in PersistentPlayerData.Instance.MissionDataTracker.ActiveMissionData)
        {
            if (data != null)
            {
                data.HandleGameEnded();
            }
        }
        // Progress from AdvanceObjectives is only written to disk here or after a skip, never on
        // each event.
        PersistentPlayerData.Instance.Save();
    }

    public void HandleNewGameStarting()
    {
        foreach (ActiveMissionData data in PersistentPlayerData.Instance.MissionDataTracker.ActiveMissionData)
        {
            if (data != null)
            {
                data.HandleNewGameStarting();
            }
        }
    }

    /// <summary>
    /// The skip is paid for by the caller; the mission counts as complete from now on.
    /// </summary>
    public void SkipMission(Mission inMission)
    {
        foreach (ActiveMissionData data in PersistentPlayerData.Instance.MissionDataTracker.ActiveMissionData)
        {
            // Missions are compared by reference, so the Mission object must be the one in the
            // slot; a mission in two slots completes in both.
            if (data != null && data.Mission == inMission)
            {
                data.ForceComplete();
            }
        }
        PersistentPlayerData.Instance.Save();
    }

    private void AdvanceObjectives(Mission.Objective.ObjectiveType inType, int inAmount)
    {
        foreach (ActiveMissionData data in PersistentPlayerData.Instance.MissionDataTracker.ActiveMissionData)
        {
            // Empty slots and complete missions take no more progress.
            if (data == null || data.IsComplete())
            {
                continue;
            }
            // Every objective of that type advances, even several in one mission: a mission with
            // CratesKilled objectives at 0 and 2 gets +1 on both per kill.
            for (int i = 0; i < data.Mission.ObjectiveList.Count; i++)
            {
                if (data.Mission.ObjectiveList[i].Type == inType)
                {
                    data.Values[i] += inAmount;
                }
            }
            data.IsComplete();
        }
    }
}
