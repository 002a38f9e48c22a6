using UnityEngine;

/// <summary>
/// Plays the menu music and the UI sounds. It is kept across scenes, so the music runs on.
/// </summary>
public class UIAudioManager : MonoBehaviour
{
	private static UIAudioManager _Instance;

	private AudioSource _MusicSource;

	private AudioSource _UISource;

	public static UIAudioManager Instance
	{
		get
		{
			if (!_Instance)
			{
				GameObject audioObject = new GameObject("UIAudioManager");
				DontDestroyOnLoad(audioObject);
				_Instance = audioObject.AddComponent<UIAudioManager>();
			}
			return _Instance;
		}
	}

	private void Awake()
	{
		_MusicSource = gameObject.AddComponent<AudioSource>();
		_MusicSource.loop = true;
		_UISource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Starts the clip as looping music, unless it is already playing; the volume is set either way.
	/// </summary>
	public void PlayMusic(AudioClip inClip, float inVolume)
	{
		_MusicSource.volume = inVolume;
		if (_MusicSource.clip != inClip || !_MusicSource.isPlaying)
		{
			_MusicSource.clip = inClip;
			_MusicSource.Play();
		}
	}

	public void PlayUIAudio(AudioClip inClip)
	{
		_UISource.PlayOneShot(inClip);
	}
}
