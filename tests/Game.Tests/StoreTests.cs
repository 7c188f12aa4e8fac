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
}
