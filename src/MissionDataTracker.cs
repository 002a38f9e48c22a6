using SimpleJSON;

/// <summary>
/// The active mission slots; an empty slot, or one whose mission is no longer known, is null.
/// </summary>
public class MissionDataTracker
{
    private const int _MaxActiveMissions = 3;

    public MissionDataTracker()
    {
        ActiveMissionData = new ActiveMissionData[_MaxActiveMissions];
    }

    public MissionDataTracker(JSONArray inJSON) : this()
    {
        for (int i = 0; i < _MaxActiveMissions && i < inJSON.Count; i++)
        {
            JSONClass missionJSON = inJSON[i] as JSONClass;
            ActiveMissionData data = missionJSON != null ? new ActiveMissionData(missionJSON) : null;
            ActiveMissionData[i] = data != null && data.Mission != null ? data : null;
        }
    }

    public ActiveMissionData[] ActiveMissionData { get; private set; }

    public JSONArray GetAsJSON()
    {
        JSONArray json = new JSONArray();
        foreach (ActiveMissionData data in ActiveMissionData)
        {
            json.Add(data != null ? data.GetAsJSON() : null);
        }
        return json;
    }

    /// <summary>
    /// Null when no active mission has that id.
    /// </summary>
    public ActiveMissionData GetActiveMissionData(string inMissionID)
    {
        foreach (ActiveMissionData data in ActiveMissionData)
        {
            if (data != null && data.Mission.ID == inMissionID)
            {
                return data;
            }
        }
        return null;
    }
}
