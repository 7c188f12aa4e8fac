/*
 * Drives quick races and a tutorial race through Play and checks the grid, laps and the race end,
 * pickups, pause retry, touch steering, turbo, power-up boxes and the camera switch. No triggers
 * or touches arrive on their own, so the code builds them: EngineHost.SendCollision stands for
 * trigger contacts and Play.Fingers feeds one frame of touches per call. Steer and the turbo test
 * keep a finger on WheelPoint to drive the car, and DriveOver finds what lies at a checkpoint with
 * a downward ray cast. After QuickRace the tests read race state from GM's statics: cars, laps,
 * checkPoints and mainCar.
 */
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
		// Grid positions have to run 0 to 5 in the same order as GM.cars.
		Assert.Equal(Enumerable.Range(0, 6), GM.cars.Select(c => c.properties.position));
		Assert.Equal(6, GM.cars.Select(c => c.properties.character).Distinct().Count());
		// Exactly one car is not AI, and that car is the player's.
		Assert.Single(GM.cars, c => !c.AI);
		// Each car's maxVel has to equal the speed set in its properties.
		Assert.All(GM.cars, c => Assert.True(c.properties.speed > 0 && c.maxVel == c.properties.speed));
		// The LapsCounter text shows the slash and the total, without the current lap.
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
		// After every lap's checkpoints the counter shows GM.laps, but the race has not ended yet.
		// Crossing checkPoints[0] once more, on the next line, is what ends it.
		Assert.Equal(GM.laps.ToString(), Play.One<LapCounter>().GetComponent<TextMesh>().text);
		Assert.False(ended);
		Play.Pass(GM.checkPoints[0]);
		Assert.True(ended);
		Assert.All(GM.cars, c => Assert.True(c.finishedRace));
		// Sorted places have to be 0 to 5, each used once. The player's car, the only one driven
		// through the checkpoints, comes first with place 0.
		Assert.Equal(Enumerable.Range(0, 6), GM.cars.Select(c => c.properties.lastRacePos).OrderBy(p => p));
		Assert.Equal(0, GM.mainCar.properties.lastRacePos);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACoinPickupAddsToTheSavedCoins()
	{
		Play.QuickRace();
		Play.Pass(GM.checkPoints[0]); // the first lap lays the coins on the track
		// Only tag "C" colliders whose parent is an ItenSegment count, which limits the search to
		// coins laid on the track.
		Collider coin = EngineHost.All<Collider>().First(c => c.tag == "C" && c.transform.parent.GetComponent<ItenSegment>() != null);
		int coins = Money.GameMoney;
		EngineHost.SendCollision(GM.mainCar.gameObject, "OnTriggerEnter", coin);
		EngineHost.Step();
		// The saved prefs are read rather than Money.GameMoney, so the pickup has to be written to
		// storage at once.
		Assert.Equal(coins + 1, GhostPrefs.GetInt("Money", 0));
		// The engine's == reports a destroyed object as null, so this checks that the coin was
		// removed.
		Assert.True(coin == null);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ThePauseMenusRetryReloadsTheSameCircuit()
	{
		Play.QuickRace();
		string circuit = Application.loadedLevelName;
		var loads = new List<string>();
		// The event is static, so the handler is removed in finally to keep later tests from
		// adding to this list.
		EngineHost.SceneLoaded += loads.Add;
		try
		{
			Play.Tap(Play.One<PauseButton>());
			PauseMenu menu = Play.One<PauseMenu>();
			Assert.True(menu.gameObject.activeSelf);
			Play.Tap(menu.buttonAgain);
			// GM.cars being set again shows that the reloaded race has been built.
			Play.Until(() => Application.loadedLevelName == circuit && GM.cars != null, 5);
		}
		finally { EngineHost.SceneLoaded -= loads.Add; }
		// Retry goes through the LoadCircuit scene and then the same circuit, with no other loads
		// in between.
		Assert.Equal(new[] { "LoadCircuit", circuit }, loads);
		// The pause's slowed time has to be back to normal after the retry.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ATutorialCircuitsFirstPopUpSlowsTheGameUntilATapOnItsCloseButton()
	{
		// The Training Cup's first circuit, as the player opens it: the tutorial scene, then the race.
		Play.StartToMenu();
		TournamentControl control = AdventureTests.ToTournamentList();
		Play.Tap(control.SwipeCol);
		Play.Tap(control.frame.frames[0].buttonFrame);
		Play.Until(() => Application.loadedLevelName == "LoadCircuitTutorial", 5);
		Play.Tap(Play.One<TutorialScene>().button);
		Play.Until(() => GM.startTime > 0, 20);
		TutorialGame tutorial = Play.One<TutorialGame>();
		Collider pause = Play.One<PauseButton>().collider;
		Assert.True(tutorial.tutorialTouch.activeSelf);
		// The pop-up holds the game at a hundredth of normal speed and disables the pause
		// collider.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.False(pause.enabled);

		Play.Tap(tutorial.closeButton);
		Assert.False(tutorial.tutorialTouch.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(pause.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AtTheRaceStartTheEmptyPowerUpButtonOffersAnItemAndASecondTapTakesIt()
	{
		Play.QuickRace();
		PowerUpButton button = Play.One<PowerUpButton>();
		TextMesh count = button.counter[0];
		// Play.Drag with zero offset is a tap given as a touch together with its mouse. The first
		// tap leaves the counter at "00" and the second raises it to "01".
		Play.Drag(button, Vector2.zero);
		Assert.Equal("00", count.text);
		Play.Drag(button, Vector2.zero);
		Assert.Equal("01", count.text);
		Assert.Empty(EngineHost.Errors);
	}

	static Touch Finger(int id, Vector2 at, TouchPhase phase) { return EngineHost.MakeTouch(id, at, Vector2.zero, phase); }

	/// <summary>Where the player's thumb takes the wheel: low on the screen, away from the HUD.</summary>
	static readonly Vector2 WheelPoint = new Vector2(Screen.width * 0.3f, Screen.height * 0.1f);

	/// <summary>The wheel pressed, dragged by the offset and held there for the seconds, then let go; returns how far
	/// the player's car turned meanwhile, in degrees, right positive.</summary>
	static float Steer(Vector2 by, float seconds)
	{
		Transform car = GM.mainCar.transform;
		Vector3 forward = car.forward;
		Play.Fingers(Finger(0, WheelPoint, TouchPhase.Began));
		// The finger moves in five equal steps and reaches WheelPoint + by when i is 5. For by =
		// (-150, 60) each step is (-30, 12).
		for (int i = 1; i <= 5; i++) Play.Fingers(EngineHost.MakeTouch(0, WheelPoint + by * (i / 5f), by / 5f, TouchPhase.Moved));
		// One touch frame is stepped per pass until the given game seconds have passed.
		for (float end = Time.time + seconds; Time.time < end;) Play.Fingers(Finger(0, WheelPoint + by, TouchPhase.Stationary));
		Play.Fingers(Finger(0, WheelPoint + by, TouchPhase.Ended));
		Play.Fingers();
		// Vector3.Angle gives 0 to 180 with no sign, so the sign comes from the cross product's y.
		// Turning from +z toward +x gives Cross = (0, 1, 0) with y > 0, so a right turn is
		// positive.
		return Vector3.Angle(forward, car.forward) * (Vector3.Cross(forward, car.forward).y < 0 ? -1 : 1);
	}

	[Fact]
	public void DraggingTheWheelTurnsTheCarTowardTheDrag()
	{
		Play.QuickRace();
		// A drag left and up has to turn the car left by 15 to 180 degrees, and the mirrored drag
		// turns it right.
		Assert.InRange(Steer(new Vector2(-150, 60), 1.5f), -180, -15);
		Assert.InRange(Steer(new Vector2(150, 60), 1.5f), 15, 180);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ATapOnTurboRaisesTheTopSpeedForTheTurboTimeThenItComesBack()
	{
		Play.QuickRace();
		Car car = GM.mainCar;
		// The expected top speed is the car's speed factor times GM.maxVel.
		float top = car.properties.speed * GM.maxVel;
		// One thumb holds the wheel until the car runs at its top speed...
		Play.Fingers(Finger(0, WheelPoint, TouchPhase.Began));
		for (float end = Time.time + 6; Time.time < end;) Play.Fingers(Finger(0, WheelPoint, TouchPhase.Stationary));
		// After six seconds the car has to be within 90% to 105% of that top speed.
		Assert.InRange(car.velMag, top * 0.9f, top * 1.05f);
		// ...and the other taps Turbo.
		Transform turbo = Play.One<TurboButton>().transform.FindChild("Turbo");
		Vector3 place = turbo.position;
		Camera cam = Camera.main;
		// The turbo button is moved in front of the camera so it has a screen point a finger can
		// hit, and it is put back afterwards.
		turbo.position = cam.transform.position + cam.transform.forward * 2f;
		Vector2 at = cam.WorldToScreenPoint(turbo.position);
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Ended })
			Play.Fingers(Finger(0, WheelPoint, TouchPhase.Stationary), Finger(1, at, phase));
		turbo.position = place;
		float fastest = 0;
		// Sampling stops 0.1 s before turboTime runs out, so every sample falls inside the boost.
		for (float end = Time.time + car.properties.turboTime - 0.1f; Time.time < end;)
		{
			Play.Fingers(Finger(0, WheelPoint, TouchPhase.Stationary));
			fastest = System.Math.Max(fastest, car.velMag);
		}
		Assert.True(fastest > top * 1.2f, fastest + " at a top speed of " + top);
		// Four more seconds of driving let the boost wear off and the speed settle back into its
		// normal band.
		for (float end = Time.time + 4; Time.time < end;) Play.Fingers(Finger(0, WheelPoint, TouchPhase.Stationary));
		Assert.InRange(car.velMag, top * 0.9f, top * 1.05f);
		Play.Fingers(Finger(0, WheelPoint, TouchPhase.Ended));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>The player's car over the checkpoint, taking everything that lies there (the stand-in sends no
	/// triggers by itself).</summary>
	static void DriveOver(Collider checkPoint)
	{
		// The chained assignment moves the car onto the checkpoint and keeps that point in at.
		Vector3 at = GM.mainCar.transform.position = checkPoint.transform.position;
		// What lies there: every collider on the line straight down through the car, seen by an eye above it.
		var eye = new GameObject("Eye", typeof(Camera));
		// The camera is only used to build a ray, so it is left inactive.
		eye.SetActive(false);
		eye.transform.position = at + Vector3.up * 50;
		// A 90-degree pitch points its forward straight down.
		eye.transform.rotation = Quaternion.Euler(90, 0, 0);
		// The screen centre gives a ray straight down from 50 units above. With a length of 100 it
		// reaches 50 units below the car.
		Ray down = eye.GetComponent<Camera>().ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		Object.Destroy(eye);
		// A mask of -1 covers every layer. Each hit is sent to the car as a trigger entry, whether
		// it is a checkpoint, a coin or a box.
		foreach (RaycastHit hit in Physics.RaycastAll(down, 100, -1))
			EngineHost.SendCollision(GM.mainCar.gameObject, "OnTriggerEnter", hit.collider);
		EngineHost.Step();
	}

	[Fact]
	public void InEachLapOfARaceAPowerUpTakenFromABoxIsReleasedByATapOnceItsShuffleIsOver()
	{
		Play.QuickRace();
		Car car = GM.mainCar;
		bool ended = false;
		GM.EndRace += () => ended = true;
		ShuffleAnimation shuffle = Play.One<ShuffleAnimation>();
		for (int lap = 0; lap < GM.laps; lap++)
			foreach (Collider cp in GM.checkPoints)
			{
				DriveOver(cp);
				// A box is taken only at the first checkpoint, where each lap lays the boxes
				// again.
				if (cp != GM.checkPoints[0]) continue;
				// Each lap lays the boxes again.
				PowerUpIten box = EngineHost.All<PowerUpIten>().First(b => b.gameObject.activeInHierarchy && b.transform.parent.GetComponent<ItenSegment>() != null);
				// The car's children are recorded before the pickup, so the one new child is the
				// power-up it now holds.
				var before = car.transform.Cast<Transform>().ToList();
				EngineHost.SendCollision(car.gameObject, "OnTriggerEnter", box.collider);
				EngineHost.Step();
				// Single throws unless exactly one new child appeared.
				Transform held = car.transform.Cast<Transform>().Single(t => !before.Contains(t));
				// A tap during the shuffle must not release the power-up.
				Play.Tap(shuffle.button);
				Assert.Same(car.transform, held.parent); // kept while it shuffles
				EngineHost.StepSeconds(GM.POWERUP_WAIT);
				Assert.True(car.HavePowerUp);
				Play.Tap(shuffle.button);
				Assert.False(car.HavePowerUp);
				// A ground power-up is left behind the car: it has no parent, its collider is on,
				// and the dot product with the car's forward is negative.
				if (held.GetComponent<PowerUpGround>() != null)
				{
					// A ground one lies on the track behind the car, for the cars that hit it.
					Assert.Null(held.parent);
					Assert.True(held.collider.enabled);
					Assert.True(Vector3.Dot(held.position - car.transform.position, car.transform.forward) < 0);
				}
				else Assert.NotNull(held.GetComponent<PowerUpActive>().EndEffect); // started as the car's effect
			}
		// The final pass over the line after all laps is what raises EndRace.
		DriveOver(GM.checkPoints[0]);
		Assert.True(ended);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheCameraButtonSwitchesToTheSecondViewWithItsWheelAndBack()
	{
		Play.QuickRace();
		ChangeCamera change = Play.One<ChangeCamera>();
		GameObject wheel = Play.One<Wheel>().gameObject, round = Play.One<WheelRound>().gameObject;
		Assert.False(wheel.activeSelf);
		Play.Tap(change);
		// GM.GetCamIndex has to point at the second view's camera in Camera.allCameras.
		Assert.Same(change.cameras[1].GetComponent<Camera>(), Camera.allCameras[GM.GetCamIndex]);
		Assert.False(change.cameras[0].activeSelf);
		Assert.True(wheel.activeSelf);
		Assert.False(round.activeSelf);
		// In the second view the car's TorqueLook is off and the wheel is shown instead of the
		// round control. The second tap reverses all of this.
		Assert.False(GM.mainCar.GetComponent<TorqueLook>().enabled);
		Play.Tap(change);
		Assert.Same(change.cameras[0].GetComponent<Camera>(), Camera.allCameras[GM.GetCamIndex]);
		Assert.False(change.cameras[1].activeSelf);
		Assert.False(wheel.activeSelf);
		Assert.True(round.activeSelf);
		Assert.True(GM.mainCar.GetComponent<TorqueLook>().enabled);
		Assert.Empty(EngineHost.Errors);
	}
}
