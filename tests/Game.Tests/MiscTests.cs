/*
 * Checks menu behaviour that has to survive scene loads and restarts: a store badge shown once
 * after a race, a code sent by message that acts only once, and localized text read from a
 * downloaded file and the saved language. Each test starts from Play.StartToMenu or Play.Fresh, so
 * prefs and the reset statics begin empty. Loading a scene again, or starting again on the same
 * data path, shows what was saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MiscTests
{
	[Fact]
	public void StoreBadgeShowsOnceAndNotOnTheNextVisit()
	{
		Play.StartToMenu();
		// Back from a race, the menu asks for the store's badge.
		MainMenu.BackFromRace = true;
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(1);
		TutorialManager badge = Play.One<TutorialManager>();
		Assert.True(badge.gameObject.activeSelf);
		// Newlines are turned into spaces because the badge text is wrapped over several lines.
		Assert.Equal("Get more coins and diamonds in the store.", badge.text.text.Replace("\n", " "));
		Play.Tap(badge.btnClose);
		Assert.False(badge.gameObject.activeSelf);
		// On a second load the badge stays hidden, so having seen it once has been remembered.
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(1);
		Assert.False(Play.One<TutorialManager>().gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Code158601GivesAMissingPackItemOnce()
	{
		Play.StartToMenu();
		IM im = Play.One<IM>();
		UnlockPack unlock = Play.One<UnlockPack>();
		// The audio-code service hands the decoded code to the menu by message.
		im.SendMessage("IntrasonicCode", "158601");
		EngineHost.StepSeconds(1);
		Assert.True(unlock.gameObject.activeSelf);
		// The first send shows one item in the fourth pack slot and saves it as owned, while the
		// other item stays at 0.
		Assert.Equal("Princess", unlock.renderPacks[3].material.mainTexture.name);
		Assert.Equal(1, GhostPrefs.GetInt("Princess"));
		Assert.Equal(0, GhostPrefs.GetInt("Finn"));
		// The same code sent again shows the other item in that slot.
		im.SendMessage("IntrasonicCode", "158601");
		Assert.Equal("Finn", unlock.renderPacks[3].material.mainTexture.name);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Code158605OpensCupT4sEntryOnce()
	{
		// This week's cups seen once, then cup T4 raced: its next entry costs diamonds.
		Play.StartToMenu();
		Play.Tap(Play.One<MainMenu>().CupButton);
		Play.Until(() => CupsManager.CanPlayTournament, 10);
		// A diamond price is set and the unlocked flag cleared, so the code's effect on this cup
		// can be seen.
		CryptoPlayerPrefs.SetInt("T4-PlayPriceDiamond", 3);
		CryptoPlayerPrefs.SetInt("T4-Unlocked", 0);
		IM im = Play.One<IM>();
		im.SendMessage("IntrasonicCode", "158605");
		Assert.True(Play.One<UnlockPack>().gameObject.activeSelf);
		// PackageBought is cleared so the next assertion shows whether the second send bought
		// anything.
		Money.PackageBought = string.Empty;
		im.SendMessage("IntrasonicCode", "158605");
		Assert.Equal(string.Empty, Money.PackageBought);

		// The next start's cups: T4 is entered without its price.
		Play.StartAgain();
		int diamonds = Money.GameDiamonds;
		Play.Tap(Play.One<MainMenu>().CupButton);
		Play.Until(() => CupsManager.CanPlayTournament, 10);
		EngineHost.StepSeconds(1);
		// Frames[4] is the frame whose track button leads to T4, as the id checked below confirms.
		Play.Tap(Play.One<CupsManager>().Frames[4].transform.FindChild("TrackButton").GetComponent<BasicButton>());
		// The diamond count is unchanged, so the entry was opened without charging its price.
		Assert.Equal(diamonds, Money.GameDiamonds);
		Assert.Equal("T4", CupsManager.InfoTrack.id);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LocalizedTextShowsItsEnglishTextAndTheSavedLanguageOnTheNextStart()
	{
		Play.StartToMenu();
		EngineHost.LoadScene("LoadCircuitTutorial");
		EngineHost.Step();
		Assert.Equal("Pick up power-ups on the track and tap to use them.", TutorialText().text);
		// A language file as the game downloads it, then the player's choice of that language.
		string folder = Path.Combine(Application.persistentDataPath, "Languages", "Spanish");
		Directory.CreateDirectory(folder);
		// The file uses the same id, Tutorial07, that the tutorial text looks up.
		File.WriteAllText(Path.Combine(folder, "strings.xml"), "<resources>\n<s id=\"Tutorial07\">Recoge los potenciadores.</s>\n</resources>");
		// Setting the language changes the shown text straight away, with no reload.
		LocalizationManager.UseLanguage = SystemLanguage.Spanish;
		Assert.Equal("Recoge los potenciadores.", TutorialText().text);
		// The next start, with the same saved data.
		string data = EngineHost.DataPath;
		Play.Fresh();
		EngineHost.DataPath = data;
		EngineHost.LoadScene(Scenes.First);
		// The menu has to be reached, as on a normal start, before the tutorial scene is loaded.
		Play.Until(() => Application.loadedLevelName == "InteractiveInterface", 30);
		EngineHost.LoadScene("LoadCircuitTutorial");
		EngineHost.Step();
		Assert.Equal("Recoge los potenciadores.", TutorialText().text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ADeviceLanguageWithNoFileFallsBackToEnglish()
	{
		Play.Fresh();
		// With German as the device language and no German file, the text has to come from
		// English.
		EngineHost.Language = SystemLanguage.German;
		EngineHost.LoadScene("LoadCircuitTutorial");
		EngineHost.Step();
		Assert.Equal("Pick up power-ups on the track and tap to use them.", TutorialText().text);
	}

	static TextMesh TutorialText()
	{
		// Array.Find returns null when no LocalizedText has this id, and GetComponent on that then
		// throws.
		return Array.Find(EngineHost.All<LocalizedText>(), t => t.id == "Tutorial07").GetComponent<TextMesh>();
	}
}
