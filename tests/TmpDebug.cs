using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class TmpDebug
{
	readonly ITestOutputHelper _Out;
	public TmpDebug(ITestOutputHelper o) { _Out = o; }
	[Fact]
	public void Dbg()
	{
		new NGUITests();
		Intro.HasPlayedIntro = false;
		Scenes.Build("MainMenu", true);
		EngineHost.RunFor(1f);
		((NGUIMainMenu)MenuManager.Instance.TopMenu).DoPlay();
		EngineHost.RunFor(0.5f);
		Scenes.Push("NGUIRezMenu");
		EngineHost.RunFor(0.5f);
		((NGUIRezMenu)MenuManager.Instance.TopMenu).TryToRez();
		EngineHost.RunFor(0.5f);
		var p = (NGUIPopupMenu)Scenes.TopMenu();
		p.HandleOption1();
		foreach (var s in Scenes.Describe()) _Out.WriteLine(s);
		EngineHost.RunFor(0.5f);
		_Out.WriteLine("--");
		foreach (var s in Scenes.Describe()) _Out.WriteLine(s);
		foreach (var s in UnityEngine.Debug.Messages) _Out.WriteLine(s);
	}
}
