using UnityEngine;

/// <summary>
/// The opening of the main menu scene: the mannequin's intro flourish, once per run of the game.
/// The menu starts its music and offers only once the intro has played.
/// </summary>
public class Intro : MonoBehaviour
{
	public static bool HasPlayedIntro;

	[SerializeField]
	private float _IntroDuration = 2.0f;

	public static Intro Instance
	{
		get; private set;
	}

	public PlayerMannequin PlayerMannequin
	{
		get; private set;
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		PlayerMannequin = GameObject.FindGameObjectWithTag("PlayerMannequin").GetComponent<PlayerMannequin>();
		if (!HasPlayedIntro)
		{
			PlayerMannequin.PlayFlourish("Intro");
			Invoke("HandleIntroFinished", _IntroDuration);
		}
	}

	/// <summary>
	/// The NGUI main menu waits for the intro to start its music and its session-start messages.
	/// </summary>
	private void HandleIntroFinished()
	{
		HasPlayedIntro = true;
		NGUIMainMenu mainMenu = FindObjectOfType<NGUIMainMenu>();
		if (mainMenu != null)
		{
			mainMenu.StartMusic();
			mainMenu.ShowMessageUponInitialBoot();
		}
	}
}
