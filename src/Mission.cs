using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Mission
{
    [System.Serializable]
    public class Objective
    {
        public enum ObjectiveType
        {
            CratesKilled,
            Resurrections,
            GamesPlayed,
            Distance,
            Avoid,
            Combo
        }

        public enum ComparisonOperator
        {
            EqualTo,
            GreaterThan,
            GreaterThanOrEqualTo,
            LessThan,
            LessThanOrEqualTo
        }

        public ObjectiveType Type;
        public ComparisonOperator Comparison = ComparisonOperator.GreaterThanOrEqualTo;
        public int Goal;

        public bool IsComplete(int inValue)
        {
            switch (Comparison)
            {
                case ComparisonOperator.EqualTo: return inValue == Goal;
                case ComparisonOperator.GreaterThan: return inValue > Goal;
                case ComparisonOperator.GreaterThanOrEqualTo: return inValue >= Goal;
                case ComparisonOperator.LessThan: return inValue < Goal;
                default: return inValue <= Goal;
            }
        }
    }

    public string ID;
    public string Name;
    /// <summary>
    /// A format string: argument i is the goal of objective i.
    /// </summary>
    public string Description;
    public Texture2D Icon;
    public MissionDifficulty Difficulty;
    /// <summary>
    /// XP awarded on completion.
    /// </summary>
    public int Value = 1;
    /// <summary>
    /// Coins to skip it.
    /// </summary>
    public int Cost;
    /// <summary>
    /// Cumulative missions keep their values from one game to the next.
    /// </summary>
    public bool Cumulative;
    public List<Objective> ObjectiveList = new List<Objective>();
}
