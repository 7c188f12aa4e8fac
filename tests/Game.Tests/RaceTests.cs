using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>From the menu's Quick race button until the countdown is over.</summary>
	static void QuickRace()
	{
		Play.StartToMenu();
		Play.Tap(Play.One<MainMenu>().QuickRaceButton);
		Play.Until(() => GM.startTime > 0, 20);
		EngineHost.StepSeconds(1); // the HUD slides in
	}

	/// <summary>The player's car driven into the checkpoint (the stand-in sends no triggers by itself).</summary>
	static void Pass(Collider checkPoint)
	{
		GM.mainCar.transform.position = checkPoint.transform.position;
		EngineHost.SendCollision(GM.mainCar.gameObject, "OnTriggerEnter", checkPoint);
		EngineHost.Step();
	}

	[Fact]
	public void QuickRaceLoadsACircuitOfTheListWithSixCarsOnTheGrid()
	{
		QuickRace();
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
		QuickRace();
		bool ended = false;
		GM.EndRace += () => ended = true;
		for (int lap = 0; lap < GM.laps; lap++)
			foreach (Collider cp in GM.checkPoints) Pass(cp);
		EngineHost.StepSeconds(0.5f);
		Assert.Equal(GM.laps.ToString(), Play.One<LapCounter>().GetComponent<TextMesh>().text);
		Assert.False(ended);
		Pass(GM.checkPoints[0]);
		Assert.True(ended);
		Assert.All(GM.cars, c => Assert.True(c.finishedRace));
		Assert.Equal(Enumerable.Range(0, 6), GM.cars.Select(c => c.properties.lastRacePos).OrderBy(p => p));
		Assert.Equal(0, GM.mainCar.properties.lastRacePos);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACoinPickupAddsToTheSavedCoins()
	{
		QuickRace();
		Pass(GM.checkPoints[0]); // the first lap lays the coins on the track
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
		QuickRace();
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
}
