/*
 * Shows a gold-store screen: a scroll box filled by an item content provider whose slot type sets
 * which items it lists. That slot type is saved to and restored from the menu state. The scroll
 * box takes input only while no popup is visible, and its drawing gives way to the
 * instant-purchase panel unless a popup is also open.
 */
using UnityEngine;

public class GoldMenu : BaseMenu
{
	[SerializeField] private ItemScrollBoxContentProvider _ItemScrollBoxContentProvider;

	[SerializeField] private ScrollBox _ScrollBox;

	public ItemSlotType ItemSlotType
	{
		get
		{
			return _ItemScrollBoxContentProvider.ItemSlotType;
		}

		set
		{
			_ItemScrollBoxContentProvider.ItemSlotType = value;
		}
	}

	void Start()
	{
		InitBaseMenu();

		// The provider is attached before Init runs.
		_ScrollBox.ContentProvider = _ItemScrollBoxContentProvider;
		_ScrollBox.IsShowing = true;
		_ItemScrollBoxContentProvider.Init(this);
	}

	void Update()
	{
		UpdateTransition();

		if (!SharedUI.Instance.PopupDialog.IsVisible)
		{
			_ScrollBox.Update(GetPositionInMenuSpace(Input.mousePosition));
		}
	}

	void OnGUI()
	{
		DoBaseMenuGUI();

		SharedUI.Instance.DrawColorRect(new Rect(0.0f, 0.0f, MenuWidth, MenuHeight), Color.black);

		// The scroll box is hidden while the instant-purchase panel shows, unless a popup is also
		// visible.
		if (!SharedUI.Instance.InstantPurchase.IsVisible ||
			SharedUI.Instance.PopupDialog.IsVisible)
		{
			_ScrollBox.DoGUI();
		}
		SharedUI.Instance.InstantPurchase.DoGUI(new Vector2(0.0f, 0.0f));
		SharedUI.Instance.PopupDialog.DoGUI();
	}

	protected override void UpdateMenuState()
	{
		_MenuState.Vars["ItemSlotType"] = ItemSlotType;
	}

	protected override void UpdateFromMenuState()
	{
		object itemSlotType;
		if (_MenuState.Vars.TryGetValue("ItemSlotType", out itemSlotType))
		{
			ItemSlotType = (ItemSlotType)itemSlotType;
		}
	}

	/// <summary>
	/// Forwards app pause and resume to the manager's HandleApplicationPause.
	/// </summary>
	void OnApplicationPause(bool inPause)
	{
		NORVEVOFacebookManager.Instance.HandleApplicationPause(inPause);
	}
}
