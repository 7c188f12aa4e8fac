using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CupsTests
{
	/// <summary>The Cups button, then frames until the cups panel runs (the ranking has come).</summary>
	static CupsManager EnterCups()
	{
		Play.Tap(Play.One<MainMenu>().CupButton);
		Play.Until(() => GT.Game == GT.TypeGame.Cups && CupsManager.CanPlayTournament, 10);
		EngineHost.StepSeconds(1);
		return Play.One<CupsManager>();
	}

	[Fact]
	public void EnteringTheCupsOpensThePanelOnTheCurrentWeek()
	{
		Play.StartToMenu();
		CryptoPlayerPrefs.SetInt("T0-PlayPriceDiamond", 3);
		CupsManager cups = EnterCups();
		DateTime now = DateTime.Now;
		int week = ISOWeek.GetWeekOfYear(now);
		// A new week: saved, announced, and the cups' weekly prefs are gone.
		Assert.Equal(week, CryptoPlayerPrefs.GetInt("CurrentWeekTournaments", 0));
		Assert.False(CryptoPlayerPrefs.HasKey("T0-PlayPriceDiamond"));
		Assert.True(Play.One<HidePopUp>().iconTournament.activeSelf);
		// The countdown to the week's finish (next Monday) and each cup's ranking (the three rivals).
		string[] timer = GameObject.Find("ProvisionalTimer").GetComponent<TextMesh>().text.Split(':');
		double hoursLeft = (ISOWeek.ToDateTime(ISOWeek.GetYear(now), week, DayOfWeek.Monday).AddDays(7) - now).TotalHours;
		Assert.Equal(3, timer.Length);
		Assert.InRange(int.Parse(timer[0]), hoursLeft - 1, hoursLeft + 1);
		foreach (CupFrame frame in cups.Frames)
			Assert.Equal(3, frame.transform.FindChild("MyRankingList").childCount);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PayingACupEntryWithTooFewDiamondsStartsNoRace()
	{
		Play.StartToMenu();
		EnterCups();
		// After a race this week the cup is locked at its price; the menu comes back with 2 diamonds.
		CryptoPlayerPrefs.SetInt("T0-PlayPriceDiamond", 5);
		CryptoPlayerPrefs.SetInt("T0-Unlocked", 0);
		GhostPrefs.SetInt("Diamonds", 2);
		EngineHost.LoadScene("InteractiveInterface");
		EngineHost.StepSeconds(1);
		CupFrame frame = EnterCups().Frames[0];
		Assert.True(frame.transform.FindChild("PriceBox").gameObject.activeSelf);
		Play.Tap(frame.transform.FindChild("TrackButton").GetComponent<BasicButton>());
		PopUpBasic popUp = Play.One<PopUpBasic>();
		Assert.True(popUp.gameObject.activeSelf && popUp.iconNoDiamonds.enabled);
		Assert.Equal("0000002", Play.One<IM>().diamonds.text);
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("T0-Unlocked", 1));
		object state = typeof(OptionsController).GetField("ThisState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.One<OptionsController>());
		Assert.Equal(OptionsController.CustomState.Cups, state);
	}

	[Fact]
	public void AClaimedRewardAddsItsDiamonds()
	{
		Play.StartToMenu();
		// Last week this player sent the best time of series 1: first place.
		Web.Clock = () => DateTime.Now.AddDays(-7);
		try { Web.SendScore(1, 60f); }
		finally { Web.Clock = () => DateTime.Now; }
		EnterCups();
		CupFinish finish = Play.One<CupFinish>();
		Play.Until(() => finish.gameObject.activeSelf, 5);
		Play.Tap(finish.transform.FindChild("reclaimButton").GetComponent<BasicButton>());
		Play.Until(() => Money.GameDiamonds != 50, 5);
		Assert.Equal("0000150", Play.One<IM>().diamonds.text);
		Assert.Equal(150, GhostPrefs.GetInt("Diamonds", 0));
		Assert.Equal("100", Play.One<HidePopUp>().message.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AFailingServerEndsInTheWebConnectionDialogWhoseRetryEntersTheCups()
	{
		Play.StartToMenu();
		WebConnection dialog = Play.One<WebConnection>();
		Web.Offline = true;
		try
		{
			Play.Tap(Play.One<MainMenu>().CupButton);
			Play.Until(() => dialog.gameObject.activeSelf, 5);
			Assert.False(CupsManager.CanPlayTournament);
		}
		finally { Web.Offline = false; }
		Play.Tap(dialog.btnRetry);
		Play.Until(() => GT.Game == GT.TypeGame.Cups && CupsManager.CanPlayTournament, 10);
		Assert.Empty(EngineHost.Errors);
	}
}
