using UnityEngine;

/// <summary>
/// A styled IMGUI button with an optional icon and a content label (text and image) over it.
/// Rects are in the owner's space; DoGUI's offset moves them all.
/// </summary>
[System.Serializable]
public class PrettyButton
{
	public Rect ButtonRect = new Rect(220.0f, 820.0f, 200.0f, 100.0f);

	public GUIStyle ButtonStyle;

	public string Text = string.Empty;

	public bool ShouldLocalize = true;

	public Rect IconRect;

	public Texture2D IconTexture;

	public Rect ContentRect = new Rect(220.0f, 820.0f, 200.0f, 100.0f);

	public GUIStyle ContentStyle;

	public string ContentText = string.Empty;

	public Texture2D ContentImage;

	public bool IsDisabled;

	public bool DoGUI()
	{
		return DoGUI(Vector2.zero);
	}

	/// <summary>
	/// True when the button was clicked; a disabled button is drawn but takes no click.
	/// </summary>
	public bool DoGUI(Vector2 inOffset)
	{
		string text = ShouldLocalize && !string.IsNullOrEmpty(Text) ? LM.Localize(Text) : Text;
		bool wasEnabled = GUI.enabled;
		GUI.enabled = wasEnabled && !IsDisabled;
		bool isClicked = GUI.Button(UIUtils.GetOffsetRect(ButtonRect, inOffset), text ?? string.Empty, ButtonStyle);
		GUI.enabled = wasEnabled;
		if (IconTexture != null && IconRect.width > 0.0f)
		{
			GUI.DrawTexture(UIUtils.GetOffsetRect(IconRect, inOffset), IconTexture, ScaleMode.ScaleToFit);
		}
		if (!string.IsNullOrEmpty(ContentText))
		{
			string contentText = ShouldLocalize ? LM.Localize(ContentText) : ContentText;
			GUI.Label(UIUtils.GetOffsetRect(ContentRect, inOffset), new GUIContent(contentText, ContentImage), ContentStyle);
		}
		return isClicked;
	}
}
