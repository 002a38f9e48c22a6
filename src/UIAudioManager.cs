using UnityEngine;

/// <summary>
/// Plays the menu music and the UI sounds. It is kept across scenes, so the music runs on.
/// </summary>
public class UIAudioManager : MonoBehaviour
{
	private static UIAudioManager _Instance;

	private AudioSource _MusicSource;

	private AudioSource _UISource;

	private float _FadeTarget;

	private float _FadeSpeed;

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
		_FadeSpeed = 0.0f;
		_MusicSource.volume = inVolume;
		if (_MusicSource.clip != inClip || !_MusicSource.isPlaying)
		{
			_MusicSource.clip = inClip;
			_MusicSource.Play();
		}
	}

	/// <summary>
	/// As PlayMusic, but a clip that starts fades in over inFadeTime seconds.
	/// </summary>
	public void PlayMusic(AudioClip inClip, float inVolume, float inFadeTime)
	{
		bool isStarting = _MusicSource.clip != inClip || !_MusicSource.isPlaying;
		PlayMusic(inClip, inVolume);
		if (isStarting && inFadeTime > 0.0f)
		{
			_MusicSource.volume = 0.0f;
			_FadeTarget = inVolume;
			_FadeSpeed = inVolume / inFadeTime;
		}
	}

	private void Update()
	{
		if (_FadeSpeed > 0.0f)
		{
			_MusicSource.volume = Mathf.Min(_FadeTarget, _MusicSource.volume + _FadeSpeed * Time.deltaTime);
			if (_MusicSource.volume >= _FadeTarget)
			{
				_FadeSpeed = 0.0f;
			}
		}
	}

	public void PlayUIAudio(AudioClip inClip)
	{
		_UISource.PlayOneShot(inClip);
	}
}
