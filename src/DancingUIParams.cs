using UnityEngine;

/// <summary>
/// Makes a texture dance to draw the eye: it runs a figure eight around its rect and, unless drawn
/// with no scale, pulses in size.
/// </summary>
[System.Serializable]
public class DancingUIParams
{
	public Vector2 Amplitude = new Vector2(6.0f, 4.0f);

	public float Period = 1.2f;

	public float ScaleAmplitude = 0.08f;

	public void DrawTexture(Rect inRect, Texture2D inTexture)
	{
		float scale = 1.0f + ScaleAmplitude * Mathf.Sin(2.0f * Phase);
		GUI.DrawTexture(UIUtils.GetScaledUpRect(GetDancingRect(inRect), scale), inTexture);
	}

	public void DrawTextureNoScale(Rect inRect, Texture2D inTexture)
	{
		GUI.DrawTexture(GetDancingRect(inRect), inTexture);
	}

	private float Phase
	{
		get { return Time.realtimeSinceStartup * 2.0f * Mathf.PI / Period; }
	}

	private Rect GetDancingRect(Rect inRect)
	{
		float phase = Phase;
		return UIUtils.GetOffsetRect(inRect, new Vector2(Amplitude.x * Mathf.Sin(phase), Amplitude.y * Mathf.Sin(2.0f * phase)));
	}
}
