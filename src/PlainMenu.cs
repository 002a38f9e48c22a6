using UnityEngine;

/// <summary>
/// Stands for a menu whose screen is not in this project (SettingsMenu, EmptyMenu, ...): it takes
/// its place on the stack, draws nothing, and Escape pops it.
/// </summary>
public class PlainMenu : BaseMenu
{
	private void Start()
	{
		InitBaseMenu();
	}

	public override void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape) && !IsTransitioning)
		{
			MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToRight);
			MenuManager.Instance.ReenableCamera();
		}
	}
}
