using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The time by the game's time server, which the device's clock can't move. The server answers
/// with the UTC seconds since 1970; the time is asked again after an hour.
/// </summary>
public class AuthenticTimeKeeper : MonoBehaviour
{
	public const string TimeServerURL = "https://time.game-studio.example/utc";

	private const float _RefreshInterval = 3600.0f;

	private static AuthenticTimeKeeper _Instance;

	private DateTime _ServerTime;
	private float _ServerTimeReceivedAt = -1.0f;
	private bool _IsUpdating;

	public static AuthenticTimeKeeper Instance
	{
		get
		{
			if (!_Instance)
			{
				GameObject timeObject = new GameObject("AuthenticTimeKeeper");
				DontDestroyOnLoad(timeObject);
				_Instance = timeObject.AddComponent<AuthenticTimeKeeper>();
			}
			return _Instance;
		}
	}

	public bool HasAuthenticTime
	{
		get { return _ServerTimeReceivedAt >= 0.0f; }
	}

	/// <summary>
	/// The server's time, moved on by the time run since it answered.
	/// </summary>
	public DateTime AuthenticTime
	{
		get { return _ServerTime.AddSeconds(Time.realtimeSinceStartup - _ServerTimeReceivedAt); }
	}

	public void UpdateTimeFromServerIfNecessary()
	{
		if (!_IsUpdating && Application.internetReachability != NetworkReachability.NotReachable
			&& (!HasAuthenticTime || Time.realtimeSinceStartup - _ServerTimeReceivedAt > _RefreshInterval))
		{
			StartCoroutine(UpdateTimeFromServer());
		}
	}

	private IEnumerator UpdateTimeFromServer()
	{
		_IsUpdating = true;
		WWW request = new WWW(TimeServerURL);
		yield return request;
		long seconds;
		if (string.IsNullOrEmpty(request.error) && long.TryParse(request.text, out seconds))
		{
			_ServerTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
			_ServerTimeReceivedAt = Time.realtimeSinceStartup;
		}
		_IsUpdating = false;
	}
}
