using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Save data from the player's other devices: the platform's cloud sync leaves them beside the
/// save as CloudPlayerData.json.
/// </summary>
public static class MaxAxeCloudSaveUtils
{
	private static string IncomingFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "CloudPlayerData.json"); }
	}

	/// <summary>
	/// When cloud data came in, it replaces the save and is loaded, then inOnReceived runs; true
	/// then.
	/// </summary>
	public static bool ReceiveIncomingCloudData(Action inOnReceived)
	{
		if (!File.Exists(IncomingFilePath))
		{
			return false;
		}
		File.Copy(IncomingFilePath, PersistentPlayerData.FilePath, true);
		File.Delete(IncomingFilePath);
		PersistentPlayerData.Reload();
		inOnReceived();
		return true;
	}
}
