// The scenes the host builds, as a Unity scene file would: the main menu, and a game level for any
// other name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Build(string inLevelName, bool inNGUI)
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		if (inLevelName == "MainMenu")
		{
			GameObject mannequin = new GameObject("PlayerMannequin") { tag = "PlayerMannequin" };
			mannequin.AddComponent<PlayerMannequin>();
			new GameObject("Intro").AddComponent<Intro>();
			if (inNGUI)
				MenuManager.CreateMenuObject("NGUIMainMenu", typeof(NGUIMainMenu));
			else
				MenuManager.CreateMenuObject("MainMenu", typeof(MainMenu));
		}
		else
		{
			new GameObject("MaxAxeGame").AddComponent<MaxAxeGame>();
		}
	}

	// Stands for the gameplay that opens the pause, revive and wrap-up menus.
	public static void Push(string inMenuName)
	{
		MenuManager.Instance.PushMenu(inMenuName, MenuTransitionType.None);
	}

	// The newest NGUI popup or message covers the menus.
	public static object TopMenu()
	{
		Component popup = Object.FindObjectsOfType<Component>().LastOrDefault(c => c is NGUIPopupMenu || c is NGUIPostUpdateMessage);
		return popup != null ? popup : MenuManager.Instance.TopMenu;
	}

	public static IEnumerable<string> Describe()
	{
		List<string> menus = MenuManager.Instance.Stack.Select(state => state.Name).ToList();
		if (MenuManager.Instance.TopMenu != null)
		{
			menus.Add(MenuManager.Instance.TopMenu.MenuName);
		}
		yield return "menus: " + string.Join(" > ", menus);
		PlayerMannequin mannequin = Object.FindObjectOfType<PlayerMannequin>();
		if (mannequin != null && mannequin.CurrentFlourish != null)
		{
			yield return "mannequin: flourish " + mannequin.CurrentFlourish;
		}
		if (mannequin != null && mannequin.WornItems.Count > 0)
		{
			yield return "mannequin: wearing " + string.Join(", ", mannequin.WornItems.Select(item => item.Name));
		}
		foreach (UIWidget widget in Object.FindObjectsOfType<UIWidget>().Where(w => w.enabled && (w is UISprite || (w is UILabel l && l.text != ""))))
		{
			UILabel label = widget as UILabel;
			yield return label != null ? "label " + widget.name + " \"" + label.text + "\"" : "sprite " + widget.name + " " + ((UISprite)widget).spriteName;
		}
	}
}
