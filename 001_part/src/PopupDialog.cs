using System;
using UnityEngine;

/// <summary>
/// A modal message that slides down from the top: a header, a text and zero, one or two options.
/// A choice goes to the callback with the option's index (0 for the first, 1 for the second).
/// The owning menu draws it from its OnGUI.
/// </summary>
[Serializable]
public class PopupDialog
{
	[SerializeField]
	private Rect _BackgroundRect = new Rect(40.0f, 260.0f, 560.0f, 440.0f);

	[SerializeField]
	private Rect _HeaderRect = new Rect(20.0f, 20.0f, 520.0f, 80.0f);

	[SerializeField]
	private Rect _TextRect = new Rect(30.0f, 110.0f, 500.0f, 190.0f);

	[SerializeField]
	private GUIStyle _HeaderStyle;

	[SerializeField]
	private GUIStyle _TextStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	[SerializeField]
	private PrettyButton _Option0Button = new PrettyButton { ButtonRect = new Rect(30.0f, 320.0f, 230.0f, 90.0f) };

	[SerializeField]
	private PrettyButton _Option1Button = new PrettyButton { ButtonRect = new Rect(300.0f, 320.0f, 230.0f, 90.0f) };

	[SerializeField]
	private PrettyButton _SingleOptionButton = new PrettyButton { ButtonRect = new Rect(165.0f, 320.0f, 230.0f, 90.0f) };

	[SerializeField]
	private float _SlideDuration = 0.3f;

	/// <summary>
	/// When true (the default after each Show), a choice slides the dialog out.
	/// </summary>
	public bool ShouldHideOnChoice = true;

	private string _Header = string.Empty;

	private string _Text = string.Empty;

	private string _Option0;

	private string _Option1;

	private Action<int> _OnChoice;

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

	public void Show(string inText, string inOption0, string inOption1, Action<int> inOnChoice)
	{
		ShowWithHeader(string.Empty, inText, inOption0, inOption1, inOnChoice);
	}

	/// <summary>
	/// With no option the dialog stays until SlideOut, e.g. while a purchase is under way.
	/// </summary>
	public void ShowWithHeader(string inHeader, string inText)
	{
		ShowWithHeader(inHeader, inText, null, null, null);
	}

	public void ShowWithHeader(string inHeader, string inText, string inOption0)
	{
		ShowWithHeader(inHeader, inText, inOption0, null, null);
	}

	public void ShowWithHeader(string inHeader, string inText, string inOption0, Action<int> inOnChoice)
	{
		ShowWithHeader(inHeader, inText, inOption0, null, inOnChoice);
	}

	public void ShowWithHeader(string inHeader, string inText, string inOption0, string inOption1, Action<int> inOnChoice)
	{
		_Header = inHeader;
		_Text = inText;
		_Option0 = inOption0;
		_Option1 = inOption1;
		_OnChoice = inOnChoice;
		ShouldHideOnChoice = true;
		SlideIn();
	}

	/// <summary>
	/// Does nothing when the dialog is already in or sliding in.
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

	public void DoGUI()
	{
		if (!IsVisible)
		{
			return;
		}
		float slide = SharedUI.Instance.SlideBounceCurve.Evaluate(SlideProgress);
		float hiddenPart = _IsSlidingOut ? slide : 1.0f - slide;
		Vector2 origin = new Vector2(_BackgroundRect.x, _BackgroundRect.y - hiddenPart * BaseMenu.MenuHeight);

		SharedUI.Instance.DrawFullScreenTint();
		SharedUI.Instance.DrawVellum(new Rect(origin.x, origin.y, _BackgroundRect.width, _BackgroundRect.height));
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_HeaderRect, origin), _Header, _HeaderStyle, _ShadowOffset);
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_TextRect, origin), _Text, _TextStyle, _ShadowOffset);

		int choice = -1;
		if (_Option1 == null)
		{
			if (_Option0 != null && DoOptionButton(_SingleOptionButton, _Option0, origin))
			{
				choice = 0;
			}
		}
		else
		{
			if (_Option0 != null && DoOptionButton(_Option0Button, _Option0, origin))
			{
				choice = 0;
			}
			if (DoOptionButton(_Option1Button, _Option1, origin))
			{
				choice = 1;
			}
		}

		// Choices count only once the dialog has come to rest.
		if (choice >= 0 && !_IsSlidingOut && SlideProgress >= 1.0f)
		{
			UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
			if (ShouldHideOnChoice)
			{
				SlideOut();
			}
			if (_OnChoice != null)
			{
				_OnChoice(choice);
			}
		}
	}

	private static bool DoOptionButton(PrettyButton inButton, string inText, Vector2 inOrigin)
	{
		inButton.Text = inText;
		return inButton.DoGUI(inOrigin);
	}
}
