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

		public static Object Load(string inPath) { return Load(inPath, null); }
		public static Object Load(string inPath, Type inType) { return Load(inPath, inType, 0); }
		internal static Object Load(string inPath, Type inType, int inDepth)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", inPath + ".json");
			if (!File.Exists(file)) return null;
			if (_Cache.TryGetValue(inPath, out Object cached)) return cached;
			string name = Path.GetFileName(inPath);
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				var obj = (Object)Serializer.Read(doc.RootElement, inType ?? Serializer.FindType(name), null, name, inDepth);
				obj.name = name;
				_Cache[inPath] = obj;
				if (obj is ScriptableObject) { Messages.Send(obj, "Awake"); Messages.Send(obj, "OnEnable"); }
				return obj;
			}
		}
	}

	public class WWW
	{
		/// <summary>Plays the web: gets each request's URL and gives the answer's text; null (the default: offline) is no answer.</summary>
		public static Func<string, string> Service;

		public WWW(string inURL)
		{
			text = Service == null ? null : Service(inURL);
			error = text == null ? "Network unreachable" : null;
		}

		public string text { get; private set; }
		public string error { get; private set; }

		public static string UnEscapeURL(string inText) { return System.Net.WebUtility.UrlDecode(inText); }
	}
}
