/*
 * Tracks one mission in progress: a counter per objective, the day it was activated and a sticky
 * completion flag. Values runs parallel to Mission.ObjectiveList, so index i always pairs with
 * objective i, and IsComplete, GetValueAsDescripton and the reset helper all rely on that pairing.
 * The game start and end hooks zero the counters of non-cumulative missions, and GetAsJSON saves
 * the mission by Id so it can be looked up again.
 */
using System.Collections.Generic;
using SimpleJSON;
using System;

public class ActiveMissionData
{
    public ActiveMissionData(Mission inMission)
    {
        this.Mission = inMission;
        int objectiveCount = inMission.ObjectiveList.Count;
        Values = new List<int>(objectiveCount);
        for (int i = 0; i < objectiveCount; i++)
        {
            Values.Add(0);
        }
        // Only the UTC day of the month (1 to 31) is kept, not a full date.
        DayOfActivation = DateTime.UtcNow.Day;
        // Called for its side effect: objectives that zero counters already satisfy mark the
        // mission complete at once.
        IsComplete();
    }

    public ActiveMissionData(JSONClass inJSON)
    {
        JSONUtils.LoadFieldsAndPropertiesFromJSON<ActiveMissionData>(this, inJSON);
    }
    
    public Mission Mission { get; private set; }
    public List<int> Values { get; private set; }
    public int DayOfActivation { get; private set; }
    public bool IsCachedComplete { get; private set; }

    public string Id 
    {
        get { return Mission.ID; }
        // Assigning an Id replaces Mission with whatever MissionManager returns for that id.
        set { Mission = MissionManager.Instance.GetMissionByID(value); }
    }

    public SimpleJSON.JSONClass GetAsJSON()
    {
        JSONClass json = new JSONClass();
        json["Id"] = Id;
        JSONArray values = new JSONArray();
        for(int i = 0; i < Values.Count; i++)
        {
            values.Add(new JSONData(Values[i]));
        }
        json["Values"] = values;
        json["DayOfActivation"] = new JSONData(DayOfActivation);
        json["IsCachedComplete"] = new JSONData(IsCachedComplete);
        return json;
    }

    public void ForceComplete()
    {
        IsCachedComplete = true;
    }

    public void HandleNewGameStarting()
    {
        ResetValuesIfNonCumulative();
    }

    public void HandleGameEnded()
    {
        ResetValuesIfNonCumulative();
    }

    /// <summary>
    /// Copies array entries into Values in order and stops once Values is full; extra entries are
    /// ignored, and if the array is shorter the remaining counters keep their values.
    /// </summary>
    public void LoadOldStyleValues(JSONArray inValueArray)
    {
        int i = 0;
        int count = Values.Count;
        foreach(JSONNode node in inValueArray)
        {
            if (i < count)
            {
                Values[i] = node.AsInt;
                i++;
            }
            else
            {
                break;
            }
        }
    }

    public void LoadOldStyleActivationDay(int inDay)
    {
        DayOfActivation = inDay;
    }

    public bool IsComplete()
    {
        // Once complete, a mission stays complete; zeroing the counters does not clear this flag.
        if(IsCachedComplete) return true;
        List<Mission.Objective> objectives = Mission.ObjectiveList;
        for (int j = objectives.Count, i =0; i < j; ++i)
        {
            Mission.Objective objective = objectives[i];
            if (!objective.IsComplete(Values[i]))
            {
                return false;
            }
        }
        IsCachedComplete = true;
        return true;
    }

    public string GetValueAsDescripton()
    {
        string returnString = string.Empty;
        for (int i = 0; i < Mission.ObjectiveList.Count; i++)
        {
            Mission.Objective objective = Mission.ObjectiveList[i];
            int value = Values[i];
            if (objective.Type == Mission.Objective.ObjectiveType.Avoid ||
                objective.Type == Mission.Objective.ObjectiveType.Combo)
            {
                continue;
            }
            if (returnString != string.Empty)
            {
                returnString += ",";
            }
            // Here goal means the amount still needed. Example: goal 10 with GreaterThan and value
            // 4 gives 10 - 4 + 1 = 7, because the value must reach 11; LessThan with the same
            // numbers gives 10 - 4 - 1 = 5. Negative results are clamped to 0 below.
            int goal = 0;
            switch (objective.Comparison)
            {
                case Mission.Objective.ComparisonOperator.GreaterThan:
                    goal = objective.Goal - value + 1;
                    break;
                case Mission.Objective.ComparisonOperator.EqualTo:
                case Mission.Objective.ComparisonOperator.GreaterThanOrEqualTo:
                case Mission.Objective.ComparisonOperator.LessThanOrEqualTo:
                    goal = objective.Goal - value;
                    break;
                case Mission.Objective.ComparisonOperator.LessThan:
                    goal = objective.Goal - value - 1;
                    break;
            }
            goal = UnityEngine.Mathf.Max(goal, 0);
            string formattedValue = goal.ToString();
            if (objective.Type == Mission.Objective.ObjectiveType.Distance)
            {
                formattedValue += LM.Localize("M");
            }
            // Each entry starts with a space, and entries after the first are preceded by a comma,
            // giving for example " 7 to go, 3M to go" with localized words.
            returnString = returnString + " " + formattedValue + " " + LM.Localize("to go");
        }
        return returnString;
    }

    private void ResetValuesIfNonCumulative()
    {
        if (!Mission.Cumulative)
        {
            for (int i = 0, count = Values.Count; i < count; i++)
            {
                Values[i] = 0;
            }
        }
    }
}
