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

	public static object TopMenu()
	{
		return MenuManager.Instance.TopMenu;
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
	}
}
