using UnityEngine;

/// <summary>
/// Base of the IMGUI menus. Menus are laid out on a 640x960 screen; DoBaseMenuGUI scales that to
/// the real screen and moves it by the transition offset through GUI.matrix.
/// </summary>
public class BaseMenu : MonoBehaviour
{
	public const float DefaultMenuTransitionTime = 0.25f;

	public const float MenuWidth = 640.0f;

	public const float MenuHeight = 960.0f;

	protected MenuState _MenuState;

	private Vector2 _TransitionStartOffset;

	private float _TransitionStartTime;

	private float _TransitionDuration;

	private Vector2 _Offset;

	public bool IsTransitioning
	{
		get; private set;
	}

	public string MenuName
	{
		get { return _MenuState != null ? _MenuState.Name : GetType().Name; }
	}

	protected bool IsOkayToDoButtonAction
	{
		get { return !IsTransitioning && MenuManager.Instance.TopMenu == this; }
	}

	/// <summary>
	/// Called by MenuManager right after creating the menu, before its Start.
	/// </summary>
	public void BeginMenu(MenuState inMenuState, Vector2 inStartOffset, float inDuration)
	{
		_MenuState = inMenuState;
		_TransitionStartOffset = inStartOffset;
		_TransitionDuration = inDuration;
		_Offset = inStartOffset;
		_TransitionStartTime = Time.realtimeSinceStartup;
		IsTransitioning = true;
	}

	public MenuState SaveMenuState()
	{
		if (_MenuState == null)
		{
			_MenuState = new MenuState(GetType().Name);
		}
		UpdateMenuState();
		return _MenuState;
	}

	/// <summary>
	/// Called from each menu's Start: a menu rebuilt from the stack takes back its saved values.
	/// </summary>
	protected void InitBaseMenu()
	{
		if (_MenuState == null)
		{
			_MenuState = new MenuState(GetType().Name);
		}
		UpdateFromMenuState();
	}

	protected void UpdateTransition()
	{
		if (!IsTransitioning)
		{
			return;
		}
		float t = _TransitionDuration > 0.0f ? (Time.realtimeSinceStartup - _TransitionStartTime) / _TransitionDuration : 1.0f;
		_Offset = Vector2.Lerp(_TransitionStartOffset, Vector2.zero, Mathf.SmoothStep(0.0f, 1.0f, t));
		if (t >= 1.0f)
		{
			IsTransitioning = false;
			HandleTransitionComplete(true);
		}
	}

	protected void DoBaseMenuGUI()
	{
		Vector3 scale = new Vector3(Screen.width / MenuWidth, Screen.height / MenuHeight, 1.0f);
		GUI.matrix = Matrix4x4.TRS(new Vector3(_Offset.x * scale.x, _Offset.y * scale.y, 0.0f), Quaternion.identity, scale);
	}

	/// <summary>
	/// Turns a screen position (Input.mousePosition, y from the bottom) into this menu's 640x960
	/// space, transition offset included.
	/// </summary>
	protected Vector2 GetPositionInMenuSpace(Vector3 inScreenPosition)
	{
		return new Vector2(inScreenPosition.x * MenuWidth / Screen.width - _Offset.x,
						   (Screen.height - inScreenPosition.y) * MenuHeight / Screen.height - _Offset.y);
	}

	protected void DrawSolidBackground()
	{
		SharedUI.Instance.DrawColorRect(new Rect(0.0f, 0.0f, MenuWidth, MenuHeight), Color.black);
	}

	/// <summary>
	/// Stores in _MenuState.Vars what the menu needs back when it is rebuilt from the stack.
	/// </summary>
	protected virtual void UpdateMenuState()
	{
	}

	protected virtual void UpdateFromMenuState()
	{
	}

	/// <summary>
	/// inIsVisible is true when the menu has come to rest on screen, false when it has been taken
	/// off the screen by the menu stack.
	/// </summary>
	protected virtual void HandleTransitionComplete(bool inIsVisible)
	{
	}

	public void HandleRemoved()
	{
		HandleTransitionComplete(false);
	}

	public virtual void Update()
	{
		UpdateTransition();
	}

	public virtual void OnDestroy()
	{
	}
}
