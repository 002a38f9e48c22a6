/*
 * Draws the daily mission panel with Unity's immediate-mode GUI and caches its text.
 * CacheDailyMissionDescription reads the handler's current mission, its session completion flag
 * and the saved progress, then builds a localized description and a shadow copy without color
 * tags. DoGUI repeats those reads on every call and recaches when any of them differs from the
 * cached values. It then draws the background, label, icon and frame, and draws nothing until the
 * player has unlocked the daily mission.
 */
using UnityEngine;

[System.Serializable]
public class DailyMissionDisplay
{
	// PUBLIC

	// fields
	
	// FIELDS/PROPERTIES - Exposed in Editor
	[SerializeField]
	Rect _MissionIconRect =new Rect(0, 0, 32, 32);
	[SerializeField]
	Rect _MissionFrameRect = new Rect(0, 0, 96, 98);
	[SerializeField]
	Rect _MissionRect = new Rect(0, 0, 400, 200);
	[SerializeField]
	Texture2D _MissionFrameTexture;
	[SerializeField]
	Texture2D _CheckMarkIcon;
	[SerializeField]
	GUIStyle _MissionStyle;
	[SerializeField]
	Vector2 _MissionShadowOffset = new Vector2(2f, 2f);
	[SerializeField]
	Texture2D _NoMissionIcon;
	[SerializeField]
	Rect _MissionBackgroundRect = new Rect(0, 0, 100f, 100f);
	
	// properties
	
	
	// FIELDS/PROPERTIES - Internal
	string _MissionDescription;
	string _MissionDescriptionShadow;
	
	DailyMissionTable.DailyMission _CachedDailyMission;
	
	bool _CachedDidCompleteDailyMissionThisSession;
	
	int _CachedDailyMissionProgressLeft;
	
	// METHODS


	// view
	#region drawing
	#region Things That Can Change
	public void CacheDailyMissionDescription()
	{
		_CachedDidCompleteDailyMissionThisSession = DailyMissionHandler.Instance.CompletedDailyMissionThisSession;
		_CachedDailyMission = DailyMissionHandler.Instance.CurrentMission;
		// When there is no mission this stays zero, which matches the zero DoGUI computes in the
		// same case, so the change check there does not recache on every call.
		_CachedDailyMissionProgressLeft = 0;
		if(_CachedDailyMission != null)
		{
			// With 5 targets and saved progress 2 this gives 3. That count and the localized
			// mission description are the two format arguments.
			_CachedDailyMissionProgressLeft = _CachedDailyMission._MissionTargets.Count - PersistentPlayerData.Instance.DailyMissionProgress;
			_MissionDescription = string.Format(LM.Localize("Shrooms left to go"), LM.Localize(_CachedDailyMission._MissionDescription), _CachedDailyMissionProgressLeft);
		}
		else if(_CachedDidCompleteDailyMissionThisSession)
		{
			_MissionDescription = LM.Localize("Congratulations on completing the Daily Mission!");
		}
		else
		{
			// With no mission and none completed this session, the text is the countdown to the
			// next mission.
			_MissionDescription = GetNextDailyMissionTimeDescription ();
		}
		
		// Color tags are stripped for the shadow copy, which is passed to LabelWithDropShadow
		// together with the tagged text.
		_MissionDescriptionShadow = UIUtils.GetWithoutColorTags(_MissionDescription);
	}

	
	string GetNextDailyMissionTimeDescription()
	{
		string timeUntilTomorrow = UIUtils.GetTimeUntilTomorrow();
		int nextMissionValue = DailyMissionHandler.Instance.NextMissionValue;
		string nextMissionDescription;
		// A positive value means the reward table has an entry for the next streak day, so the
		// reward amount is shown with the countdown.
		if(nextMissionValue > 0)
		{
			nextMissionDescription = 
				string.Format(LM.Localize("Next Daily Challenge with missionValue"), timeUntilTomorrow, nextMissionValue);
		}
		else
		{
			nextMissionDescription = string.Format(
				LM.Localize("Next Daily Challenge"), timeUntilTomorrow);
		}
		
		return nextMissionDescription;
	}
	#endregion
	
	
	public void DoGUI(Vector2 inOffset)
	{
		if(!PersistentPlayerData.Instance.HasUnlockedDailyMission)
		{
			return;
		}
		
		Rect offsetRect;
		int cachedProgressRemaining = 
			_CachedDailyMission != null ? _CachedDailyMission._MissionTargets.Count - PersistentPlayerData.Instance.DailyMissionProgress : 0;
		
		// Missions are compared by reference. Completing a mission clears it in the handler and
		// sets the session flag, so either change triggers a recache.
		if(_CachedDailyMissionProgressLeft != cachedProgressRemaining
		   || _CachedDailyMission != DailyMissionHandler.Instance.CurrentMission
		   || _CachedDidCompleteDailyMissionThisSession != DailyMissionHandler.Instance.CompletedDailyMissionThisSession)
		{
			// Cached stuff changed, hence it should be recached.
			CacheDailyMissionDescription();
		}
		
		// Every rect is shifted by the same inOffset, so the whole panel moves as one.
		offsetRect = UIUtils.GetOffsetRect(_MissionBackgroundRect, inOffset);
		SharedUI.Instance.DrawVellum(offsetRect);
		
		offsetRect = UIUtils.GetOffsetRect(_MissionRect, inOffset);
		UIUtils.LabelWithDropShadow(offsetRect, _MissionDescription, _MissionDescriptionShadow, _MissionStyle, _MissionShadowOffset);

		Rect iconRect = UIUtils.GetOffsetRect(_MissionIconRect, inOffset);
		
		if(_CachedDailyMission != null)
		{
			GUI.DrawTexture(iconRect, _CachedDailyMission._MissionIcon, ScaleMode.ScaleToFit);
			
			if(_CachedDidCompleteDailyMissionThisSession)
			{
				// The checkmark uses the icon rect and is drawn over the mission icon.
				GUI.DrawTexture(iconRect, _CheckMarkIcon, ScaleMode.ScaleToFit);
			}
		}
		else
		{
			GUI.DrawTexture(iconRect, _NoMissionIcon, ScaleMode.ScaleToFit);
		}
		
		// Drawn last so that, with call-order drawing, the frame lies over the icon.
		Rect frameRect = UIUtils.GetOffsetRect(_MissionFrameRect, inOffset);
		GUI.DrawTexture(frameRect, _MissionFrameTexture);
	}
	#endregion


	// subroutines
	
}
