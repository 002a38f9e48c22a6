/// <summary>
/// Starts the game's services once per run, before the first menu sets itself up.
/// </summary>
public static class Loader
{
	public static bool HasLoaded
	{
		get; private set;
	}

	/// <summary>
	/// True once everything is loaded, which it is when this returns.
	/// </summary>
	public static bool LoadIfNotLoaded()
	{
		if (!HasLoaded)
		{
			LocalizationManager.Instance.EnsureLoaded();
			PoolingManager.Instance.EnsuredLoaded();
			LocalNotificationManager.Instance.EnsureLoaded();
			SharedUI.Instance.EnsureLoaded();
			TutorialTextManager.Instance.EnsureLoaded();
			PlatformServices.Instance.Ads.EnsureLoaded();
			MultiplayerManager.Instance.EnsureLoaded();
			HasLoaded = true;
		}
		return HasLoaded;
	}
}
