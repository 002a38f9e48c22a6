using UnityEngine;

/// <summary>
/// Scrolls content by dragging the pointer inside BoxRect, between zero and MaxScrollOffset. Let
/// go, the content glides on and slows down; on an axis with an item size it settles on the item
/// the throw carries it to instead.
/// </summary>
[System.Serializable]
public class InertialScroller
{
	[SerializeField]
	private Rect _BoxRect = new Rect(0.0f, 0.0f, 640.0f, 960.0f);

	/// <summary>
	/// How much of the glide speed is lost per second.
	/// </summary>
	[SerializeField]
	private float _Deceleration = 4.0f;

	/// <summary>
	/// How far ahead, in seconds of the release speed, a throw picks its item.
	/// </summary>
	[SerializeField]
	private float _ThrowTime = 0.15f;

	[SerializeField]
	private float _SnapSpeed = 12.0f;

	private Vector2 _ScrollOffset;

	private Vector2 _Velocity;

	private Vector2 _SnapTarget;

	private bool _IsDragging;

	private Vector2 _DragStartPointer;

	private Vector2 _DragStartOffset;

	public Rect BoxRect
	{
		get { return _BoxRect; }
	}

	public Vector2 MaxScrollOffset
	{
		get; set;
	}

	public Vector2 ItemSize
	{
		get; set;
	}

	/// <summary>
	/// Setting it moves there at once and stops any glide.
	/// </summary>
	public Vector2 ScrollOffset
	{
		get { return _ScrollOffset; }
		set
		{
			_ScrollOffset = _SnapTarget = value;
			_Velocity = Vector2.zero;
			_IsDragging = false;
		}
	}

	/// <summary>
	/// Jumps to the item at that index on each axis, e.g. (2, 0) with an item width of 474 is 948.
	/// </summary>
	public void ScrollToItem(Vector2 inItemIndex)
	{
		ScrollOffset = Clamp(new Vector2(inItemIndex.x * ItemSize.x, inItemIndex.y * ItemSize.y));
	}

	/// <summary>
	/// Settles on the item that lies inItemFraction of an item past the one it is going to, so
	/// more than half an item (0.6, -0.6) moves one item on.
	/// </summary>
	public void ForceSnapScroll(float inItemFraction)
	{
		_SnapTarget = Clamp(new Vector2(GetSnap(_SnapTarget.x, ItemSize.x, inItemFraction), GetSnap(_SnapTarget.y, ItemSize.y, inItemFraction)));
		_Velocity = Vector2.zero;
	}

	public void Update(Vector2 inPointerPosition)
	{
		float deltaTime = Time.deltaTime;
		if (Input.GetMouseButtonDown(0) && _BoxRect.Contains(inPointerPosition))
		{
			_IsDragging = true;
			_DragStartPointer = inPointerPosition;
			_DragStartOffset = _ScrollOffset;
			_Velocity = Vector2.zero;
		}

		if (_IsDragging)
		{
			Vector2 offset = Clamp(_DragStartOffset - (inPointerPosition - _DragStartPointer));
			if (deltaTime > 0.0f)
			{
				_Velocity = Vector2.Lerp(_Velocity, (offset - _ScrollOffset) / deltaTime, 0.5f);
			}
			_ScrollOffset = offset;
			if (!Input.GetMouseButton(0))
			{
				_IsDragging = false;
				Vector2 thrown = _ScrollOffset + _Velocity * _ThrowTime;
				_SnapTarget = Clamp(new Vector2(GetSnap(thrown.x, ItemSize.x, 0.0f), GetSnap(thrown.y, ItemSize.y, 0.0f)));
			}
			return;
		}

		Vector2 glided = Clamp(_ScrollOffset + _Velocity * deltaTime);
		_Velocity = _Velocity * Mathf.Max(0.0f, 1.0f - _Deceleration * deltaTime);
		_ScrollOffset = new Vector2(ItemSize.x > 0.0f ? Settle(_ScrollOffset.x, _SnapTarget.x, deltaTime) : glided.x,
									ItemSize.y > 0.0f ? Settle(_ScrollOffset.y, _SnapTarget.y, deltaTime) : glided.y);
	}

	private float Settle(float inOffset, float inTarget, float inDeltaTime)
	{
		float offset = Mathf.Lerp(inOffset, inTarget, _SnapSpeed * inDeltaTime);
		return Mathf.Abs(inTarget - offset) < 0.5f ? inTarget : offset;
	}

	private static float GetSnap(float inOffset, float inItemSize, float inItemFraction)
	{
		return inItemSize > 0.0f ? Mathf.Round(inOffset / inItemSize + inItemFraction) * inItemSize : inOffset;
	}

	private Vector2 Clamp(Vector2 inOffset)
	{
		return new Vector2(Mathf.Clamp(inOffset.x, 0.0f, Mathf.Max(0.0f, MaxScrollOffset.x)),
						   Mathf.Clamp(inOffset.y, 0.0f, Mathf.Max(0.0f, MaxScrollOffset.y)));
	}
}
