using System;
using UnityEngine;

/// <summary>
/// A panel offering one store item (the combo offer, a pack of tokens) that slides in from the
/// right. Buy or No Thanks slide it out and tell the callback whether the player wants to buy.
/// </summary>
[Serializable]
public class InstantPurchase
{
	public delegate void HandlePurchaseDelegate(bool inDidBuy);

	[SerializeField]
	private Rect _BackgroundRect = new Rect(40.0f, 180.0f, 560.0f, 600.0f);

	[SerializeField]
	private Rect _HeaderRect = new Rect(20.0f, 20.0f, 520.0f, 80.0f);

	[SerializeField]
	private Rect _ItemNameRect = new Rect(20.0f, 120.0f, 520.0f, 70.0f);

	[SerializeField]
	private Rect _DescriptionRect = new Rect(30.0f, 200.0f, 500.0f, 140.0f);

	[SerializeField]
	private Rect _PriceRect = new Rect(20.0f, 350.0f, 520.0f, 60.0f);

	[SerializeField]
	private GUIStyle _HeaderStyle;

	[SerializeField]
	private GUIStyle _TextStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	[SerializeField]
	private PrettyButton _BuyButton = new PrettyButton { ButtonRect = new Rect(300.0f, 450.0f, 230.0f, 100.0f), Text = "Buy" };

	[SerializeField]
	private PrettyButton _NoThanksButton = new PrettyButton { ButtonRect = new Rect(30.0f, 450.0f, 230.0f, 100.0f), Text = "No Thanks" };

	[SerializeField]
	private float _SlideDuration = 0.3f;

	private string _Header = string.Empty;

	private ItemData _Item;

	private HandlePurchaseDelegate _OnPurchase;

	private bool _IsShown;

	private bool _IsSlidingOut;

	private float _SlideStartTime;

	public bool IsVisible
	{
		get { return _IsShown && !(_IsSlidingOut && SlideProgress >= 1.0f); }
	}

	private float SlideProgress
	{
		get { return Mathf.Clamp01((Time.realtimeSinceStartup - _SlideStartTime) / _SlideDuration); }
	}

	public void Show(string inHeader, ItemData inItem, HandlePurchaseDelegate inOnPurchase)
	{
		_Header = inHeader;
		_Item = inItem;
		_OnPurchase = inOnPurchase;
		SlideIn();
	}

	/// <summary>
	/// Brings the last offer back; does nothing when it is already in or sliding in.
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

	public void DoGUI(Vector2 inOffset)
	{
		if (!IsVisible)
		{
			return;
		}
		float slide = SharedUI.Instance.SlideBounceCurve.Evaluate(SlideProgress);
		float hiddenPart = _IsSlidingOut ? slide : 1.0f - slide;
		Vector2 origin = new Vector2(_BackgroundRect.x + hiddenPart * BaseMenu.MenuWidth, _BackgroundRect.y) + inOffset;

		SharedUI.Instance.DrawFullScreenTint();
		SharedUI.Instance.DrawVellum(new Rect(origin.x, origin.y, _BackgroundRect.width, _BackgroundRect.height));
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_HeaderRect, origin), _Header, _HeaderStyle, _ShadowOffset);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_ItemNameRect, origin), LM.Localize(_Item.Name), _HeaderStyle, _ShadowOffset);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_DescriptionRect, origin), LM.Localize(_Item.Description), _TextStyle, _ShadowOffset);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_PriceRect, origin), _Item.FormattedRealMoneyPrice, _TextStyle, _ShadowOffset);

		bool wantsToBuy = _BuyButton.DoGUI(origin);
		bool refused = _NoThanksButton.DoGUI(origin);
		// Choices count only once the panel has come to rest.
		if ((wantsToBuy || refused) && !_IsSlidingOut && SlideProgress >= 1.0f)
		{
			UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
			SlideOut();
			if (_OnPurchase != null)
			{
				_OnPurchase(wantsToBuy);
			}
		}
	}
}
