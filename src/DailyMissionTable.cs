/*
 * An asset that holds the daily missions and the reward amount for each streak day, with a linear
 * lookup of a mission by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyMissionTable : ScriptableObject 
{
	// PUBLIC

	// fields
	public List<DailyMission> _DailyMissions;
	
	public List<int> ConsecutiveDaysPlayedRewardAmount;

	
	// METHODS

	// subroutines

	
	// view
	
	
	// inner types
	[System.Serializable]
	public class DailyMission
	{
		public string _MissionName;
		
		public List<DailyMissionTarget> _MissionTargets;
		
		public Texture2D _MissionIcon;
	
		/// <summary>
		/// The handler's Update compares this with Random.value, so 1.0 replaces a pending target
		/// on every pass.
		/// </summary>
		public float _PercentChanceOfReplacement = 1.0f;
		
		public string _MissionDescription = "Daily Mission Description";
		
	}
	
	// METHODS
	
	
	// constructor(s)

	// properties(s)
	
	
	// X METHODS
	public DailyMission GetMissionByName(string inMissionName)
	{
		for (int i = 0; i < _DailyMissions.Count; i++)
		{
			// The first match is returned, and no match returns null.
			if (_DailyMissions[i]._MissionName == inMissionName)
			{
				return _DailyMissions[i];
			}
		}
		
		return null;
	}
	
}
