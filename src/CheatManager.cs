/// <summary>
/// Switches a tester turns on to reach offers and buttons without meeting their conditions; all
/// off by default.
/// </summary>
public class CheatManager
{
	private static CheatManager _Instance;

	public static CheatManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new CheatManager();
			}
			return _Instance;
		}
	}

	public bool ForceShowRezFreeButton { get; set; }

	public bool ShouldForceComboOffer { get; set; }

	public bool ShouldShowAdOnMainMenu { get; set; }
}
