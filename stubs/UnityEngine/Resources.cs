// Stand-in for Unity's Resources (JSON files beside the program) and WWW (offline unless a test answers through WWW.Service).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> _Cache = new Dictionary<string, Object>();

		public static T Load<T>(string inPath) where T : Object { return Load(inPath, typeof(T)) as T; }
		public static Object Load(string inPath) { return Load(inPath, null); }
		public static Object Load(string inPath, Type inType) { return Load(inPath, inType, 0); }
		internal static Object Load(string inPath, Type inType, int inDepth)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", inPath + ".json");
			if (!File.Exists(file)) return null;
			string key = inPath;
			if (_Cache.TryGetValue(key, out Object cached) && cached) return inType == null || inType.IsInstanceOfType(cached) ? cached : null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				JsonElement root = doc.RootElement;
				Type type = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out JsonElement t) ? Serializer.FindType(t.GetString()) : null;
				type = type ?? (inType != null && inType != typeof(Object) ? inType : Serializer.FindType(Path.GetFileName(inPath)));
				if (type == null || (inType != null && !inType.IsAssignableFrom(type))) return null;
				object value = Serializer.Read(root, type, null, Path.GetFileName(inPath), inDepth);
				if (value is Object obj)
				{
					obj.name = Path.GetFileName(inPath);
					_Cache[key] = obj;
					if (obj is ScriptableObject) { Messages.Send(obj, "Awake"); Messages.Send(obj, "OnEnable"); }
				}
				return value as Object;
			}
		}
	}

	public class WWW
	{
		/// <summary>Plays the web: gets each request's URL and gives the answer's text; null (the default: offline) is no answer.</summary>
		public static Func<string, string> Service;

		public WWW(string inURL)
		{
			url = inURL;
			text = Service == null ? null : Service(inURL);
			error = text == null ? "Network unreachable" : null;
		}

		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public static string UnEscapeURL(string inText) { return System.Net.WebUtility.UrlDecode(inText); }
		public static string EscapeURL(string inText) { return System.Net.WebUtility.UrlEncode(inText); }
	}
}
