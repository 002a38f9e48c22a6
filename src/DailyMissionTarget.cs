/*
 * Reports its own death to the daily mission handler as a hit, whoever caused it.
 */
using UnityEngine;

public class DailyMissionTarget : MonoBehaviour 
{

	// METHODS
	
	public void HandleDying (bool inWasKilledByPlayer)
	{
		DailyMissionHandler.Instance.HandleDailyMissionTargetHit();
	}
}
