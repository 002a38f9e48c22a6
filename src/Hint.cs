using UnityEngine;

/// <summary>
/// An offer or tip shown on the wrap-up menu: its kind, texts, the item it is about (if any), the
/// coins it gives and its icon.
/// </summary>
[System.Serializable]
public class Hint
{
	public enum Type
	{
		Item,
		Message,
		RateApp,
		VideoAd,
		SignInFacebook,
		LikeOnFacebook,
		InviteOnFacebook,
		PostOnFacebook
	}

	public Type HintType;

	[SerializeField]
	private string _Header;

	[SerializeField]
	private string _Title;

	[SerializeField]
	private string _Body;

	public string Option0;

	public string Option1;

	[SerializeField]
	private string _ItemID;

	public int CoinBonus;

	/// <summary>
	/// Null for an item hint that shows the item itself.
	/// </summary>
	public Texture2D IconTexture;

	public Rect TexCoords = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

	public string Header
	{
		get { return LM.Localize(_Header); }
	}

	public string Title
	{
		get { return LM.Localize(_Title); }
	}

	public string Body
	{
		get { return LM.Localize(_Body); }
	}

	public ItemData Item
	{
		get { return ItemManager.Instance.GetItemByID(_ItemID); }
	}
}
