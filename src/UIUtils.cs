using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Rect arithmetic and drop-shadowed labels for the IMGUI menus.
/// </summary>
public static class UIUtils
{
	private static readonly Regex _ColorTagRegex = new Regex("</?color[^>]*>");

	private static readonly Color _ShadowColor = new Color(0.0f, 0.0f, 0.0f, 0.75f);

	// One black copy of each label style, for the shadows.
	private static readonly ConditionalWeakTable<GUIStyle, GUIStyle> _ShadowStyles = new ConditionalWeakTable<GUIStyle, GUIStyle>();

	public static Rect GetOffsetRect(Rect inRect, Vector2 inOffset)
	{
		return new Rect(inRect.x + inOffset.x, inRect.y + inOffset.y, inRect.width, inRect.height);
	}

	public static Rect GetYOffsetRect(Rect inRect, float inYOffset)
	{
		return new Rect(inRect.x, inRect.y + inYOffset, inRect.width, inRect.height);
	}

	/// <summary>
	/// Scales the rect about its centre.
	/// </summary>
	public static Rect GetScaledUpRect(Rect inRect, float inScale)
	{
		float width = inRect.width * inScale;
		float height = inRect.height * inScale;
		return new Rect(inRect.center.x - width * 0.5f, inRect.center.y - height * 0.5f, width, height);
	}

	/// <summary>
	/// Rich-text color tags removed, so a shadow drawn from the text takes the shadow color.
	/// </summary>
	public static string GetWithoutColorTags(string inText)
	{
		return string.IsNullOrEmpty(inText) ? inText : _ColorTagRegex.Replace(inText, string.Empty);
	}

	public static string GetTimeUntilTomorrow()
	{
		return Utils.GetTimeUntilTomorrow();
	}

	public static void LabelWithDropShadow(Rect inRect, string inText, GUIStyle inStyle, Vector2 inShadowOffset)
	{
		LabelWithDropShadow(inRect, inText, GetWithoutColorTags(inText), inStyle, inShadowOffset);
	}

	public static void LabelWithDropShadow(Rect inRect, string inText, string inShadowText, GUIStyle inStyle, Vector2 inShadowOffset)
	{
		GUI.Label(GetOffsetRect(inRect, inShadowOffset), inShadowText, GetShadowStyle(inStyle));
		GUI.Label(inRect, inText, inStyle);
	}

	/// <summary>
	/// With inIsShadowTextOnly the shadow leaves out the content's image, so only its text casts
	/// a shadow.
	/// </summary>
	public static void LabelWithDropShadow(Rect inRect, GUIContent inContent, GUIStyle inStyle, Vector2 inShadowOffset, bool inIsShadowTextOnly)
	{
		GUIContent shadow = new GUIContent(GetWithoutColorTags(inContent.text), inIsShadowTextOnly ? null : inContent.image);
		GUI.Label(GetOffsetRect(inRect, inShadowOffset), shadow, GetShadowStyle(inStyle));
		GUI.Label(inRect, inContent, inStyle);
	}

	/// <summary>
	/// Draws the label scaled about the rect's centre, font size included.
	/// </summary>
	public static void LabelScaledWithDropShadow(Rect inRect, string inText, GUIStyle inStyle, Vector2 inShadowOffset, float inScale)
	{
		int fontSize = inStyle.fontSize;
		inStyle.fontSize = Mathf.RoundToInt(fontSize * inScale);
		LabelWithDropShadow(GetScaledUpRect(inRect, inScale), inText, inStyle, inShadowOffset * inScale);
		inStyle.fontSize = fontSize;
	}

	/// <summary>
	/// Draws a square texture of the given half size centred on inCenter, turned by inRotation
	/// degrees about its centre.
	/// </summary>
	public static void DrawRotatedTexture(Vector2 inCenter, float inRotation, float inHalfSize, Texture2D inTexture)
	{
		Matrix4x4 matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(inRotation, inCenter);
		GUI.DrawTexture(new Rect(inCenter.x - inHalfSize, inCenter.y - inHalfSize, inHalfSize * 2.0f, inHalfSize * 2.0f), inTexture);
		GUI.matrix = matrix;
	}

	private static GUIStyle GetShadowStyle(GUIStyle inStyle)
	{
		GUIStyle shadowStyle = _ShadowStyles.GetValue(inStyle, style => new GUIStyle(style));
		shadowStyle.normal.textColor = _ShadowColor;
		shadowStyle.fontSize = inStyle.fontSize;
		return shadowStyle;
	}
}
