using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void QuickRaceLoadsACircuitOfTheListWithSixCarsOnTheGrid()
	{
		Play.QuickRace();
		Assert.Contains(Application.loadedLevelName, Scenes.Circuits());
		Assert.Equal(6, GM.cars.Length);
		Assert.Equal(Enumerable.Range(0, 6), GM.cars.Select(c => c.properties.position));
		Assert.Equal(6, GM.cars.Select(c => c.properties.character).Distinct().Count());
		Assert.Single(GM.cars, c => !c.AI);
		Assert.All(GM.cars, c => Assert.True(c.properties.speed > 0 && c.maxVel == c.properties.speed));
		Assert.Equal("/3", Play.One<LapsCounter>().GetComponent<TextMesh>().text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DrivingThroughTheCheckpointsOfEveryLapEndsTheRaceWithPlacesForAllCars()
	{
		Play.QuickRace();
		bool ended = false;
		GM.EndRace += () => ended = true;
		Play.Laps();
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(GM.laps.ToString(), Play.One<LapCounter>().GetComponent<TextMesh>().text);
		Assert.False(ended);
		Play.Pass(GM.checkPoints[0]);
		Assert.True(ended);
		Assert.All(GM.cars, c => Assert.True(c.finishedRace));
		Assert.Equal(Enumerable.Range(0, 6), GM.cars.Select(c => c.properties.lastRacePos).OrderBy(p => p));
		Assert.Equal(0, GM.mainCar.properties.lastRacePos);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACoinPickupAddsToTheSavedCoins()
	{
		Play.QuickRace();
		Play.Pass(GM.checkPoints[0]); // the first lap lays the coins on the track
		Collider coin = EngineHost.All<Collider>().First(c => c.tag == "C" && c.transform.parent.GetComponent<ItenSegment>() != null);
		int coins = Money.GameMoney;
		EngineHost.SendCollision(GM.mainCar.gameObject, "OnTriggerEnter", coin);
		EngineHost.Step();
		Assert.Equal(coins + 1, GhostPrefs.GetInt("Money", 0));
		Assert.True(coin == null);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ThePauseMenusRetryReloadsTheSameCircuit()
	{
		Play.QuickRace();
		string circuit = Application.loadedLevelName;
		var loads = new List<string>();
		EngineHost.SceneLoaded += loads.Add;
		try
		{
			Play.Tap(Play.One<PauseButton>());
			PauseMenu menu = Play.One<PauseMenu>();
			Assert.True(menu.gameObject.activeSelf);
			Play.Tap(menu.buttonAgain);
			Play.Until(() => Application.loadedLevelName == circuit && GM.cars != null, 5);
		}
		finally { EngineHost.SceneLoaded -= loads.Add; }
		Assert.Equal(new[] { "LoadCircuit", circuit }, loads);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ATutorialCircuitsFirstPopUpSlowsTheGameUntilATapOnItsCloseButton()
	{
		// The Training Cup's first circuit, as the player opens it: the tutorial scene, then the race.
		Play.StartToMenu();
		Play.Tap(Play.One<MainMenu>().AdventureButton);
		TournamentControl control = Play.One<TournamentControl>();
		Play.Tap(control.SwipeCol);
		Play.Tap(control.frame.frames[0].buttonFrame);
		Play.Until(() => Application.loadedLevelName == "LoadCircuitTutorial", 5);
		Play.Tap(Play.One<TutorialScene>().button);
		Play.Until(() => GM.startTime > 0, 20);
		TutorialGame tutorial = Play.One<TutorialGame>();
		Collider pause = Play.One<PauseButton>().collider;
		Assert.True(tutorial.tutorialTouch.activeSelf);
		Assert.Equal(0.01f, Time.timeScale);
		Assert.False(pause.enabled);

		Play.Tap(tutorial.closeButton);
		Assert.False(tutorial.tutorialTouch.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(pause.enabled);
		Assert.Empty(EngineHost.Errors);
	}
}
