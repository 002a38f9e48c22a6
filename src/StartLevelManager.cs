using UnityEngine;

/// <summary>
/// Starts a round: loads a game level, the default one unless another is named.
/// </summary>
public class StartLevelManager
{
	public const string DefaultLevelName = "Game";

	private static StartLevelManager _Instance;

	public static StartLevelManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StartLevelManager();
			}
			return _Instance;
		}
	}

	public void StartGame(string inLevelName = null)
	{
		Application.LoadLevel(string.IsNullOrEmpty(inLevelName) ? DefaultLevelName : inLevelName);
	}

	public AsyncOperation StartGameAsync()
	{
		return Application.LoadLevelAsync(DefaultLevelName);
	}
}
