// Stand-in for Unity's Application, Time, Screen, Camera, SystemInfo, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool _IsLoadingLevel;
		internal static string _LoadedLevelName = "";

		public static RuntimePlatform platform { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static int targetFrameRate { get; set; }
		public static bool isPlaying => true;
		public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor;
		public static bool isLoadingLevel => _IsLoadingLevel;
		public static string loadedLevelName => _LoadedLevelName;
		public static string persistentDataPath
		{
			get
			{
				// Unity picks this folder itself; here it comes from the PERSISTENT_DATA_PATH
				// variable, or else a PersistentData folder under the working directory, and it is
				// created on every read.
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.GetFullPath("PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		static Application() { ResetState(); }

		public static void LoadLevel(string inName) { EngineHost.LoadLevel(inName); }
		public static AsyncOperation LoadLevelAsync(string inName)
		{
			EngineHost.LoadLevel(inName);
			return new AsyncOperation();
		}
		public static void OpenURL(string inURL) { EngineHost.OpenedURLs.Add(inURL); }

		internal static void ResetState()
		{
			platform = RuntimePlatform.WindowsEditor;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
			_IsLoadingLevel = false;
			_LoadedLevelName = "";
		}
	}

	public class AsyncOperation { }

	public static class Time
	{
		public static float timeSinceLevelLoad => (float)(EngineHost._Time - EngineHost._LevelLoadTime);
		public static float deltaTime => EngineHost.FrameStep;
		public static float realtimeSinceStartup => (float)EngineHost._Time;
		public static int frameCount => (int)EngineHost._FrameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, unlike Unity's read-only Screen.width; it takes EngineHost.ScreenWidth
		/// once, when Screen's statics are set up, while height reads EngineHost on each call.
		/// </summary>
		public static int width { get; set; } = EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.AllGameObjects)
					if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public static class SystemInfo
	{
		public static string operatingSystem => "Windows 10 (10.0.0) 64bit";
	}

	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static List<string> Messages { get; } = new List<string>();
		static void Write(string inKind, object inMessage)
		{
			// Messages go to this list rather than a console, keeping the latest 1000 by dropping
			// the oldest.
			if (Messages.Count >= 1000) Messages.RemoveAt(0);
			Messages.Add(inKind + inMessage);
		}
		public static void Log(object inMessage) { Write("", inMessage); }
		public static void LogError(object inMessage) { Write("Error: ", inMessage); }
		public static void LogException(Exception inException) { Write("Exception: ", inException); }
	}

	// Kept in a file under persistentDataPath: written on Save, read back on first use after a start.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> _Values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, int> Values => _Values ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		public static void SetInt(string k, int v) { Values[k] = v; }
		public static int GetInt(string k, int d = 0) => Values.TryGetValue(k, out int v) ? v : d;
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value)); }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Portuguese, Spanish, ChineseSimplified, ChineseTraditional }
}
