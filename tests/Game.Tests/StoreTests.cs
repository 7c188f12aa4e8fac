using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>From the start: the Money button opens the store, the first coin pack opens the gate.</summary>
	static ParentalControl OpenGateForFirstCoinPack()
	{
		Play.StartToMenu();
		Play.Tap(Play.One<MainMenu>().MoneyButton);
		Play.Tap(Play.One<BuyPopUpManager>().Coins01);
		ParentalControl gate = Play.One<ParentalControl>();
		Assert.True(gate.gameObject.activeSelf);
		return gate;
	}

	[Fact]
	public void PaidCoinPackThroughTheGateRaisesSavedCoinsAndHeader()
	{
		ParentalControl gate = OpenGateForFirstCoinPack();
		GoogleIAB.PayNextPurchaseForTest();
		Play.Tap(gate.myButton, 3.2f);
		Assert.Equal(6000, GhostPrefs.GetInt("Money", 0));
		Assert.Equal("0006000", Play.One<IM>().money.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void UnpaidCoinPackShowsTheFailureAndLeavesCoinsUnchanged()
	{
		ParentalControl gate = OpenGateForFirstCoinPack();
		Play.Tap(gate.myButton, 3.2f);
		PopUpBasic popUp = Play.One<PopUpBasic>();
		Assert.True(popUp.gameObject.activeSelf && popUp.iconNoMoney.enabled);
		Assert.Equal(1000, GhostPrefs.GetInt("Money", 1000));
		Assert.Equal("0001000", Play.One<IM>().money.text);
	}

	[Fact]
	public void HoldShorterThanThreeSecondsBuysNothing()
	{
		ParentalControl gate = OpenGateForFirstCoinPack();
		GoogleIAB.PayNextPurchaseForTest();
		Play.Tap(gate.myButton, 2.5f);
		Assert.True(gate.gameObject.activeSelf);
		Assert.Equal("0001000", Play.One<IM>().money.text);
		// The paid answer is still waiting: a full hold now takes it.
		Play.Tap(gate.myButton, 3.2f);
		Assert.Equal("0006000", Play.One<IM>().money.text);
	}

	/// <summary>The gate of the first coin pack closed without buying, then the store closed.</summary>
	static void CloseTheGateUnbought()
	{
		Play.Tap(OpenGateForFirstCoinPack().myCloseButton);
		Play.Tap(Play.One<BuyPopUpManager>().buttonClose);
	}

	[Fact]
	public void AfterAGateClosedUnboughtADiamondPackFromTheGarageIsCreditedOnce()
	{
		CloseTheGateUnbought();
		// In the same menu visit, the garage's character popup buys a paid diamond pack.
		GarageTests.Garage(2, false);
		Play.Tap(Play.One<CharracterSelection>().transform.FindChild("Group1").FindChild("Char_Jake"));
		int diamonds = Money.GameDiamonds;
		Play.Tap(Play.One<BuyCharracter>().BuyMinButton);
		GoogleIAB.PayNextPurchaseForTest();
		Play.Tap(Play.One<ParentalControl>().myButton, 3.2f);
		Assert.Equal(diamonds + 1000, GhostPrefs.GetInt("Diamonds", 0));
	}

	[Fact]
	public void AfterAGateClosedUnboughtARacesUnpaidDoubleCoinsGivesTheEndScreenBack()
	{
		CloseTheGateUnbought();
		Play.Tap(Play.One<MainMenu>().QuickRaceButton);
		Play.Until(() => GM.startTime > 0, 20);
		Play.Laps();
		Play.Pass(GM.checkPoints[0]);
		EndGameGUI end = Play.One<EndGameGUI>();
		Play.Until(() => end.gameObject.activeSelf, 15);
		// The double coins through the race's gate, held to its end, unpaid: the loader goes, the buttons come back.
		BasicButton doubleCoins = end.transform.FindChild("buyCoin").GetComponent<BasicButton>();
		Play.Tap(doubleCoins);
		Play.Tap(Play.One<ParentaslControlPopUpIngame>().transform.FindChild("ok"), 3.2f);
		Assert.False(end.transform.FindChild("loading").gameObject.activeSelf);
		Assert.False(doubleCoins.block);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>The store's packs, dragged on by the given pages (a page is 160 pixels), and the packs' button.</summary>
	static void PressPack(int pages)
	{
		Play.Tap(Play.One<MainMenu>().MoneyButton);
		BuyPopUpManager store = Play.One<BuyPopUpManager>();
		Play.Tap(store.btnPacks);
		Play.Drag(store.packsSwipe.mouseColl, new Vector2(-160f * pages, 0f));
		Play.Tap(store.btnPressPacks);
	}

	[Fact]
	public void APaidPackIsInTheInventoryOfANewStartAndRestoreUnlocksIt()
	{
		// The second pack in view, bought and paid.
		Play.StartToMenu();
		PressPack(1);
		GoogleIAB.PayNextPurchaseForTest();
		Play.Tap(Play.One<ParentalControl>().myButton, 3.2f);
		Assert.Equal(1, GhostPrefs.GetInt("AdventureTimePackStore", 0));
		// A new start with new prefs: the pack is in the inventory, and the last pack, restore, unlocks it again.
		Play.StartToMenu();
		Assert.Equal(0, GhostPrefs.GetInt("Finn", 0));
		PressPack(4);
		Assert.Equal(1, GhostPrefs.GetInt("AdventureTimePackStore", 0));
		Assert.Equal(1, GhostPrefs.GetInt("Finn", 0));
		Assert.Empty(EngineHost.Errors);
	}
}
