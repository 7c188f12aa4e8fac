using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>From the menu (after the start, unless told) into the garage (adventure), on to the given panel by Next, closing its hint.</summary>
	internal static OptionsController Garage(int nexts, bool start = true)
	{
		if (start) Play.StartToMenu();
		var options = Play.One<OptionsController>();
		Play.Tap(Play.One<MainMenu>().AdventureButton);
		for (int i = 0; i < nexts; i++) Play.Tap(options.ToRun);
		Play.Tap(Play.One<TutorialManager>().btnClose);
		return options;
	}

	/// <summary>Opens the wheels column and taps the price box of the wheel, then the popup's buy button.</summary>
	static int BuyWheel(OptionsController options, string part)
	{
		Play.Tap(options.CustomWheels);
		EngineHost.StepSeconds(1.5f);
		Transform item = Play.One<IM>().partsManager[0].transform.Cast<Transform>().First(t => t.name.Contains(part));
		Transform box = item.FindChild("PriceBoxItems");
		Play.Tap(box);
		Play.Tap(Play.One<BuyElement>().BuyItemButton);
		EngineHost.StepSeconds(2);
		return int.Parse(box.FindChild("PriceTextChar").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void BuyingALockedPartOwnsEquipsAndSavesItForItsPrice()
	{
		var options = Garage(0);
		int coins = Money.GameMoney;
		int price = BuyWheel(options, "WHL-008");
		Assert.Equal(1, GhostPrefs.GetInt("WHL-008"));
		Assert.Equal("WHL-008", GhostPrefs.GetString("MyWheels"));
		Assert.True(Play.One<IM>().basicMoto.FindChild("WHL-008").gameObject.activeSelf);
		Assert.Equal(coins - price, Money.GameMoney);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WithTooFewCoinsAPartBuyChangesNothing()
	{
		var options = Garage(0);
		int coins = Money.GameMoney;
		Assert.True(BuyWheel(options, "WHL-029") > coins);
		Assert.True(Play.One<PopUpBasic>().iconNoMoney.enabled);
		Assert.Equal(0, GhostPrefs.GetInt("WHL-029"));
		Assert.Equal("WHL-001", GhostPrefs.GetString("MyWheels"));
		Assert.Equal(coins, Money.GameMoney);
	}

	[Fact]
	public void ATapOnTheBikeEquipsNothingAndADragOnThePartsScrollsThem()
	{
		var options = Garage(0);
		Play.Tap(options.CustomWheels);
		EngineHost.StepSeconds(1.5f);
		CustomPart wheels = Play.One<IM>().partsManager[0];
		Play.Drag(wheels.MotoCollider, Vector2.zero);
		Assert.Equal("WHL-001", GhostPrefs.GetString("MyWheels"));
		Assert.Empty(EngineHost.Errors);
		// A drag of 200 pixels up moves the column up by 5 (a fortieth of each frame's finger travel).
		float y = wheels.transform.position.y;
		Play.Drag(wheels.StaticCollider, new Vector2(0f, 200f));
		Assert.Equal(y + 5f, wheels.transform.position.y, 1);
	}

	[Fact]
	public void AnUpgradeRaisesTheLevelAndTheRaceSpeed()
	{
		var options = Garage(1);
		Play.Tap(options.UpgradeSpeed);
		EngineHost.StepSeconds(1);
		Play.Tap(Play.One<BuyUpgrade>().BuyItemButton);
		Assert.Equal(2, GhostPrefs.GetInt("Speed"));
		Assert.Equal(Money.GameMoney.ToString("0000000"), Play.One<IM>().money.text);
		EngineHost.LoadScene(Scenes.Circuits()[0]);
		EngineHost.Step(2);
		Assert.Equal(1f + BuyUpgrade.speedAdd / 2f, GM.mainPlayerProperties.speed, 5);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SelectingAnOwnedCharacterSavesIt()
	{
		Garage(2);
		Transform group = Play.One<CharracterSelection>().transform.FindChild("Group1");
		// Jake is bought with diamonds first, so that two characters are owned.
		Play.Tap(group.FindChild("Char_Jake"));
		Play.Tap(Play.One<BuyCharracter>().BuyItemButton);
		EngineHost.StepSeconds(2);
		Assert.Equal("Jake", GhostPrefs.GetString("SelectedChar"));
		Play.Tap(group.FindChild("Char_FlapJack"));
		Assert.Equal("FlapJack", GhostPrefs.GetString("SelectedChar"));
		Assert.Equal("FlapJack", RaceCharracterSelection.CharracterName);
	}
}
