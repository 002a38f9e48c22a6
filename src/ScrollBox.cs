using UnityEngine;

/// <summary>
/// A vertical list of a content provider's rows inside the scroller's box. The owning menu passes
/// the pointer in menu space to Update and draws the list from its OnGUI; a press and release in
/// the box that no button took and that did not drag goes to the provider as a click on its row.
/// </summary>
[System.Serializable]
public class ScrollBox
{
	[SerializeField]
	private InertialScroller _Scroller = new InertialScroller();

	[SerializeField]
	private float _ClickDistance = 20.0f;

	private Vector2 _PressPosition;

	private bool _IsPressed;

	public BaseScrollBoxContentProvider ContentProvider
	{
		get; set;
	}

	public bool IsShowing
	{
		get; set;
	}

	public float ScrollOffset
	{
		get { return _Scroller.ScrollOffset.y; }
		set { _Scroller.ScrollOffset = new Vector2(0.0f, value); }
	}

	public void Update(Vector2 inPointerPosition)
	{
		if (!IsShowing || ContentProvider == null)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			_IsPressed = _Scroller.BoxRect.Contains(inPointerPosition);
			_PressPosition = inPointerPosition;
		}
		_Scroller.MaxScrollOffset = new Vector2(0.0f, Mathf.Max(0.0f, ContentProvider.GetHeightOfAllItems() - _Scroller.BoxRect.height));
		_Scroller.Update(inPointerPosition);
	}

	public void DoGUI()
	{
		if (!IsShowing || ContentProvider == null)
		{
			return;
		}
		BaseScrollBoxContentProvider provider = ContentProvider;
		Rect box = _Scroller.BoxRect;
		float top = box.y - ScrollOffset;
		for (int i = 0, count = provider.GetItemCount(); i < count && top < box.yMax; ++i)
		{
			float height = provider.GetItemHeight(i);
			if (top + height > box.y)
			{
				provider.DrawElement(top, i);
			}
			top += height;
		}

		Event current = Event.current;
		if (current.type == EventType.MouseUp && _IsPressed)
		{
			_IsPressed = false;
			Vector2 position = current.mousePosition;
			if (box.Contains(position) && (position - _PressPosition).magnitude <= _ClickDistance)
			{
				int index = GetItemIndexAt(provider, position.y - box.y + ScrollOffset);
				if (index >= 0)
				{
					current.Use();
					provider.HandleClickOnItem(index);
				}
			}
		}
	}

	private static int GetItemIndexAt(BaseScrollBoxContentProvider inProvider, float inContentY)
	{
		float top = 0.0f;
		for (int i = 0, count = inProvider.GetItemCount(); i < count; ++i)
		{
			top += inProvider.GetItemHeight(i);
			if (inContentY < top)
			{
				return inContentY >= 0.0f ? i : -1;
			}
		}
		return -1;
	}
}
