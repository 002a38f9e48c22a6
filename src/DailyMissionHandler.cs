/*
 * Tracks the daily mission as a lazily created singleton. The constructor loads the mission table
 * from Resources and compares UTC day numbers saved in PersistentPlayerData. From that it either
 * restores the saved mission by name or rolls a new random one. Each target hit advances the saved
 * progress and shows a toast; when progress equals the mission's target count, the mission is
 * completed, the session flag is set and the current mission is cleared. Update works through the
 * pending target list and may swap one object for the next target prefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyMissionHandler
{
	// PUBLIC
	private static DailyMissionHandler _Instance = null;

	// fields
	public List<GameObject> PendingDailyMissionTargets = new List<GameObject>();
	
	public bool CompletedDailyMissionThisSession = false;

	
	// METHODS
	
	
	// constructor(s)
	private DailyMissionHandler()
	{
		_MissionTable = (DailyMissionTable)Resources.Load("DailyMissionTable", typeof(DailyMissionTable));
		string currentDailyMission = PersistentPlayerData.Instance.CurrentDailyMission;
		DateTime currentTime = DateTime.UtcNow;
		int currentDay = Utils.GetUTCDaysSince1970(currentTime);
		int dayOfLastCompletedMission = PersistentPlayerData.Instance.DayOfLastDailyMissionCompleted;
		// UTC day numbers are compared, which run on across the year end. For example, last
		// completion on 31 December and today on 1 January gives 1.
		int daysSinceMissionCompleted = currentDay - dayOfLastCompletedMission;
		int dayOfLastPlay = PersistentPlayerData.Instance.LastDayPlayed;
		int daysSinceLastPlay = currentDay - dayOfLastPlay;
		
		// With no saved mission name, a new one is rolled only if a day has passed since the last
		// completion. Otherwise the mission stays null and the display shows the countdown.
		if(string.IsNullOrEmpty(currentDailyMission))
		{
			// nothing has attempted to start this.
			if(daysSinceMissionCompleted >= 1)
			{
				StartNewMission();
			}
		}		
		else if(daysSinceLastPlay >= 1)
		{
			StartNewMission();
		}
		else
		{
			// On the same day the saved mission is restored. A name that is not in the table
			// leaves it null.
			_CurrentMission = _MissionTable.GetMissionByName(currentDailyMission);
		}
	}


	
	// properties
	public static DailyMissionHandler Instance
	{
		get 
		{
		if(_Instance == null)
			{
			   // The first access runs the constructor, which reads PersistentPlayerData, so that
			   // data must be usable by then.
			   _Instance = new DailyMissionHandler();
			}
			return _Instance;
		}
	}

	public DailyMissionTable.DailyMission CurrentMission
	{
		get { return _CurrentMission; }
	}

	public int CurrentMissionValue
	{
		get
		{
			// The reward for streak n sits at index n-1. With 5 entries, streak 3 reads index 2,
			// and streak 6 or more returns 0.
			if(_MissionTable.ConsecutiveDaysPlayedRewardAmount.Count <= PersistentPlayerData.Instance.DailyMissionStreak - 1)
			{
				Debug.Log("Daily Mission Reward Amount not set for a streak of " + PersistentPlayerData.Instance.DailyMissionStreak + " days!");
				return 0;
			}

			return _MissionTable.ConsecutiveDaysPlayedRewardAmount[PersistentPlayerData.Instance.DailyMissionStreak - 1];
		}
	}

	public int NextMissionValue
	{
		get
		{
			// The reward for the next day sits at index streak. With 5 entries, streak 3 reads
			// index 3, and streak 5 or more returns 0.
			if(_MissionTable.ConsecutiveDaysPlayedRewardAmount.Count <= PersistentPlayerData.Instance.DailyMissionStreak)
			{
				return 0;
			}
			
			return _MissionTable.ConsecutiveDaysPlayedRewardAmount[PersistentPlayerData.Instance.DailyMissionStreak];
		}
	}
	
	// METHODS
	public void StartNewMission()
	{
		// A streak that has used every reward entry starts over. With 5 entries, streak 5 resets
		// before the new mission is rolled.
		if(PersistentPlayerData.Instance.DailyMissionStreak == _MissionTable.ConsecutiveDaysPlayedRewardAmount.Count)
		{
			PersistentPlayerData.Instance.ResetDailyMissionStreak();
		}
		
		_CurrentMission = GetRandomMission();
		// A later launch restores the mission from this stored name, so names need to be unique in
		// the table.
		PersistentPlayerData.Instance.SetNewDailyMission(_CurrentMission._MissionName);
	}
	
	public DailyMissionTable.DailyMission GetUnplayedDailyMission()
	{
		return null;
	}
	
	public DailyMissionTable.DailyMission GetRandomMission()
	{
		// The integer Range excludes its maximum, so any index of the list can be picked. The list
		// must not be empty.
		int missionIndex = UnityEngine.Random.Range(0, _MissionTable._DailyMissions.Count);
		return _MissionTable._DailyMissions[missionIndex];
	}

	public void HandleDailyMissionTargetHit()
	{
		// Once the mission is completed this session, further hits change nothing.
		if(!CompletedDailyMissionThisSession)
		{
			PersistentPlayerData.Instance.AdvanceDailyMission();
			MaxAxeGame.Instance.HUD.ShowDailyMissionProgressToast();
			CheckCurrentMissionForCompletion();
		}
	}
	
	
	void CheckCurrentMissionForCompletion ( )
	{	
		// Progress grows by one per hit, so with 3 targets the third hit completes the mission.
		if(PersistentPlayerData.Instance.DailyMissionProgress == _CurrentMission._MissionTargets.Count)
		{
			PersistentPlayerData.Instance.CompleteDailyMission();
			CompletedDailyMissionThisSession = true;
			_CurrentMission = null;
		}		
	}

	public DailyMissionTarget GetNextDailyMissionTarget ()
	{
		int dailyMissionProgress = PersistentPlayerData.Instance.DailyMissionProgress;
		// Requires a current mission and saved progress below its target count.
		return _CurrentMission._MissionTargets[dailyMissionProgress];
	}
	
	public void CheatCompleteMission()
	{
		PersistentPlayerData.Instance.CompleteDailyMission();
		CompletedDailyMissionThisSession = true;
		_CurrentMission = null;
	}

	public void Update ()
	{
		// Each pending object gets one chance, because the list is cleared after every pass, even
		// when there is no current mission.
		if(PendingDailyMissionTargets.Count > 0)
		{
			if(_CurrentMission != null)
			{
				// first determine if we want to attempt to replace anything.
				float randomValue = UnityEngine.Random.value;
				// Random.value lies between 0 and 1 inclusive, so a chance of 1.0 always replaces.
				if(randomValue <= _CurrentMission._PercentChanceOfReplacement)
				{
					// select a random target to replace
					int pendingDailyMissionIndex = UnityEngine.Random.Range(0, PendingDailyMissionTargets.Count);
					
					GameObject target = PendingDailyMissionTargets[pendingDailyMissionIndex];
					
					// The replacement is the target at the current progress index, so spawned
					// targets follow the mission's order.
					DailyMissionTarget newDailyMissionTarget = GetNextDailyMissionTarget();
					
					GameObject newTarget = 
						(GameObject)UnityEngine.MonoBehaviour.Instantiate(newDailyMissionTarget.gameObject, target.transform.position, target.transform.rotation);
					
					// The copy takes the original's position, rotation and parent before the
					// original is destroyed.
					newTarget.transform.parent = target.transform.parent;
					
					UnityEngine.MonoBehaviour.Destroy(target);
					
				}
			}
			
			PendingDailyMissionTargets.Clear();
		}
	}
	// FIELDS/PROPERTIES

	// Internal
	DailyMissionTable _MissionTable;
	DailyMissionTable.DailyMission _CurrentMission;
}
