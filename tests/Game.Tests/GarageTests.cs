using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GarageTests
{
	readonly ITestOutputHelper o;
	public GarageTests(ITestOutputHelper o) { this.o = o; }

	static CustomPart wheels0() { return Play.One<IM>().partsManager[0]; }
	[Fact]
	public void Explore()
	{
		Play.StartToMenu();
		var menu = Play.One<MainMenu>();
		var options = Play.One<OptionsController>();
		foreach (Transform t in wheels0().transform) o.WriteLine("child " + t.name);
		Play.Tap(menu.AdventureButton);
		EngineHost.StepSeconds(2);
		o.WriteLine("tm active " + Play.One<TutorialManager>().gameObject.activeSelf);
		Play.Tap(options.ToRun);
		EngineHost.StepSeconds(2);
		o.WriteLine("tm active " + Play.One<TutorialManager>().gameObject.activeSelf + " partType " + CustomPart.PartType + " canI " + OptionsController.canInteractuate);
		Play.Tap(Play.One<TutorialManager>().btnClose);
		EngineHost.StepSeconds(1);
		CustomPart wheels = Play.One<IM>().partsManager[0];
		Play.Tap(options.CustomWheels);
		o.WriteLine("wheels active " + wheels.gameObject.activeInHierarchy);
		foreach (Transform t in wheels.transform) if (t.name.Contains("_")) o.WriteLine(t.name + " coll " + t.collider.enabled + " box " + t.FindChild("PriceBoxItems").gameObject.activeSelf);
		Transform item = wheels.transform.Cast<Transform>().First(t => t.name.Contains("WHL-008"));
		o.WriteLine("tm " + Play.One<TutorialManager>().gameObject.activeSelf + " canI " + OptionsController.canInteractuate + " noI " + CustomPart.noInteractuate + " put " + CustomPart.canPutTheItem);
		Play.Tap(item.FindChild("PriceBoxItems"));
		o.WriteLine("coll " + Mouse.GetTouch.currentColl + " " + Mouse.GetTouch.distPosMag);
		var buy = Play.One<BuyElement>();
		o.WriteLine("buy active " + buy.gameObject.activeSelf);
		Play.Tap(buy.BuyItemButton);
		EngineHost.StepSeconds(3);
		o.WriteLine("owned " + GhostPrefs.GetInt("WHL-008") + " wheels " + GhostPrefs.GetString("MyWheels") + " money " + Money.GameMoney + " buy " + buy.gameObject.activeSelf);
		foreach (var e in EngineHost.Errors) o.WriteLine("ERR " + e);
	}
}
