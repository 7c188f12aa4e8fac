/*
 * Starts the game from the logos to the menu and checks its coin and diamond headers, that a music
 * setting survives a menu reload, and that Escape requests a quit.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheMenuWithTheHeadersWritten()
	{
		Play.StartToMenu();
		IM im = Play.One<IM>();
		// Counters are zero-padded to seven digits, so 1000 coins shows as "0001000".
		Assert.Equal("0001000", im.money.text);
		Assert.Equal("0000050", im.diamonds.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MusicTurnedOffStaysOffWhenTheMenuIsLoadedAgain()
	{
		Play.StartToMenu();
		Play.Tap(Play.One<MainMenu>().ConfigButton);
		ConfigManager config = Play.One<IM>().configManagerOthers;
		Assert.True(config.gameObject.activeSelf);
		// Tapping this button turns the music volume to zero.
		Play.Tap(config.backTutorial);
		Assert.Equal(0f, MusicStatic.Volume);
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(1);
		config = Play.One<IM>().configManagerOthers;
		Assert.Equal(0f, MusicStatic.Volume);
		// After the reload the slider's handle has to sit at handlerA, matching the saved zero
		// volume.
		Assert.Equal(config.handlerA.position, config.handler.transform.position);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EscapeOnTheMenuQuitsTheGame()
	{
		Play.StartToMenu();
		Assert.False(EngineHost.QuitRequested);
		// The key is held down for exactly one stepped frame.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		Assert.True(EngineHost.QuitRequested);
	}
}
