using UnityEngine;

/// <summary>
/// The main menu's multiplayer button: its challenge count and its tutorial.
/// </summary>
public class MainMenuMultiplayer : MonoBehaviour
{
	[SerializeField] private UILabel _ChallengeCountLabel;
	[SerializeField] private GameObject _TutorialFinger;

	private NGUIMainMenu _MainMenu;

	public void Init(NGUIMainMenu inMainMenu)
	{
		_MainMenu = inMainMenu;
		_TutorialFinger.SetActive(false);
		_ChallengeCountLabel.gameObject.SetActive(false);
		MultiplayerManager.Instance.OnChallengeCountUpdated += HandleChallengeCountUpdated;
		MultiplayerManager.Instance.SyncChallengeCounts();
	}

	public void UnregisterDelegates()
	{
		MultiplayerManager.Instance.OnChallengeCountUpdated -= HandleChallengeCountUpdated;
	}

	public void ShowMultiplayerTutorial()
	{
		_TutorialFinger.SetActive(true);
		_MainMenu.SetTutorialText(LM.Localize("MultiplayerTut"));
	}

	/// <summary>
	/// A press ends the multiplayer tutorial for good. True when the multiplayer UI may open.
	/// </summary>
	public bool HandleMultiplayerButtonPressed()
	{
		if (_TutorialFinger.activeSelf)
		{
			_TutorialFinger.SetActive(false);
			_MainMenu.SetTutorialText(null);
			PersistentPlayerData.Instance.HasSeenMultiplayerTutorial = true;
			PersistentPlayerData.Instance.Save();
		}
		return MultiplayerManager.Instance.IsEnabled;
	}

	private void HandleChallengeCountUpdated(string inCount)
	{
		_ChallengeCountLabel.text = inCount;
		_ChallengeCountLabel.gameObject.SetActive(inCount != "0");
	}
}
