// The start: does the engine's part of starting the game. It registers the scene builders, loads the
// first scene (the logos) and steps frames until the game quits or the time limit, printing each scene
// load and the log.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
		EngineHost.SceneLoaded += name => Console.WriteLine("== scene loaded: " + name);
		Scenes.Register();
		EngineHost.LoadScene(Scenes.First);
		EngineHost.StepSeconds(seconds);
		Console.WriteLine(EngineHost.QuitRequested ? "== the game quit" : "== time limit reached at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		return 0;
	}
}
