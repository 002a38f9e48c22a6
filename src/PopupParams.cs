using UnityEngine;

/// <summary>
/// The text and behaviour of a popup: header, prompt and up to two options.
/// </summary>
[System.Serializable]
public class PopupParams
{
	public string Header;

	public string HeaderColor;

	public string Prompt;

	public bool ShouldFormatPromptWithTimeUntilTomorrow;

	public Vector3 PositionOverride = Vector3.zero;

	public string Option0;

	public string Option1;

	public bool ShouldPause;

	public bool ShouldDarkenBackground = true;

	public bool ShouldShowDancingArrow;

	public bool ShouldPlaySlideInAudio = true;
}
