/*
 * Draws one mission row with immediate-mode GUI at a given offset. Every rect and the first bone
 * centre are relative to the row's top-left corner; GetOffsetRect shifts them by inOffset. Callers
 * space rows using GetVerticalOffsetOfMission. DoGUI draws the tinted background, then the icon
 * and check mark, the title, the description, the bones and the skip button. It places the bones
 * through GetBonePose.
 */
using System;
using UnityEngine;

/// <summary>
/// One row per active mission: icon, title, description and a bone per XP point the mission is
/// worth. Bones already credited to the player's level are drawn empty.
/// </summary>
[Serializable]
public class MissionDisplay
{
	[SerializeField]
	private float _MissionSpacing = 200.0f;

	[SerializeField]
	private Rect _BackgroundRect = new Rect(0.0f, 0.0f, 560.0f, 190.0f);

	[SerializeField]
	private Rect _IconRect = new Rect(15.0f, 15.0f, 90.0f, 90.0f);

	[SerializeField]
	private Rect _TitleRect = new Rect(120.0f, 10.0f, 420.0f, 50.0f);

	[SerializeField]
	private Rect _DescriptionRect = new Rect(120.0f, 60.0f, 420.0f, 70.0f);

	[SerializeField]
	private GUIStyle _TitleStyle;

	[SerializeField]
	private GUIStyle _DescriptionStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	[SerializeField]
	private Vector2 _FirstBoneCenter = new Vector2(140.0f, 155.0f);

	[SerializeField]
	private float _BoneSpacing = 50.0f;

	[SerializeField]
	private float _BoneHalfSize = 20.0f;

	[SerializeField]
	private float _BoneRotation = -30.0f;

	[SerializeField]
	private Texture2D _EmptyBoneTexture;

	[SerializeField]
	private Texture2D _CheckMarkTexture;

	[SerializeField]
	private Color _HighlightColor = new Color(1.0f, 0.9f, 0.5f, 1.0f);

	[SerializeField]
	private PrettyButton _SkipButton = new PrettyButton { ButtonRect = new Rect(420.0f, 130.0f, 130.0f, 55.0f), Text = "Skip" };

	public Texture2D BoneIcon;

	public float GetVerticalOffsetOfMission(int inMissionIndex)
	{
		// Rows stack downward: with the default spacing of 200, row 2 sits 400 below row 0.
		return inMissionIndex * _MissionSpacing;
	}

	/// <summary>
	/// Where bone inBoneIndex of the row drawn at inOffset sits.
	/// </summary>
	public void GetBonePose(Vector2 inOffset, int inMissionValue, int inBoneIndex, out Vector2 outCenter, out float outRotation, out float outHalfSize)
	{
		// Bones run rightward from _FirstBoneCenter, and the index is clamped to the last bone.
		// With a value of 3 and a spacing of 50, bone 1 sits at x 190 and bone 5 at x 240, the
		// same place as bone 2.
		outCenter = inOffset + _FirstBoneCenter + new Vector2(_BoneSpacing * Mathf.Min(inBoneIndex, inMissionValue - 1), 0.0f);
		outRotation = _BoneRotation;
		outHalfSize = _BoneHalfSize;
	}

	/// <summary>
	/// An empty slot (null mission) draws only its background. The skip button shows for a mission
	/// not yet complete while inOnSkipMission is set.
	/// </summary>
	public void DoGUI(Vector2 inOffset, int inMissionIndex, Mission inMission, bool inIsComplete, int inXPAlreadyAwarded, bool inIsHighlighted, Action<Mission> inOnSkipMission)
	{
		Color previousColor = GUI.color;
		if (inIsHighlighted)
		{
			GUI.color = _HighlightColor;
		}
		SharedUI.Instance.DrawTintedBackground(UIUtils.GetOffsetRect(_BackgroundRect, inOffset));
		// The colour is restored here, so only the background takes the highlight tint.
		GUI.color = previousColor;
		if (inMission == null)
		{
			return;
		}

		GUI.DrawTexture(UIUtils.GetOffsetRect(_IconRect, inOffset), inMission.Icon, ScaleMode.ScaleToFit);
		if (inIsComplete)
		{
			GUI.DrawTexture(UIUtils.GetOffsetRect(_IconRect, inOffset), _CheckMarkTexture, ScaleMode.ScaleToFit);
		}
		// The goals are boxed into an object array so string.Format uses them as its argument
		// list. The description may reference only indices below the objective count.
		object[] goals = new object[inMission.ObjectiveList.Count];
		for (int i = 0; i < goals.Length; ++i)
		{
			goals[i] = inMission.ObjectiveList[i].Goal;
		}
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_TitleRect, inOffset), LM.Localize(inMission.Name), _TitleStyle, _ShadowOffset);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_DescriptionRect, inOffset), string.Format(LM.Localize(inMission.Description), goals), _DescriptionStyle, _ShadowOffset);

		for (int i = 0; i < inMission.Value; ++i)
		{
			Vector2 center;
			float rotation, halfSize;
			GetBonePose(inOffset, inMission.Value, i, out center, out rotation, out halfSize);
			// For example, with a value of 3 and 1 XP awarded, bone 0 is drawn empty and bones 1
			// and 2 use BoneIcon.
			UIUtils.DrawRotatedTexture(center, rotation, halfSize, i < inXPAlreadyAwarded ? _EmptyBoneTexture : BoneIcon);
		}

		// Because of short-circuit evaluation, the button is not drawn at all for a complete
		// mission or a null callback.
		if (!inIsComplete && inOnSkipMission != null && _SkipButton.DoGUI(inOffset))
		{
			inOnSkipMission(inMission);
		}
	}
}
