using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders an item's model, or spawned objects, off screen into a texture the menus draw. There is
/// no 3D here: the models are empty objects under the renderer and the texture stays blank.
/// </summary>
public class OffscreenItemRendering : MonoBehaviour
{
	public enum GlowType
	{
		None,
		New
	}

	public int TextureWidth = 256;

	public int TextureHeight = 256;

	private readonly List<GameObject> _Spawned = new List<GameObject>();

	private GlowType _GlowType;

	public RenderTexture RenderTexture
	{
		get; private set;
	}

	public void CreateRenderTextureIfNecessary()
	{
		if (RenderTexture == null || RenderTexture.width != TextureWidth || RenderTexture.height != TextureHeight)
		{
			RenderTexture = new RenderTexture(TextureWidth, TextureHeight, 16) { name = gameObject.name };
		}
	}

	public void SetItemGlowType(GlowType inGlowType)
	{
		_GlowType = inGlowType;
	}

	/// <summary>
	/// Shows that item's model alone, with the glow set unless the item is locked.
	/// </summary>
	public void SetItem(ItemData inItem, bool inIsLocked)
	{
		foreach (GameObject spawned in _Spawned)
		{
			Destroy(spawned);
		}
		_Spawned.Clear();
		GameObject model = new GameObject(inItem.IDString);
		model.transform.SetParent(transform, false);
		_Spawned.Add(model);
		if (!inIsLocked && _GlowType != GlowType.None)
		{
			new GameObject(_GlowType + "Glow").transform.SetParent(model.transform, false);
		}
		CreateRenderTextureIfNecessary();
	}

	public GameObject SpawnObject(GameObject inPrefab)
	{
		GameObject spawned = (GameObject)Instantiate(inPrefab);
		spawned.transform.SetParent(transform, false);
		_Spawned.Add(spawned);
		CreateRenderTextureIfNecessary();
		return spawned;
	}
}
