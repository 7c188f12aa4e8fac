using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchH7
{
	readonly ITestOutputHelper o;
	public ScratchH7(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Logos()
	{
		Play.Fresh();
		string log = "";
		Action<string> h = n => log += n + "@" + Time.time + " ";
		EngineHost.SceneLoaded += h;
		EngineHost.LoadScene(Scenes.First);
		EngineHost.StepSeconds(15);
		o.WriteLine(log);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
		// skip
		Play.Fresh(); log = "";
		EngineHost.LoadScene(Scenes.First);
		EngineHost.StepSeconds(0.5f);
		EngineHost.SetMouse(new Vector3(10,10,0), true);
		EngineHost.StepSeconds(0.2f);
		EngineHost.SetMouse(new Vector3(10,10,0), false);
		EngineHost.StepSeconds(4);
		o.WriteLine("skip: " + log);
		EngineHost.SceneLoaded -= h;
		var lc = EngineHost.All<LoadCircuit>();
		o.WriteLine("lc " + lc.Length);
	}

	[Fact]
	public void MenuButtons()
	{
		Play.StartToMenu();
		var mm = Play.One<MainMenu>();
		var cm = Play.One<IM>().configManagerOthers;
		Play.Tap(mm.ConfigButton);
		o.WriteLine("cfg active " + cm.gameObject.activeSelf + " configs " + cm.configs.activeSelf);
		EngineHost.StepSeconds(1);
		Play.Tap(cm.buttonCredits);
		EngineHost.StepSeconds(1);
		o.WriteLine("credits " + cm.credits.activeSelf + " back " + cm.buttonBack.gameObject.activeSelf + " cam " + cm.cameraCredits.transform.position);
		EngineHost.StepSeconds(2);
		o.WriteLine("cam " + cm.cameraCredits.transform.position);
		Play.Tap(cm.buttonBack);
		EngineHost.StepSeconds(1);
		o.WriteLine("configs " + cm.configs.activeSelf + " credits " + cm.credits.activeSelf);
		Play.Tap(cm.backSound);
		o.WriteLine("sound " + SoundEffectsStatic.Volume);
		Play.Tap(cm.buttonClose);
		EngineHost.StepSeconds(1);
		o.WriteLine("cfg active " + cm.gameObject.activeSelf);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
		EngineHost.Errors.Clear();
		Play.Tap(mm.MoneyButton);
		EngineHost.StepSeconds(1);
		o.WriteLine("store " + Play.One<BuyPopUpManager>().gameObject.activeSelf);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
		EngineHost.SetKey(KeyCode.Escape, true); EngineHost.Step(2);
		o.WriteLine("quit " + EngineHost.QuitRequested);
	}

	[Theory]
	[InlineData("Quick")]
	[InlineData("Cups")]
	[InlineData("Adventure")]
	public void Modes(string b)
	{
		Play.StartToMenu();
		var mm = Play.One<MainMenu>();
		string log = "";
		Action<string> h = n => log += n + "@" + Time.time + " ";
		EngineHost.SceneLoaded += h;
		Play.Tap(b == "Quick" ? mm.QuickRaceButton : b == "Cups" ? mm.CupButton : mm.AdventureButton);
		EngineHost.StepSeconds(3);
		EngineHost.SceneLoaded -= h;
		o.WriteLine(log + " game " + GT.Game + " mm " + mm.gameObject.activeSelf);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
	}

	[Theory]
	[InlineData(IM.StartPoint.Cups)]
	[InlineData(IM.StartPoint.Configure)]
	[InlineData(IM.StartPoint.Tournament)]
	public void Starts(IM.StartPoint p)
	{
		Play.StartToMenu();
		IM.startsIn = p;
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(2);
		o.WriteLine(p + " errors: " + string.Join("\n", EngineHost.Errors));
	}
}

public class ScratchH14
{
	readonly ITestOutputHelper o;
	public ScratchH14(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Code()
	{
		Play.StartToMenu();
		IM im = Play.One<IM>();
		im.SendMessage("IntrasonicCode", "158601");
		EngineHost.StepSeconds(1);
		o.WriteLine("princess " + GhostPrefs.GetInt("Princess", 0) + " finn " + GhostPrefs.GetInt("Finn", 0) + " idx " + UnlockPack.index);
		var up = EngineHost.All<UnlockPack>();
		foreach (var u in up) o.WriteLine("up " + u.gameObject.activeSelf);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
	}

	[Fact]
	public void Badge()
	{
		MainMenu.Echo = true;
		Play.StartToMenu();
		var tm = Play.One<TutorialManager>();
		o.WriteLine("tm " + tm.gameObject.activeSelf + " " + tm.text.text);
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(1);
		tm = Play.One<TutorialManager>();
		o.WriteLine("tm " + tm.gameObject.activeSelf + " " + tm.text.text);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
		MainMenu.Echo = false;
	}

	[Fact]
	public void TutorialSceneAndDecode()
	{
		Play.StartToMenu();
		string log = "";
		Action<string> h = n => log += n + "@" + Time.time + " ";
		EngineHost.SceneLoaded += h;
		GT.Game = GT.TypeGame.Cups;
		LoadCircuit.levelName = Scenes.Circuits()[0];
		EngineHost.LoadScene("LoadCircuitTutorial");
		EngineHost.StepSeconds(2);
		Play.Tap(Play.One<TutorialScene>().button);
		EngineHost.StepSeconds(3);
		o.WriteLine(log);
		o.WriteLine(string.Join("\n", EngineHost.Errors)); EngineHost.Errors.Clear();
		IntrasonicsManager.Decode(IntrasonicsManager.DecodeEvent.Gumball);
		EngineHost.StepSeconds(1);
		foreach (var u in EngineHost.All<UnlockPack>()) o.WriteLine("up " + u.gameObject.activeSelf + " " + u.renderPacks[3].material.mainTexture.name);
		foreach (var u in EngineHost.All<PauseMenu>()) o.WriteLine("pause " + u.gameObject.activeSelf + " ts " + Time.timeScale);
		o.WriteLine(string.Join("\n", EngineHost.Errors));
		EngineHost.SceneLoaded -= h;
		log = "";
		Play.StartToMenu();
		EngineHost.SceneLoaded += h;
		EngineHost.LoadScene("LoadCircuitTutorial");
		EngineHost.StepSeconds(31);
		o.WriteLine("30s: " + log);
		EngineHost.SceneLoaded -= h;
	}
}
