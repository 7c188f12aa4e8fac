// The menu scene (InteractiveInterface): IM, the pointer, a main camera and one object per submenu,
// shared by every script that refers to it. Each part below sets the data that its submenus held in
// the scene (lists, prices, named children).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The part ids and character names of Resources/List, as VehicleManager reads them.</summary>
	static string[][] Lists()
	{
		var sections = new List<string[]>();
		var current = new List<string>();
		foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "List.txt")))
		{
			if (line == ".") { sections.Add(current.ToArray()); current = new List<string>(); }
			else if (line.Length > 0) current.Add(line);
		}
		sections.Add(current.ToArray());
		return sections.ToArray();
	}

	/// <summary>The submenus of the menu scene being built, by type.</summary>
	static readonly Dictionary<Type, Component> made = new Dictionary<Type, Component>();

	internal static T Made<T>() where T : Component { return (T)made[typeof(T)]; }

	static Component Component(GameObject go, Type t)
	{
		return (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(go, null);
	}

	static void Menu()
	{
		made.Clear();
		Pointer();
		var im = Add<IM>("IM");
		// One object per submenu: the scene references to a submenu all reach this one.
		foreach (Type t in new[] { typeof(PopUpBasic), typeof(MainMenu), typeof(InterfaceMenu), typeof(OptionsController),
			typeof(TournamentControl), typeof(CameraMovement), typeof(BuyPopUpManager), typeof(BuyTournament),
			typeof(BuyAdventure), typeof(BuyCharracter), typeof(BuyElement), typeof(ParentalControl), typeof(CupFinish),
			typeof(CharracterSelection), typeof(HidePopUp), typeof(UnlockPack), typeof(TutorialManager), typeof(BuyUpgrade),
			typeof(WebConnection), typeof(EnergyPopUp), typeof(HealthMoto), typeof(RankingTrophies), typeof(TrophiesShow) })
			made[t] = Component(Obj(t.Name, null, t), t);
		made[typeof(CupsManager)] = Obj("CupsManager", null, typeof(CupsManager), typeof(SwipeCupControl)).GetComponent<CupsManager>();
		im.configManagerIOS = Add<ConfigManager>("ConfigManagerIOS");
		im.configManagerOthers = Add<ConfigManager>("ConfigManagerOthers");
		im.basicMoto = Moto("BasicMoto", null);
		MenuStart(im);
		MenuStore(im);
		MenuGarage(im);
		MenuCups(im);
		MenuAdventure(im);
	}

	/// <summary>A moto with one child per part id of Resources/List, as CustomizeVehicle fits them.</summary>
	internal static Transform Moto(string name, Transform parent)
	{
		var moto = Obj(name, parent).transform;
		string[][] lists = Lists();
		for (int i = 0; i < 3; i++)
			foreach (string part in lists[i]) Obj(part, moto);
		Obj("pivot_master", moto);
		return moto;
	}

	static void MenuStart(IM im)
	{
		var tutorial = Made<TutorialManager>();
		tutorial.center = Obj("center", tutorial.transform, typeof(ShowAndHideAnim)).transform;
	}

	static void MenuStore(IM im)
	{
		// The store's buy buttons, each with its price text, and the five pack buttons.
		var store = Made<BuyPopUpManager>();
		foreach (string name in new[] { "Coins01", "Coins02", "Coins03", "Diamonds01", "Diamonds02", "Diamonds03" })
			Set(store, name, PriceButton(name, store.transform));
		for (int i = 0; i < 5; i++) store.CameraButtons.Add(PriceButton("Pack" + i, store.transform));
	}

	/// <summary>A button with its price text ("txPrice").</summary>
	static BasicButton PriceButton(string name, Transform parent)
	{
		var button = Add<BasicButton>(name, parent);
		Text("txPrice", button.transform, "");
		return button;
	}

	static void MenuGarage(IM im)
	{
		var options = Made<OptionsController>();
		options.ToRun = Obj("ToRun", options.transform, typeof(BasicButton), typeof(ShowAndHideAnim)).GetComponent<BasicButton>();
		// The cup mode's four panels, under one parent.
		var cupMode = Obj("CupMode", options.transform).transform;
		for (int i = 0; i < 4; i++) options.animCupMode.Add(Add<ShowAndHideAnim>("CupModePanel" + i, cupMode));
		// The part and upgrade popups open from the garage; they are hidden until then.
		Obj("BG", Made<BuyElement>().transform, typeof(Renderer));
		Made<BuyElement>().gameObject.SetActive(false);
		var upgrade = Made<BuyUpgrade>();
		Obj("BG", upgrade.transform, typeof(Renderer));
		Text("Price", upgrade.transform, "");
		// The 30 level cells of each upgrade, and the upgrade buttons with their price texts.
		foreach (Transform[] cells in new[] { upgrade.uSpeed, upgrade.uAcc, upgrade.uTurbo })
			for (int i = 0; i < cells.Length; i++) cells[i] = Add<Renderer>("Level" + i, upgrade.transform).transform;
		foreach (string name in new[] { "UpgradeSpeed", "UpgradeAcc", "UpgradeTurbo" })
		{
			var button = Obj(name, upgrade.transform).transform;
			Text("Price", button, "");
			Set(upgrade, name, button);
		}
	}

	static void MenuCups(IM im)
	{
		// The five weekly cups (T0-T4), each with its frame under the cups panel.
		CupsManager cups = Made<CupsManager>();
		string[] circuits = Circuits().ToArray();
		string[] characters = Lists()[3];
		cups.Cup = new CupsManager.CupData[5];
		cups.Frames = new CupFrame[5];
		for (int i = 0; i < 5; i++)
		{
			var data = new CupsManager.CupData { id = "T" + i, name = "Cup " + (i + 1) };
			for (int c = 0; c < data.charracters.Length; c++) data.charracters[c] = characters[(i * 3 + c + 1) % characters.Length];
			for (int c = 0; c < data.circuit.Length; c++) data.circuit[c] = circuits[(i + c) % circuits.Length];
			cups.Cup[i] = data;
			cups.Frames[i] = Add<CupFrame>("CupFrame" + i, cups.transform);
		}
		Set(cups, "arrowLeft", Obj("ArrowLeft", cups.transform, typeof(BasicButton), typeof(SpriteRenderer)).GetComponent<BasicButton>());
		Set(cups, "arrowRight", Obj("ArrowRight", cups.transform, typeof(BasicButton), typeof(SpriteRenderer)).GetComponent<BasicButton>());
	}

	static void MenuAdventure(IM im)
	{
		// The tournament list: Swipe with its SwipeControl and TournamentMode.
		var control = Made<TournamentControl>();
		Obj("TournamentContainer", control.transform, typeof(Swipe), typeof(ShowAndHideAnim));
		control.frame = Obj("TournamentFrame", control.transform, typeof(TournamentFrame), typeof(ShowAndHideAnim)).GetComponent<TournamentFrame>();
	}
}
