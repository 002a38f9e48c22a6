using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player figure behind the main menu and the shop. It wears the items equipped there and
/// plays flourishes; a flourish ends by popping the EmptyMenu that hid the menus during it.
/// </summary>
public class PlayerMannequin : MonoBehaviour
{
	[SerializeField]
	private float _FlourishDuration = 1.5f;

	private readonly Dictionary<ItemSlotType, ItemData> _WornItems = new Dictionary<ItemSlotType, ItemData>();

	/// <summary>
	/// Set before the tutorial's first purchase: the next flourish is the first-purchase one.
	/// </summary>
	public bool IsFirstPurchase
	{
		get; set;
	}

	public string CurrentFlourish
	{
		get; private set;
	}

	internal ICollection<ItemData> WornItems
	{
		get { return _WornItems.Values; }
	}

	public void HandleItemEquipped(ItemData inItem)
	{
		_WornItems[inItem.ItemSlotType] = inItem;
	}

	public void PlayFlourish(ItemSlotType inItemSlotType)
	{
		PlayFlourish(inItemSlotType.ToString());
	}

	public void PlayFlourish(string inFlourishName)
	{
		if (IsFirstPurchase)
		{
			inFlourishName = "FirstPurchase";
			IsFirstPurchase = false;
		}
		CancelInvoke("EndFlourish");
		CurrentFlourish = inFlourishName;
		Invoke("EndFlourish", _FlourishDuration);
	}

	private void EndFlourish()
	{
		CurrentFlourish = null;
		BaseMenu topMenu = MenuManager.Instance.TopMenu;
		if (topMenu != null && topMenu.MenuName == "EmptyMenu")
		{
			MenuManager.Instance.PopMenu(MenuTransitionType.None);
		}
	}
}
