#define ALLOW_LOGGING

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu stack of the current scene. Only the top menu is alive: a push saves the covered
/// menu's state and removes it, a pop removes the top and rebuilds the menu below from its state.
/// </summary>
public class MenuManager : MonoBehaviour
{
	private static MenuManager _Instance;

	/// <summary>
	/// Menu names the code pushes that are not the name of their class. A name with no screen of
	/// its own gets a PlainMenu of that name.
	/// </summary>
	private static readonly Dictionary<string, string> _MenuClassNames = new Dictionary<string, string>
	{
		{ "NGUIShopMenu", "ShopMenuNGUI" },
		{ "NGUI InboxMenu", "InboxMenu" },
		{ "SettingsMenu", "PlainMenu" },
		{ "EmptyMenu", "PlainMenu" },
		{ "ShareMenu", "PlainMenu" },
		{ "TiltMenu", "PlainMenu" },
		{ "SagaLevelSelectMenu", "PlainMenu" },
		{ "NGUIMissionUpdateMenu", "PlainMenu" },
		{ "NGUI Login Bonus Popup", "PlainMenu" },
		{ "NGUI Login Bonus Error", "PlainMenu" },
		{ "NGUI Free Stuff Popup", "PlainMenu" }
	};

	private readonly List<MenuState> _Stack = new List<MenuState>();

	private BaseMenu _TopMenu;

	private Camera _DisabledCamera;

	public static MenuManager Instance
	{
		get
		{
			if (!_Instance)
			{
				_Instance = new GameObject("MenuManager").AddComponent<MenuManager>();
			}
			return _Instance;
		}
	}

	public BaseMenu TopMenu
	{
		get { return _TopMenu; }
	}

	/// <summary>
	/// The saved state of the menu just below the top one, or null.
	/// </summary>
	public MenuState PreviousMenuState
	{
		get { return _Stack.Count > 0 ? _Stack[_Stack.Count - 1] : null; }
	}

	public MenuState PreviouslyPoppedMenuState
	{
		get; private set;
	}

	internal List<MenuState> Stack
	{
		get { return _Stack; }
	}

	/// <summary>
	/// Null, with the stack left as it was, for a name no menu has.
	/// </summary>
	public BaseMenu PushMenu(string inMenuName, MenuTransitionType inTransitionType, float inTransitionTime = BaseMenu.DefaultMenuTransitionTime)
	{
		if (GetMenuType(inMenuName) == null)
		{
			return null;
		}
		if (_TopMenu)
		{
			_Stack.Add(_TopMenu.SaveMenuState());
			RemoveMenu(_TopMenu);
		}
		return _TopMenu = CreateMenu(new MenuState(inMenuName), inTransitionType, inTransitionTime);
	}

	/// <summary>
	/// Pushes the menu so that only one menu of that name is on the stack: a covered one of that
	/// name is dropped, and one on top is replaced.
	/// </summary>
	public BaseMenu PushMenuExclusive(string inMenuName, MenuTransitionType inTransitionType)
	{
		_Stack.RemoveAll(state => state.Name == inMenuName);
		if (_TopMenu && _TopMenu.MenuName == inMenuName)
		{
			return SetTopMenu(inMenuName, inTransitionType, BaseMenu.DefaultMenuTransitionTime);
		}
		return PushMenu(inMenuName, inTransitionType);
	}

	/// <summary>
	/// Pops, and turns the scene camera a covered menu turned off back on when asked.
	/// </summary>
	public BaseMenu PopMenu(MenuTransitionType inTransitionType, bool inShouldReenableCamera)
	{
		BaseMenu menu = PopMenu(inTransitionType);
		if (inShouldReenableCamera)
		{
			ReenableCamera();
		}
		return menu;
	}

	/// <summary>
	/// Returns the menu rebuilt below, before its Start has run, or null when the stack was empty.
	/// </summary>
	public BaseMenu PopMenu(MenuTransitionType inTransitionType, float inTransitionTime = BaseMenu.DefaultMenuTransitionTime)
	{
		if (_TopMenu)
		{
			PreviouslyPoppedMenuState = _TopMenu.SaveMenuState();
			RemoveMenu(_TopMenu);
		}
		_TopMenu = null;
		if (_Stack.Count == 0)
		{
			return null;
		}
		MenuState menuState = _Stack[_Stack.Count - 1];
		_Stack.RemoveAt(_Stack.Count - 1);
		return _TopMenu = CreateMenu(menuState, inTransitionType, inTransitionTime);
	}

