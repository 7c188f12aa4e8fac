// Drives the game as the host starts it: fresh prefs, the scenes loaded through the host's builders,
// frames stepped, and taps given through the input stand-in at a button's place on screen.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static bool registered;

	/// <summary>An empty world with fresh prefs; the game's statics that carry a start point are reset.</summary>
	public static void Fresh()
	{
		if (!registered)
		{
			Scenes.Register();
			EngineHost.RegisterScene("Empty", () => { });
			registered = true;
		}
		// Loading an empty scene ends the last test's objects as a scene change does.
		EngineHost.LoadScene("Empty");
		EngineHost.Reset();
		EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.Language = SystemLanguage.English;
		IM.startsIn = IM.StartPoint.Menu;
		MainMenu.BackFromRace = false;
		LocalizationManager.ResetDefault();
		TournamentControl.lastTournament = null;
		GT.Game = GT.TypeGame.Adventure;
		CupsManager.InfoTrack = default;
	}

	/// <summary>From the host's start (the logos), with fresh prefs, until the menu scene runs.</summary>
	public static void StartToMenu()
	{
		Fresh();
		StartAgain();
	}

	/// <summary>The game started again on the saved data, from the logos until the menu scene runs.</summary>
	public static void StartAgain()
	{
		EngineHost.LoadScene(Scenes.First);
		Until(() => Application.loadedLevelName == "InteractiveInterface", 30);
		EngineHost.StepSeconds(1);
	}

	/// <summary>Steps frames until the condition holds, failing after the given game seconds.</summary>
	public static void Until(Func<bool> condition, float seconds)
	{
		float end = Time.time + seconds;
		while (!condition())
		{
			Assert.True(Time.time < end, "timed out");
			EngineHost.Step();
		}
	}

	/// <summary>
	/// A tap on the target: it is brought in front of the main camera (nearest to the pointer), pressed
	/// and released there, then put back.
	/// </summary>
	public static void Tap(Component target, float hold = 0.1f)
	{
		Camera cam = Camera.main;
		Transform t = target.transform;
		Vector3 old = t.position;
		t.position = cam.transform.position + cam.transform.forward * 2f;
		Vector3 screen = cam.WorldToScreenPoint(t.position);
		EngineHost.SetMouse(screen, true);
		EngineHost.StepSeconds(hold);
		EngineHost.SetMouse(screen, false);
		EngineHost.Step(2);
		t.position = old;
		EngineHost.StepSeconds(0.5f);
	}

	/// <summary>
	/// A finger put on the target as Tap does, dragged by the given pixels and lifted, as a phone gives it: the
	/// touch, and the mouse that follows it. A drag by zero is a tap with its touch.
	/// </summary>
	public static void Drag(Component target, Vector2 by)
	{
		Camera cam = Camera.main;
		Transform t = target.transform;
		Vector3 old = t.position;
		t.position = cam.transform.position + cam.transform.forward * 2f;
		Vector2 at = cam.WorldToScreenPoint(t.position);
		Fingers(EngineHost.MakeTouch(0, at, Vector2.zero, TouchPhase.Began));
		for (int i = 1; i <= 10; i++) Fingers(EngineHost.MakeTouch(0, at + by * i / 10f, by / 10f, TouchPhase.Moved));
		for (int i = 0; i < 5; i++) Fingers(EngineHost.MakeTouch(0, at + by, Vector2.zero, TouchPhase.Stationary));
		Fingers(EngineHost.MakeTouch(0, at + by, Vector2.zero, TouchPhase.Ended));
		EngineHost.SetTouches();
		EngineHost.Step(2);
		t.position = old;
		EngineHost.StepSeconds(0.5f);
	}

	/// <summary>One frame of fingers on the screen, given as a phone gives them: the touches, and the mouse that
	/// the player makes of the first one (the desktop player reads the mouse). No finger: all lifted.</summary>
	public static void Fingers(params Touch[] touches)
	{
		EngineHost.SetTouches(touches);
		if (touches.Length > 0) EngineHost.SetMouse(touches[0].position, touches[0].phase != TouchPhase.Ended);
		else EngineHost.SetMouse(Input.mousePosition, false);
		EngineHost.Step();
	}

	/// <summary>From the menu's Quick race button until the countdown is over.</summary>
	public static void QuickRace()
	{
		StartToMenu();
		Tap(One<MainMenu>().QuickRaceButton);
		Until(() => GM.startTime > 0, 20);
		EngineHost.StepSeconds(1); // the HUD slides in
	}

	/// <summary>The player's car driven into the checkpoint (the stand-in sends no triggers by itself).</summary>
	public static void Pass(Collider checkPoint)
	{
		GM.mainCar.transform.position = checkPoint.transform.position;
		EngineHost.SendCollision(GM.mainCar.gameObject, "OnTriggerEnter", checkPoint);
		EngineHost.Step();
	}

	/// <summary>The player's car through every lap's checkpoints; its next pass of the line ends the race.</summary>
	public static void Laps()
	{
		for (int lap = 0; lap < GM.laps; lap++)
			foreach (Collider cp in GM.checkPoints) Pass(cp);
	}

	public static T One<T>() where T : Component
	{
		T[] all = EngineHost.All<T>();
		Assert.Single(all);
		return all[0];
	}
}
