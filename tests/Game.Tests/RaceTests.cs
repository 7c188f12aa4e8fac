using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RaceTests
{
	readonly ITestOutputHelper output;
	public RaceTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Explore()
	{
		Play.StartToMenu();
		EngineHost.Errors.Clear();
		Play.Tap(Play.One<MainMenu>().QuickRaceButton);
		EngineHost.StepSeconds(2);
		output.WriteLine("level " + Application.loadedLevelName + " t " + Time.time);
		for (int s = 0; s < 12; s++)
		{
			EngineHost.StepSeconds(2);
			string line = "t " + Time.time.ToString("0.0") + " start " + GM.startTime;
			foreach (Car c in GM.cars) line += " | " + c.name + (c.AI ? "" : "*") + " " + c.transform.position.ToString() + " v" + c.velMag.ToString("0.0") + " f" + c.transform.forward + " av" + c.rigidbody.velocity.normalized + " p" + GM.GetPosition(c);
			output.WriteLine(line);
		}
		foreach (var e in EngineHost.Errors) output.WriteLine("ERR " + e);
	}
}
