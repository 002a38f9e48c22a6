using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stickers shown on the wrap-up menu, in a row, each drawn with the texture of its name.
/// </summary>
[System.Serializable]
public class WrapUpStickerCollection
{
	[SerializeField]
	private Rect _FirstStickerRect = new Rect(60.0f, 600.0f, 100.0f, 100.0f);

	[SerializeField]
	private Vector2 _StickerSpacing = new Vector2(110.0f, 0.0f);

	[SerializeField]
	private List<Texture2D> _StickerTextures = new List<Texture2D>();

	private List<Texture2D> _Stickers = new List<Texture2D>();

	/// <summary>
	/// A name with no texture of its own is not shown.
	/// </summary>
	public void Add(string inStickerName)
	{
		Texture2D texture = _StickerTextures.Find(sticker => sticker.name == inStickerName);
		if (texture != null)
		{
			_Stickers.Add(texture);
		}
	}

	public void DoGUI()
	{
		for (int i = 0; i < _Stickers.Count; ++i)
		{
			GUI.DrawTexture(UIUtils.GetOffsetRect(_FirstStickerRect, _StickerSpacing * i), _Stickers[i]);
		}
	}
}
