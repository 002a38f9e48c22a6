using System;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// The active missions in a column, each with its skip button while it is not complete.
/// </summary>
[Serializable]
public class MissionsMenu
{
	[SerializeField]
	private Vector2 _FirstMissionOffset = new Vector2(40.0f, 280.0f);

	public void DoGUI(Action<Mission> inOnSkipMission)
	{
		MissionDisplay missionDisplay = SharedUI.Instance.MissionDisplay;
		ReadOnlyCollection<Mission> activeMissions = PersistentPlayerData.Instance.ActiveMissions;
		for (int i = 0; i < activeMissions.Count; ++i)
		{
			Mission mission = activeMissions[i];
			bool isComplete = mission != null && PersistentPlayerData.Instance.IsMissionComplete(mission.ID);
			Vector2 offset = _FirstMissionOffset + new Vector2(0.0f, missionDisplay.GetVerticalOffsetOfMission(i));
			missionDisplay.DoGUI(offset, i, mission, isComplete, 0, false, inOnSkipMission);
		}
	}
}
