/*
 * Draws the daily mission toast with Unity's immediate-mode GUI. InitText builds the localized
 * text and a shadow copy without color tags from the handler's current mission and the saved
 * progress. It must run before DoGUI to show fresh text. DoGUI reads the current mission on each
 * call to choose the icon, but its text comes only from InitText.
 */
using UnityEngine;

[System.Serializable]
public class DailyMissionToast 
{
	// PUBLIC

	// fields
	
	// FIELDS/PROPERTIES - Exposed in Editor
	[SerializeField]
	Rect _MissionIconRect = new Rect(0, 0, 32, 32);
	[SerializeField]
	Rect _MissionFrameRect = new Rect(0, 0, 96, 98);
	[SerializeField]
	Rect _MissionRect = new Rect(0, 0, 400, 200);
	[SerializeField]
	Texture2D _MissionFrameTexture;
	[SerializeField]
	GUIStyle _MissionStyle;
	[SerializeField]
	Texture2D _CheckMarkIcon;
	[SerializeField]
	Texture2D _CompletedMissionIcon;
	[SerializeField]
	Vector2 _MissionShadowOffset = new Vector2(2f, 2f);
	
	[SerializeField]
	Rect _MissionBackgroundRect = new Rect(0, 0, 100f, 100f);
	
	// properties


	// FIELDS/PROPERTIES - Internal
	string _MissionDescription;
	string _MissionDescriptionShadow;
	
	// METHODS
	
	// view
	public void DoGUI(Vector2 inOffset)
	{
		DailyMissionTable.DailyMission dailyMission = DailyMissionHandler.Instance.CurrentMission;
		Rect offsetRect;
		
		offsetRect = UIUtils.GetOffsetRect(_MissionBackgroundRect, inOffset);
		SharedUI.Instance.DrawVellum(offsetRect);
		
		offsetRect = UIUtils.GetOffsetRect(_MissionRect, inOffset);
		UIUtils.LabelWithDropShadow(offsetRect, _MissionDescription, _MissionDescriptionShadow, _MissionStyle, _MissionShadowOffset);
		

		Rect iconRect = UIUtils.GetOffsetRect(_MissionIconRect, inOffset);
		
		if(dailyMission != null)
		{
			GUI.DrawTexture(iconRect, dailyMission._MissionIcon, ScaleMode.ScaleToFit);
		}
		else if(DailyMissionHandler.Instance.CompletedDailyMissionThisSession)
		{
			// Once the mission is cleared after completion, the completed icon is shown with the
			// checkmark drawn on top in the same rect.
			GUI.DrawTexture(iconRect, _CompletedMissionIcon, ScaleMode.ScaleToFit);
			GUI.DrawTexture(iconRect, _CheckMarkIcon, ScaleMode.ScaleToFit);
		}
		
		// Drawn last so the frame lies over the icon.
		Rect frameRect = UIUtils.GetOffsetRect(_MissionFrameRect, inOffset);
		GUI.DrawTexture(frameRect, _MissionFrameTexture);
	}
	
	#region Stuff That Can Change
	public void InitText()
	{
		DailyMissionTable.DailyMission dailyMission = DailyMissionHandler.Instance.CurrentMission;
		
		if(dailyMission != null)
		{
			// With 5 targets and progress 4 this is 1, shown in the colored line after the
			// description.
			int progressRemaining = dailyMission._MissionTargets.Count - PersistentPlayerData.Instance.DailyMissionProgress;
	
			// The color tag wraps only the count line, and the shadow copy made below strips it.
			_MissionDescription = 
				LM.Localize(dailyMission._MissionDescription) + "\n" + "<color=#f5e82eff>" + LM.Localize("Only") + " " + progressRemaining + " " + LM.Localize("left to go!") + "</color>";
		}
		else if(DailyMissionHandler.Instance.CompletedDailyMissionThisSession)
		{
			_MissionDescription = LM.Localize("Congratulations on completing the Daily Mission!");
		}
		
		_MissionDescriptionShadow = UIUtils.GetWithoutColorTags(_MissionDescription);
	}
	#endregion
}
