// Stand-in for Unity's Application, Time, Screen, Camera, SystemInfo, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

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
			return new AsyncOperation { isDone = true, progress = 1f };
		}
		public static void OpenURL(string inURL) { EngineHost.OpenedURLs.Add(inURL); }

		internal static void ResetState()
		{
			platform = RuntimePlatform.WindowsEditor;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
			targetFrameRate = -1;
			_IsLoadingLevel = false;
			_LoadedLevelName = "";
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time
	{
		public static float time => (float)EngineHost._Time;
		public static float timeSinceLevelLoad => (float)(EngineHost._Time - EngineHost._LevelLoadTime);
		public static float deltaTime => EngineHost.FrameStep * timeScale;
		public static float unscaledDeltaTime => EngineHost.FrameStep;
		public static float realtimeSinceStartup => (float)EngineHost._RealTime;
		public static int frameCount => (int)EngineHost._FrameCount;
		public static float timeScale { get; set; } = 1f;
	}

	public static class Screen
	{
		public static int width { get; set; } = EngineHost.ScreenWidth;
		public static int height { get; set; } = EngineHost.ScreenHeight;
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
		public float orthographicSize = 5f, depth;
		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = "Windows 10 (10.0.0) 64bit";
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;
		public static List<string> Messages { get; } = new List<string>();
		static void Write(string inKind, object inMessage)
		{
			if (Messages.Count >= 1000) Messages.RemoveAt(0);
			Messages.Add(inKind + inMessage);
			if (Environment.GetEnvironmentVariable("UNITY_LOG") != null) Console.Error.WriteLine(inKind + inMessage);
		}
		public static void Log(object inMessage, Object inContext = null) { Write("", inMessage); }
		public static void LogWarning(object inMessage, Object inContext = null) { Write("Warning: ", inMessage); }
		public static void LogError(object inMessage, Object inContext = null) { Write("Error: ", inMessage); }
		public static void LogException(Exception inException) { Write("Exception: ", inException); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
		public static void SetInt(string k, int v) { _Values[k] = v; }
		public static void SetFloat(string k, float v) { _Values[k] = v; }
		public static void SetString(string k, string v) { _Values[k] = v; }
		public static int GetInt(string k, int d = 0) => _Values.TryGetValue(k, out object v) && v is int i ? i : d;
		public static float GetFloat(string k, float d = 0f) => _Values.TryGetValue(k, out object v) && v is float f ? f : d;
		public static string GetString(string k, string d = "") => _Values.TryGetValue(k, out object v) && v is string s ? s : d;
		public static bool HasKey(string k) => _Values.ContainsKey(k);
		public static void DeleteKey(string k) { _Values.Remove(k); }
		public static void DeleteAll() { _Values.Clear(); }
		public static void Save() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Arabic = 1, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Finnish = 13, French = 14, German = 15, Greek = 16,
		Hungarian = 18, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Norwegian = 26, Polish = 27, Portuguese = 28,
		Romanian = 29, Russian = 30, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
		ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}
}
