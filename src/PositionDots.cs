using UnityEngine;

/// <summary>
/// A centred row of dots, one per page, the current page's dot marked.
/// </summary>
[System.Serializable]
public class PositionDots
{
	[SerializeField]
	private Vector2 _Center = new Vector2(320.0f, 900.0f);

	[SerializeField]
	private float _DotSize = 20.0f;

	[SerializeField]
	private float _Spacing = 30.0f;

	[SerializeField]
	private Texture2D _DotTexture;

	[SerializeField]
	private Texture2D _CurrentDotTexture;

	public void DoGUI(int inCurrentIndex, int inCount)
	{
		float left = _Center.x - ((inCount - 1) * _Spacing + _DotSize) * 0.5f;
		for (int i = 0; i < inCount; ++i)
		{
			Rect dotRect = new Rect(left + i * _Spacing, _Center.y - _DotSize * 0.5f, _DotSize, _DotSize);
			GUI.DrawTexture(dotRect, i == inCurrentIndex ? _CurrentDotTexture : _DotTexture);
		}
	}
}
