using System;
using UnityEngine;

/// <summary>
/// A modal panel over a tinted screen that slides in and out again, drawn from its owning menu's
/// OnGUI: what PopupDialog and InstantPurchase share.
/// </summary>
[Serializable]
public abstract class SlidingPanel
{
	[SerializeField]
	private Rect _BackgroundRect;

	[SerializeField]
	private Rect _HeaderRect = new Rect(20.0f, 20.0f, 520.0f, 80.0f);

	[SerializeField]
	protected GUIStyle _HeaderStyle;

	[SerializeField]
	protected GUIStyle _TextStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	[SerializeField]
	private float _SlideDuration = 0.3f;

	protected string _Header = string.Empty;

	private bool _IsShown;

	private bool _IsSlidingOut;

	private float _SlideStartTime;

	protected SlidingPanel(Rect inBackgroundRect)
	{
		_BackgroundRect = inBackgroundRect;
	}

	public bool IsVisible
	{
		get { return _IsShown && !(_IsSlidingOut && SlideProgress >= 1.0f); }
	}

	private float SlideProgress
	{
		get { return Mathf.Clamp01((Time.realtimeSinceStartup - _SlideStartTime) / _SlideDuration); }
	}

	/// <summary>
	/// Brings the last content back; does nothing when the panel is already in or sliding in.
	/// </summary>
	public void SlideIn()
	{
		if (IsVisible && !_IsSlidingOut)
		{
			return;
		}
		_IsShown = true;
		_IsSlidingOut = false;
		_SlideStartTime = Time.realtimeSinceStartup;
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.PopUpSlideInClip);
	}

	public void SlideOut()
	{
		if (!IsVisible || _IsSlidingOut)
		{
			return;
		}
		_IsSlidingOut = true;
		_SlideStartTime = Time.realtimeSinceStartup;
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.PopUpSlideOutClip);
	}

	/// <summary>
	/// Draws the tint, the panel at inOffset moved by the part of inHiddenOffset the slide has yet
	/// to cover, and the header; returns the panel's top left.
	/// </summary>
	protected Vector2 DrawPanel(Vector2 inOffset, Vector2 inHiddenOffset)
	{
		float slide = SharedUI.Instance.SlideBounceCurve.Evaluate(SlideProgress);
		Vector2 origin = new Vector2(_BackgroundRect.x, _BackgroundRect.y) + inOffset + inHiddenOffset * (_IsSlidingOut ? slide : 1.0f - slide);
		SharedUI.Instance.DrawFullScreenTint();
		SharedUI.Instance.DrawVellum(new Rect(origin.x, origin.y, _BackgroundRect.width, _BackgroundRect.height));
		DrawLabel(_HeaderRect, _Header, _HeaderStyle, origin);
		return origin;
	}

	protected void DrawLabel(Rect inRect, string inText, GUIStyle inStyle, Vector2 inOrigin)
	{
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(inRect, inOrigin), inText, inStyle, _ShadowOffset);
	}

	/// <summary>
	/// A choice counts only once the panel has come to rest; then the click sounds.
	/// </summary>
	protected bool IsChoiceTaken(bool inIsChosen)
	{
		if (!inIsChosen || _IsSlidingOut || SlideProgress < 1.0f)
		{
			return false;
		}
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
		return true;
	}
}
