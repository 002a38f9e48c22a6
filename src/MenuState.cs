using System.Collections.Generic;

/// <summary>
/// What the menu stack keeps of a covered menu: its name and the values its UpdateMenuState
/// stored, read back by UpdateFromMenuState when the menu is rebuilt.
/// </summary>
public class MenuState
{
	public string Name;

	public Dictionary<string, object> Vars = new Dictionary<string, object>();

	public MenuState(string inName)
	{
		Name = inName;
	}
}
