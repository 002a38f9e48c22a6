using System;
using UnityEngine;

/// <summary>
/// The part of the screen the game uses: its full height, and as much width as the 640x960 layout
/// has at that height. Tells listeners when the screen size changes.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	private const float _LayoutAspect = BaseMenu.MenuWidth / BaseMenu.MenuHeight;

	private static ScreenManager _Instance;

	private Camera _Camera;
	private int _Width;
	private int _Height;

	public event Action HandleScreenChanged;

	public static bool HasInstance
	{
		get { return _Instance; }
	}

	public static ScreenManager Instance
	{
		get
		{
			if (!_Instance)
			{
				GameObject screenObject = new GameObject("ScreenManager");
				DontDestroyOnLoad(screenObject);
				_Instance = screenObject.AddComponent<ScreenManager>();
			}
			return _Instance;
		}
	}

	public float UsedWidth
	{
		get { return Mathf.Min(Screen.width, Screen.height * _LayoutAspect); }
	}

	private void Awake()
	{
		_Width = Screen.width;
		_Height = Screen.height;
	}

	/// <summary>
	/// The scene's camera is kept to the used width from now on.
	/// </summary>
	public void RegisterCamera(Camera inCamera)
	{
		_Camera = inCamera;
		FitCamera();
	}

	private void Update()
	{
		if (Screen.width != _Width || Screen.height != _Height)
		{
			_Width = Screen.width;
			_Height = Screen.height;
			FitCamera();
			if (HandleScreenChanged != null)
			{
				HandleScreenChanged();
			}
		}
	}

	private void FitCamera()
	{
		if (_Camera)
		{
			Rect rect = _Camera.rect;
			rect.width = UsedWidth / Screen.width;
			rect.x = (1.0f - rect.width) * 0.5f;
			_Camera.rect = rect;
		}
	}
}
