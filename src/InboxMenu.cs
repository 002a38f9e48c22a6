/// <summary>
/// The NGUI inbox: friends' messages, asking friends for rez tokens, and giving them. Its screen is
/// not among these files; the stack keeps which tab is open.
/// </summary>
public class InboxMenu : PlainMenu
{
	public enum Tabs
	{
		Inbox,
		RequestRez,
		GiveRez
	}

	public Tabs CurrentTab
	{
		get; set;
	}

	protected override void UpdateMenuState()
	{
		_MenuState.Vars["CurrentTab"] = CurrentTab;
	}

	protected override void UpdateFromMenuState()
	{
		object tab;
		if (_MenuState.Vars.TryGetValue("CurrentTab", out tab))
		{
			CurrentTab = (Tabs)tab;
		}
	}
}
