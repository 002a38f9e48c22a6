using System;
using UnityEngine;

/// <summary>
/// A modal message that slides down from the top: a header, a text and zero, one or two options.
/// A choice goes to the callback with the option's index (0 for the first, 1 for the second).
/// </summary>
[Serializable]
public class PopupDialog : SlidingPanel
{
	[SerializeField]
	private Rect _TextRect = new Rect(30.0f, 110.0f, 500.0f, 190.0f);

	[SerializeField]
	private PrettyButton _Option0Button = new PrettyButton { ButtonRect = new Rect(30.0f, 320.0f, 230.0f, 90.0f) };

	[SerializeField]
	private PrettyButton _Option1Button = new PrettyButton { ButtonRect = new Rect(300.0f, 320.0f, 230.0f, 90.0f) };

	[SerializeField]
	private PrettyButton _SingleOptionButton = new PrettyButton { ButtonRect = new Rect(165.0f, 320.0f, 230.0f, 90.0f) };

	/// <summary>
	/// When true (the default after each Show), a choice slides the dialog out.
	/// </summary>
	public bool ShouldHideOnChoice = true;

	private string _Text = string.Empty;

	private string _Option0;

	private string _Option1;

	private Action<int> _OnChoice;

	public PopupDialog() : base(new Rect(40.0f, 260.0f, 560.0f, 440.0f))
	{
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

	public void DoGUI()
	{
		if (!IsVisible)
		{
			return;
		}
		Vector2 origin = DrawPanel(Vector2.zero, new Vector2(0.0f, -BaseMenu.MenuHeight));
		DrawLabel(_TextRect, _Text, _TextStyle, origin);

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

		if (IsChoiceTaken(choice >= 0))
		{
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
