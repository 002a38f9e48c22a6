// The host: plays Unity's part. It builds the scene the code names, runs the engine stand-in's frame loop and
// reads typed commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] inArgs)
	{
		// The flag may appear anywhere among the arguments, and it picks the NGUI main menu over
		// the IMGUI one.
		bool ngui = inArgs.Contains("--ngui");
		Application.platform = RuntimePlatform.Android;
		// Each scene load the game asks for is rebuilt by the host, with the same menu kind chosen
		// at start.
		EngineHost.LoadSceneHandler = (level) => Scenes.Build(level, ngui);
		Scenes.Build("MainMenu", ngui);
		// One second of frames lets the first menu start and finish its opening transition.
		EngineHost.RunFor(1f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so extra spaces between words do no harm.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Run(words)) break;
			}
			catch (Exception e)
			{
				// A method called by reflection wraps its exception, so the inner message is the
				// one shown.
				Console.WriteLine("  error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	// Runs one typed command and prints its effect; false on quit.
	static bool Run(string[] inWords)
	{
		switch (inWords[0].ToLowerInvariant())
		{
		case "show":
			foreach (DrawRecord draw in EngineHost.Draws)
			{
				string what = string.IsNullOrEmpty(draw.Text) ? draw.TextureName : draw.Text;
				if (string.IsNullOrEmpty(what)) continue;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} \"{1}\" at ({2:0},{3:0}) {4:0}x{5:0}",
					draw.Kind, what, draw.Rect.x, draw.Rect.y, draw.Rect.width, draw.Rect.height));
			}
			foreach (string described in Scenes.Describe())
				Console.WriteLine("  " + described);
			return true;
		case "click":
			EngineHost.Click(Number(inWords, 1), Number(inWords, 2));
			EngineHost.RunFor(0.5f);
			break;
		case "key":
			EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), inWords[1], true));
			EngineHost.RunFor(0.5f);
			break;
		case "tap":
			object top = Scenes.TopMenu();
			// GetMethod matches the public method name exactly, case included, on the top popup or
			// the top menu.
			var method = top == null ? null : top.GetType().GetMethod(inWords[1]);
			if (method == null) { Console.WriteLine("  no such button: " + inWords[1]); return true; }
			// Every argument is passed as null, one per parameter.
			method.Invoke(top, new object[method.GetParameters().Length]);
			EngineHost.RunFor(0.5f);
			break;
		case "push":
			Scenes.Push(inWords[1]);
			EngineHost.RunFor(1f);
			break;
		case "stage":
			// The stage is saved at once, so the game reads the new stage from saved data.
			PersistentPlayerData.Instance.TutorialStage = Enum.Parse<PersistentPlayerData.TutorialStages>(inWords[1], true);
			PersistentPlayerData.Instance.Save();
			EngineHost.RunFor(0.5f);
			break;
		case "wait":
			EngineHost.RunFor(Number(inWords, 1));
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("  commands: show, click X Y, key NAME, tap METHOD, push MENU, stage NAME, wait SECONDS, quit");
			return true;
		}
		// After each command that changes state, the menu stack and any links opened are printed;
		// the list is cleared so each link is printed once.
		foreach (string described in Scenes.Describe().Where(d => d.StartsWith("menus:")))
			Console.WriteLine("  " + described);
		foreach (string url in EngineHost.OpenedURLs)
			Console.WriteLine("  opened " + url);
		EngineHost.OpenedURLs.Clear();
		return true;
	}

	static float Number(string[] inWords, int inIndex)
	{
		// Invariant culture makes 0.5 parse the same in every locale.
		return float.Parse(inWords[inIndex], CultureInfo.InvariantCulture);
	}
}
