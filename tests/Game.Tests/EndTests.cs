// The end of a race: the end screen that the mode calls for, the best place with its stars and diamonds,
// the cups' ranking and its score sent to the ranking server, and the end screen's Retry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EndTests
{
	/// <summary>The player drives the race to its finish, first; the end screen follows once the ranking is done.</summary>
	static void Finish<T>() where T : Component
	{
		Play.Laps();
		Play.Pass(GM.checkPoints[0]);
		T screen = Play.One<T>();
		Play.Until(() => screen.gameObject.activeSelf, 15);
	}

	[Fact]
	public void FinishingFirstInAQuickRaceSavesTheBestPlaceAndAddsTheFirstPlacesDiamondsOnce()
	{
		Play.QuickRace();
		int diamonds = Money.GameDiamonds;
		Finish<EndGameGUI>();
		EngineHost.StepSeconds(7);
		// A quick race runs in the default tournament that VehicleManager makes.
		Assert.Equal(0, GhostPrefs.GetInt(TournamentControl.lastTournament.name + Application.loadedLevelName + "P", 5));
		Assert.Equal(diamonds + 3, GhostPrefs.GetInt("Diamonds", 0));
		EndGameGUI score = Play.One<EndGameGUI>();
		Assert.Same(GM.positionImages[0], score.transform.FindChild("position").renderer.material.mainTexture);
		// The screen's clip has counted up the time and the diamonds won (the place's three flying in), and shown the three stars.
		Assert.Equal(Chronometer.GetTimeString(GUIManager.finalTime), score.transform.FindChild("Time").GetComponent<TextMesh>().text);
		Assert.Equal((GM.mainCar.secondaryCoin + 3).ToString("0000"), score.transform.FindChild("Diamonds").GetComponent<TextMesh>().text);
		Assert.True(score.transform.FindChild("star03").gameObject.activeSelf);
		Assert.Empty(EngineHost.All<EndLeagueGUI>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FinishingFourthInAQuickRaceShowsNoStar()
	{
		Play.QuickRace();
		// Three rivals cross the line for the last time first.
		foreach (Car rival in GM.cars.Where(c => c.AI).Take(3))
		{
			for (int lap = 0; lap < GM.laps; lap++)
				foreach (Collider cp in GM.checkPoints) EngineHost.SendCollision(rival.gameObject, "OnTriggerEnter", cp);
			EngineHost.SendCollision(rival.gameObject, "OnTriggerEnter", GM.checkPoints[0]);
		}
		Finish<EndGameGUI>();
		EngineHost.StepSeconds(7);
		EndGameGUI score = Play.One<EndGameGUI>();
		Assert.Same(GM.positionImages[3], score.transform.FindChild("position").renderer.material.mainTexture);
		foreach (string star in new[] { "star01", "star02", "star03" })
			Assert.False(score.transform.FindChild(star).gameObject.activeSelf, star);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FinishingACupRaceSendsOneScore()
	{
		// The ranking server keeps the time sent: the race is run a year on, in a week that no other test sees.
		Web.Clock = () => DateTime.Now.AddYears(1);
		TextWriter console = Console.Out;
		var log = new StringWriter();
		try
		{
			Play.StartToMenu();
			Play.Tap(Play.One<MainMenu>().CupButton);
			Play.Until(() => CupsManager.CanPlayTournament, 10);
			EngineHost.StepSeconds(1);
			Play.Tap(Play.One<CupsManager>().Frames[0].transform.FindChild("TrackButton").GetComponent<BasicButton>());
			// Customize, stats, character, then the race: the first cup race shows its tutorial first.
			for (int i = 0; i < 3; i++) Play.Tap(Play.One<OptionsController>().ToRun);
			Play.Until(() => Application.loadedLevelName == "LoadCircuitTutorial", 5);
			Play.Tap(Play.One<TutorialScene>().button);
			Play.Until(() => GM.startTime > 0, 20);
			EngineHost.StepSeconds(1);
			Console.SetOut(log); // CupsManager logs the server's answer once per score sent
			Finish<EndLeagueGUI>();
			EngineHost.StepSeconds(1);
		}
		finally
		{
			Console.SetOut(console);
			Web.Clock = () => DateTime.Now;
		}
		Assert.Single(Regex.Matches(log.ToString(), "Sended Score Success"));
		Assert.Equal(30, GhostPrefs.GetInt("T0-Score-Me", 0));
		Assert.Empty(EngineHost.All<EndGameGUI>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AQuickRaceAfterTheCupsEndsOnTheQuickRacesScreenAndSendsNoScore()
	{
		Play.StartToMenu();
		Play.Tap(Play.One<MainMenu>().CupButton);
		Play.Until(() => CupsManager.CanPlayTournament, 10);
		EngineHost.StepSeconds(1);
		Play.Tap(Play.One<OptionsController>().Return);
		Play.Tap(Play.One<MainMenu>().QuickRaceButton);
		Play.Until(() => GM.startTime > 0, 20);
		EngineHost.StepSeconds(1);
		TextWriter console = Console.Out;
		var log = new StringWriter();
		try
		{
			Console.SetOut(log);
			Finish<EndGameGUI>();
			EngineHost.StepSeconds(1);
		}
		finally { Console.SetOut(console); }
		Assert.DoesNotContain("Sended Score", log.ToString());
		Assert.Empty(EngineHost.All<EndLeagueGUI>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RetryReloadsTheSameCircuit()
	{
		Play.QuickRace();
		string circuit = Application.loadedLevelName;
		Finish<EndGameGUI>();
		var loads = new List<string>();
		EngineHost.SceneLoaded += loads.Add;
		try
		{
			Play.Tap(Play.One<EndGameGUI>().transform.FindChild("buttonRetry").GetComponent<BasicButton>());
			Play.Until(() => loads.Count == 2, 5);
		}
		finally { EngineHost.SceneLoaded -= loads.Add; }
		Assert.Equal(new[] { "LoadCircuit", circuit }, loads);
		Assert.Empty(EngineHost.Errors);
	}
}
