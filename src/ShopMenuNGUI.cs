/// <summary>
/// The NGUI shop. Its screen is not among these files; the stack keeps whether the player came
/// from the main menu's Play rather than straight from a game.
/// </summary>
public class ShopMenuNGUI : PlainMenu
{
	public bool CameFromMainMenu
	{
		get; set;
	}

	protected override void UpdateMenuState()
	{
		_MenuState.Vars["CameFromMainMenu"] = CameFromMainMenu;
	}

	protected override void UpdateFromMenuState()
	{
		object cameFromMainMenu;
		if (_MenuState.Vars.TryGetValue("CameFromMainMenu", out cameFromMainMenu))
		{
			CameFromMainMenu = (bool)cameFromMainMenu;
		}
	}
}
