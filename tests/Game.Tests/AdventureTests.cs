// The adventure: the tournament list and the circuit frames of a tournament (TournamentControl, Swipe,
// TournamentFrame), reached from the menu's Adventure button through the garage, or as a race returns to
// the menu: startsIn = Tournament opens the last tournament.
using UnityEngine;
using Xunit;

public class AdventureTests
{
	/// <summary>The menu loaded again as a race in the tournament returns to it.</summary>
	static TournamentControl BackFromRace(TournamentMode.TournamentDesc tournament)
	{
		TournamentControl.lastTournament = tournament;
		GM.inTournament = true;
		IM.startsIn = IM.StartPoint.Tournament;
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(1);
		return Play.One<TournamentControl>();
	}

	/// <summary>The menu's Adventure button, then Next through the garage's customise, stats and character panels.</summary>
	internal static TournamentControl ToTournamentList()
	{
		Play.Tap(Play.One<MainMenu>().AdventureButton);
		for (int i = 0; i < 3; i++) Play.Tap(Play.One<OptionsController>().ToRun);
		return Play.One<TournamentControl>();
	}

	[Fact]
	public void StarsShownForATournamentFollowItsSavedBestPlaces()
	{
		Play.StartToMenu();
		TournamentMode.TournamentDesc training = Play.One<TournamentMode>().tournaments[0];
		// Best places: 1st on the first circuit, 2nd on the second, the third never raced.
		GhostPrefs.SetInt(training.name + training.circuits[0].name + "P", 0);
		GhostPrefs.SetInt(training.name + training.circuits[1].name + "P", 1);
		TournamentControl control = BackFromRace(training);

		TournamentFrame.Frame[] frames = control.frame.frames;
		Assert.True(frames[0].star1.enabled && frames[0].star2.enabled && frames[0].star3.enabled);
		Assert.True(frames[1].star1.enabled && frames[1].star2.enabled && !frames[1].star3.enabled);
		Assert.False(frames[2].star1.enabled || frames[2].position.enabled);
		Play.Tap(Play.One<OptionsController>().Return);
		Assert.Equal("5/9", control.tournamentStars.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheAdventureButtonLeadsThroughTheGarageToTheTournamentListWithNoEnergySpent()
	{
		Play.StartToMenu();
		TournamentControl control = ToTournamentList();
		ShowAndHideAnim list = control.transform.FindChild("TournamentContainer").GetComponent<ShowAndHideAnim>();
		Assert.Equal(list.dest, list.transform.localPosition);
		Assert.Equal(HealthMoto.MaxHealth, HealthMoto.health);
		Assert.Equal("InteractiveInterface", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ARaceStartCostsOneEnergyAndWithNoneOpensTheEnergyOffer()
	{
		Play.StartToMenu();
		TournamentControl control = ToTournamentList();
		TournamentMode.TournamentDesc training = Play.One<TournamentMode>().tournaments[0];
		Play.Tap(control.SwipeCol);
		HealthMoto.SaveHealth(0);
		TournamentFrame.Frame circuit = control.frame.frames[1];
		EnergyPopUp offer = Play.One<EnergyPopUp>();

		Play.Tap(circuit.buttonFrame);
		Assert.True(offer.gameObject.activeSelf);
		Assert.Equal("InteractiveInterface", Application.loadedLevelName);
		Play.Tap(offer.btnRepair);
		Assert.Equal(HealthMoto.MaxHealth, HealthMoto.health);
		Assert.Equal("0000040", IM.Manager.diamonds.text);

		Play.Tap(circuit.buttonFrame);
		Assert.Equal(HealthMoto.MaxHealth - 1, HealthMoto.health);
		Play.Until(() => Application.loadedLevelName == "LoadCircuit", 5);
		Assert.Equal(training.circuits[1].name, LoadCircuit.levelName);
	}

	[Fact]
	public void BuyingALockedTournamentWithEnoughDiamondsUnlocksIt()
	{
		Play.StartToMenu();
		TournamentControl control = ToTournamentList();
		// The next tournament needs stars that the player has not won.
		Play.Drag(Play.One<SwipeControl>().mouseColl, new Vector2(-Screen.width / 3f, 0));
		Transform card = Play.One<Swipe>().objs[1];
		Assert.True(card.FindChild("Locked").gameObject.activeSelf);

		Play.Tap(control.SwipeCol);
		BuyAdventure offer = Play.One<BuyAdventure>();
		Assert.True(offer.gameObject.activeSelf);
		Play.Tap(offer.btnBuy);
		EngineHost.StepSeconds(3);
		Assert.Equal(50 - control.unlockPrice, Money.GameDiamonds);
		Assert.False(card.FindChild("Locked").gameObject.activeSelf);
		Play.Tap(control.SwipeCol);
		Assert.Same(Play.One<TournamentMode>().tournaments[1], TournamentControl.lastTournament);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StarsWonInARaceUnlockTheNextTournamentOnTheWayBack()
	{
		// The Training Cup's first circuit won in an earlier run: 3 stars; the next tournament needs 6.
		Play.StartToMenu();
		TournamentMode.TournamentDesc[] tournaments = Play.One<TournamentMode>().tournaments;
		GhostPrefs.SetInt(tournaments[0].name + tournaments[0].circuits[0].name + "P", 0);
		Play.StartAgain();
		TournamentControl control = ToTournamentList();
		Play.Tap(control.SwipeCol);
		Play.Tap(control.frame.frames[1].buttonFrame);
		Play.Until(() => GM.startTime > 0, 20);
		EngineHost.StepSeconds(1);
		Play.Laps();
		Play.Pass(GM.checkPoints[0]);
		EndGameGUI score = Play.One<EndGameGUI>();
		Play.Until(() => score.gameObject.activeSelf, 15);
		EngineHost.StepSeconds(7);
		Assert.Equal(1, GhostPrefs.GetInt("Tournament unlocked: " + tournaments[1].name, 0));

		Play.Tap(score.transform.FindChild("buttonNext").GetComponent<BasicButton>());
		Play.Until(() => Application.loadedLevelName == "InteractiveInterface", 10);
		EngineHost.StepSeconds(1);
		Play.Tap(Play.One<OptionsController>().Return);
		Assert.False(Play.One<Swipe>().objs[1].FindChild("Locked").gameObject.activeSelf);
		Play.Drag(Play.One<SwipeControl>().mouseColl, new Vector2(-Screen.width / 3f, 0));
		Play.Tap(Play.One<TournamentControl>().SwipeCol);
		Assert.False(Play.One<BuyAdventure>().gameObject.activeSelf);
		Assert.Same(Play.One<TournamentMode>().tournaments[1], TournamentControl.lastTournament);
		Assert.Empty(EngineHost.Errors);
	}
}