	/// <summary>
	/// Replaces the top menu; the menus below stay as they are.
	/// </summary>
	public BaseMenu SetTopMenu(string inMenuName, MenuTransitionType inTransitionType, float inTransitionTime)
	{
		if (GetMenuType(inMenuName) == null)
		{
			return null;
		}
		if (_TopMenu)
		{
			RemoveMenu(_TopMenu);
		}
		return _TopMenu = CreateMenu(new MenuState(inMenuName), inTransitionType, inTransitionTime);
	}

	/// <summary>
	/// Makes a menu already in the scene the only one: the stack is emptied.
	/// </summary>
	public void SetOnlyMenu(BaseMenu inMenu)
	{
		_Stack.Clear();
		if (_TopMenu && _TopMenu != inMenu)
		{
			RemoveMenu(_TopMenu);
		}
		_TopMenu = inMenu;
	}

	public void ClearTopAndStack()
	{
		if (_TopMenu)
		{
			RemoveMenu(_TopMenu);
		}
		_TopMenu = null;
		_Stack.Clear();
	}

	/// <summary>
	/// Turns off the scene camera while a full-screen menu covers it.
	/// </summary>
	public void DisableCamera()
	{
		Camera camera = Camera.main;
		if (camera != null)
		{
			_DisabledCamera = camera;
			camera.enabled = false;
		}
	}

	public void ReenableCamera()
	{
		if (_DisabledCamera != null)
		{
			_DisabledCamera.enabled = true;
			_DisabledCamera = null;
		}
	}

	private static void RemoveMenu(BaseMenu inMenu)
	{
		inMenu.HandleRemoved();
		Destroy(inMenu.gameObject);
	}

	private static Type GetMenuType(string inMenuName)
	{
		string className;
		Type menuType = typeof(BaseMenu).Assembly.GetType(_MenuClassNames.TryGetValue(inMenuName, out className) ? className : inMenuName);
		if (menuType == null || !typeof(BaseMenu).IsAssignableFrom(menuType))
		{
			Debug.LogError("MenuManager: no menu named " + inMenuName);
			return null;
		}
		return menuType;
	}

	private static BaseMenu CreateMenu(MenuState inMenuState, MenuTransitionType inTransitionType, float inTransitionTime)
	{
		BaseMenu menu = CreateMenuObject(inMenuState.Name, GetMenuType(inMenuState.Name));
		if (inTransitionType == MenuTransitionType.None)
		{
			inTransitionTime = 0.0f;
		}
		menu.BeginMenu(inMenuState, GetStartOffset(inTransitionType), inTransitionTime);
		return menu;
	}

	/// <summary>
	/// A menu with a prefab in Resources/Menus is a copy of it, laid out as the prefab says; any
	/// other gets its class's defaults. The NGUI screens' menus sit under the NGUI root.
	/// </summary>
	public static BaseMenu CreateMenuObject(string inMenuName, Type inMenuType)
	{
		BaseMenu prefab = Resources.Load("Menus/" + inMenuName, inMenuType) as BaseMenu;
		BaseMenu menu = prefab != null ? (BaseMenu)Instantiate(prefab) : (BaseMenu)new GameObject().AddComponent(inMenuType);
		menu.gameObject.name = inMenuName;
		if (inMenuName.StartsWith("NGUI"))
		{
			menu.transform.parent = NGUIRoot.Instance.RootTransform;
		}
		return menu;
	}

	/// <summary>
	/// Where the incoming menu starts: one screen away, opposite the way the screen moves.
	/// </summary>
	private static Vector2 GetStartOffset(MenuTransitionType inTransitionType)
	{
		switch (inTransitionType)
		{
			case MenuTransitionType.ScrollInFromRight:
				return new Vector2(BaseMenu.MenuWidth, 0.0f);
			case MenuTransitionType.ScrollInFromLeft:
			case MenuTransitionType.ScrollOffToRight:
				return new Vector2(-BaseMenu.MenuWidth, 0.0f);
			case MenuTransitionType.ScrollOffToTop:
				return new Vector2(0.0f, BaseMenu.MenuHeight);
			default:
				return Vector2.zero;
		}
	}
}
