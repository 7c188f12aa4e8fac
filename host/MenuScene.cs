// The menu scene (InteractiveInterface): IM, the pointer, a main camera and one object per submenu,
// shared by every script that refers to it. Each part below sets the data that its submenus held in
// the scene (lists, prices, named children).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static string[][] lists;

	/// <summary>The part ids and character names of Resources/List, as VehicleManager reads them (read once).</summary>
	static string[][] Lists()
	{
		if (lists != null) return lists;
		var sections = new List<string[]>();
		var current = new List<string>();
		foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "List.txt")))
		{
			if (line == ".") { sections.Add(current.ToArray()); current = new List<string>(); }
			else if (line.Length > 0) current.Add(line);
		}
		sections.Add(current.ToArray());
		return lists = sections.ToArray();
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
		made[typeof(CupsManager)] = Obj("CupsManager", null, typeof(CupsManager), typeof(SwipeCupControl), typeof(SwipeCup)).GetComponent<CupsManager>();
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
		// The settings panel: the music and sound switches' off (A) and on (B) places, the chosen label's colour, and
		// the marks at the top and bottom of the credits that their camera scrolls between. The iOS panel is unused.
		ConfigManager config = im.configManagerOthers;
		Func<string, float, float, Transform> mark = (name, x, y) =>
		{
			Transform t = Obj(name, config.transform).transform;
			t.localPosition = new Vector3(x, y, 0);
			return t;
		};
		config.handlerA = mark("HandlerA", -0.5f, 1f);
		config.handlerB = mark("HandlerB", 0.5f, 1f);
		config.handlerSA = mark("HandlerSA", -0.5f, -1f);
		config.handlerSB = mark("HandlerSB", 0.5f, -1f);
		config.upperCredits = mark("UpperCredits", 0, 10f);
		config.downCredit = mark("DownCredit", 0, -10f);
		config.selectedColor = Color.yellow;
		im.configManagerIOS.gameObject.SetActive(false);
		// The main menu's buttons on a panel that slides in from below; the New badge is hidden until SetUp shows it.
		MainMenu main = Made<MainMenu>();
		var panel = Add<ShowAndHideAnim>("Buttons", main.transform);
		panel.oPos = new Vector3(0, -10f, 0);
		main.anims.Add(panel);
		foreach (string name in new[] { "MoneyButton", "ConfigButton", "QuickRaceButton", "CupButton", "AdventureButton" })
			Set(main, name, Obj(name, panel.transform, typeof(BasicButton), typeof(Collider)).GetComponent<BasicButton>());
		main.New = Obj("New", main.transform, typeof(Renderer));
		main.New.SetActive(false);
		var tutorial = Made<TutorialManager>();
		tutorial.center = Obj("center", tutorial.transform, typeof(ShowAndHideAnim)).transform;
	}

	static void MenuStore(IM im)
	{
		// The store's areas: the coin and the diamond buy buttons, each with its price text, and the five
		// pack buttons under the packs camera, the pages of the store's own carousel ("Packages", the one that runs
		// while the store is open), whose drag area lies in the packs area. The coins area shows first.
		var store = Made<BuyPopUpManager>();
		store.AreaCoins = Obj("AreaCoins", store.transform);
		store.AreaDiamonds = Obj("AreaDiamonds", store.transform);
		store.AreaPacks = Obj("AreaPacks", store.transform);
		store.CamPacks = Obj("CamPacks", store.transform, typeof(Camera));
		store.PacksCam = store.CamPacks.GetComponent<Camera>();
		foreach (string name in new[] { "Coins01", "Coins02", "Coins03" }) Set(store, name, PriceButton(name, store.AreaCoins.transform));
		foreach (string name in new[] { "Diamonds01", "Diamonds02", "Diamonds03" }) Set(store, name, PriceButton(name, store.AreaDiamonds.transform));
		var packs = Obj("Packages", store.CamPacks.transform, typeof(SwipeCupControl), typeof(SwipeCup));
		packs.GetComponent<SwipeCup>().direction = new Vector3(16f, 0f, 0f);
		store.packsSwipe = packs.GetComponent<SwipeCupControl>();
		store.packsSwipe.mouseColl = Add<Collider>("SwipeArea", store.AreaPacks.transform);
		for (int i = 0; i < 5; i++) store.CameraButtons.Add(PriceButton("Pack" + i, packs.transform));
		foreach (GameObject area in new[] { store.AreaDiamonds, store.AreaPacks, store.CamPacks }) area.SetActive(false);
		// The pack popup's five content slots and its art: the packs, and each pack's contents in Money's order.
		var unlock = Made<UnlockPack>();
		unlock.renderPacks = new Renderer[5];
		for (int i = 0; i < 5; i++) unlock.renderPacks[i] = Add<Renderer>("Slot" + i, unlock.transform);
		unlock.packTextures = Textures("Pack0", "Pack1", "Pack2", "Pack3", "Pack4", "Pack5", "Pack6", "Pack7", "Pack8");
		unlock.GumballPackContent = Textures(Money.GumballContent);
		unlock.Ben10PackContent = Textures(Money.Ben10Content);
		unlock.AdventurePackContent = Textures(Money.AdventureTimeContent);
		unlock.RegularPackContent = Textures(Money.RegularShowContent);
		unlock.MisteryContent = Textures("Mistery0", "Mistery1");
		// The gate and the message popups are hidden until their Show.
		Made<ParentalControl>().gameObject.SetActive(false);
		Made<PopUpBasic>().gameObject.SetActive(false);
		unlock.gameObject.SetActive(false);
	}

	static Texture[] Textures(params string[] names) { return Array.ConvertAll(names, n => (Texture)EngineHost.Texture(n)); }

	/// <summary>A button (with its collider) with its price text ("txPrice").</summary>
	static BasicButton PriceButton(string name, Transform parent)
	{
		var button = Obj(name, parent, typeof(BasicButton), typeof(Collider)).GetComponent<BasicButton>();
		Text("txPrice", button.transform, "");
		return button;
	}

	static void MenuGarage(IM im)
	{
		var options = Made<OptionsController>();
		options.ToRun = Obj("ToRun", options.transform, typeof(Renderer), typeof(Collider), typeof(BasicButton), typeof(ShowAndHideAnim)).GetComponent<BasicButton>();
		Text("text", options.ToRun.transform, "");
		Text("textShadow", options.ToRun.transform, "");
		// The cup mode's four panels, under one parent.
		var cupMode = Obj("CupMode", options.transform).transform;
		for (int i = 0; i < 4; i++) options.animCupMode.Add(Add<ShowAndHideAnim>("CupModePanel" + i, cupMode));
		// The part, upgrade and character popups open from the garage; they are hidden until then.
		var buyElement = Made<BuyElement>();
		Obj("BG", buyElement.transform, typeof(Renderer));
		Text("Money", Obj("MyMoney", buyElement.transform).transform, "");
		Text("Price", buyElement.transform, "");
		Obj("ItemIMG", buyElement.transform, typeof(Renderer));
		buyElement.gameObject.SetActive(false);
		Made<BuyCharracter>().gameObject.SetActive(false);
		var upgrade = Made<BuyUpgrade>();
		Obj("BG", upgrade.transform, typeof(Renderer));
		// The upgrade popup writes the menu's money header, the one IM writes.
		upgrade.HeaderMoney = im.money = Text("money", im.transform, "");
		Text("Price", upgrade.transform, "");
		// The 30 level cells of each upgrade, and the upgrade buttons with their price texts.
		foreach (Transform[] cells in new[] { upgrade.uSpeed, upgrade.uAcc, upgrade.uTurbo })
			for (int i = 0; i < cells.Length; i++) cells[i] = Add<Renderer>("Level" + i, upgrade.transform).transform;
		// The stats panel's upgrade buttons, each beside its colour plate ("ButtonColor"), with the price text that
		// BuyUpgrade writes; tapping one opens the upgrade popup.
		foreach (string name in new[] { "UpgradeSpeed", "UpgradeAcc", "UpgradeTurbo" })
		{
			var holder = Obj(name + "Holder", options.transform).transform;
			Obj("ButtonColor", holder, typeof(Renderer));
			var button = Obj(name, holder, typeof(Renderer), typeof(Collider), typeof(BasicButton)).GetComponent<BasicButton>();
			Text("Price", button.transform, "");
			Set(upgrade, name, button.transform);
			Set(options, name, button);
		}
		options.BuyPopUp = upgrade.gameObject;
		// The garage bike's collider, on the bike that a drag on it turns. Beside the bike, the part columns (wheels,
		// chassis, exhaust, each hidden until its button opens it) and their scroll area, outside them and behind.
		options.collMoto = Add<Collider>("MotoCollider", im.basicMoto);
		options.collItens = Add<Collider>("ItemsArea", options.transform);
		options.collItens.transform.localPosition = new Vector3(3f, 0f, 1f);
		options.collItens.transform.localScale = new Vector3(2f, 10f, 1f);
		string[][] lists = Lists();
		im.partsManager = new[] { PartColumn("cntWheels", lists[2], im, options), PartColumn("cntChasis", lists[0], im, options),
			PartColumn("cntEscape", lists[1], im, options) };
		options.partWheels = im.partsManager[0].gameObject;
		options.partChasis = im.partsManager[1].gameObject;
		options.partEscape = im.partsManager[2].gameObject;
		Characters(lists[3]);
	}

	/// <summary>
	/// A column of parts: one item per part id, named "order_partId_label", on a background whose texture name
	/// ends in its style (1-3), with its price box ("PriceBoxItems" with "PriceTextChar"); prices rise down the list.
	/// </summary>
	static CustomPart PartColumn(string name, string[] parts, IM im, OptionsController options)
	{
		var column = Add<CustomPart>(name, options.transform);
		column.transform.localPosition = new Vector3(3f, 0f, 0f);
		column.MyMoto = im.basicMoto;
		column.MotoCollider = options.collMoto;
		column.StaticCollider = options.collItens;
		column.BuyPopUp = Made<BuyElement>().gameObject;
		column.backBW = new Texture[3];
		column.backColor = new Texture[3];
		for (int i = 0; i < 3; i++)
		{
			column.backBW[i] = EngineHost.Texture("ItemBackBW" + (i + 1));
			column.backColor[i] = EngineHost.Texture("ItemBackColor" + (i + 1));
		}
		for (int i = 0; i < parts.Length; i++)
		{
			var item = Obj((i + 1) + "_" + parts[i] + "_" + name.Substring(3) + (i + 1), column.transform, typeof(Renderer), typeof(Collider));
			item.renderer.material.mainTexture = column.backBW[i % 3];
			var box = Obj("PriceBoxItems", item.transform, typeof(Renderer), typeof(Collider));
			Text("PriceTextChar", box.transform, (250 * i).ToString());
		}
		column.gameObject.SetActive(false);
		return column;
	}

	/// <summary>
	/// The characters in two groups, each named "Char_Name" with its picture ("Name_1") and its price box in
	/// diamonds ("PriceBoxChar" with "PriceTextChar"); and the character popup's price, picture and pack areas.
	/// </summary>
	static void Characters(string[] names)
	{
		var select = Made<CharracterSelection>();
		select.group1 = Add<ShowAndHideAnim>("Group1", select.transform);
		select.group2 = Add<ShowAndHideAnim>("Group2", select.transform);
		for (int i = 0; i < names.Length; i++)
		{
			var character = Obj("Char_" + names[i], (i < names.Length / 2 ? select.group1 : select.group2).transform, typeof(Renderer), typeof(Collider));
			character.renderer.material.mainTexture = EngineHost.Texture(names[i] + "_1");
			var box = Obj("PriceBoxChar", character.transform, typeof(Renderer), typeof(Collider));
			Text("PriceTextChar", box.transform, (10 + 5 * i).ToString());
		}
		var buy = Made<BuyCharracter>();
		select.BuyPopUp = buy.gameObject;
		buy.areaCenter = Obj("AreaCenter", buy.transform).transform;
		Text("Money", Obj("MyMoney", buy.areaCenter).transform, "");
		Text("Price", buy.areaCenter, "");
		Add<SpriteRenderer>("CharIMG", buy.areaCenter);
		buy.packArea = Obj("PackArea", buy.transform);
		var packs = Obj("SugeredPacks", buy.packArea.transform).transform;
		for (int i = 0; i < 4; i++) Obj("Pack" + i, packs, typeof(Renderer));
	}

	static void MenuCups(IM im)
	{
		// The five weekly cups (T0-T4), each with its frame under the cups panel; the player ("Me") races last.
		CupsManager cups = Made<CupsManager>();
		string[] circuits = Circuits().ToArray();
		string[] characters = Lists()[3];
		cups.Cup = new CupsManager.CupData[5];
		cups.Frames = new CupFrame[5];
		for (int i = 0; i < 5; i++)
		{
			var data = new CupsManager.CupData { id = "T" + i, name = "Cup " + (i + 1) };
			for (int c = 0; c < data.charracters.Length - 1; c++) data.charracters[c] = characters[(i * 3 + c + 1) % characters.Length];
			data.charracters[data.charracters.Length - 1] = "Me";
			for (int c = 0; c < data.circuit.Length; c++) data.circuit[c] = circuits[(i + c) % circuits.Length];
			cups.Cup[i] = data;
			CupFrame frame = cups.Frames[i] = Add<CupFrame>("CupFrame" + i, cups.transform);
			// The entry price sits in its own box, the week tabs are sprites, the ranking row is a template.
			Set(frame, "PriceToPlay", Text("PriceToPlay", Obj("PriceBox", frame.transform).transform, ""));
			Set(frame, "btnCurrentWeek", SpriteButton("BtnCurrentWeek", frame.transform));
			Set(frame, "btnLastWeek", SpriteButton("BtnLastWeek", frame.transform));
			Set(frame, "UserBadge", Add<RankingItem>("UserBadge", frame.transform).transform);
			Set(frame, "myRankingList", RowList("MyRankingList", frame.transform));
			Set(frame, "myLastRanking", RowList("MyLastRanking", frame.transform));
		}
		// The carousel (ModuleCups) holds only the five frames, its pages; the rest of the panel sits beside it.
		cups.name = "ModuleCups";
		cups.GetComponent<SwipeCup>().direction = new Vector3(16f, 0f, 0f);
		Transform panel = Obj("CupsPanel").transform;
		cups.GetComponent<SwipeCupControl>().mouseColl = Add<Collider>("SwipeArea", panel);
		Set(cups, "arrowLeft", SpriteButton("ArrowLeft", panel));
		Set(cups, "arrowRight", SpriteButton("ArrowRight", panel));
		var slider = Add<SliderIndex>("SliderIndex", panel);
		for (int i = 0; i < 5; i++) Add<SpriteRenderer>("Dot" + i, slider.transform);
		Set(cups, "sldr", slider);
		Set(cups, "provisionalTimer", Text("ProvisionalTimer", panel, ""));
		Set(cups, "aboutPopUp", Add<PopUp>("AboutPopUp", panel));
		cups.btnShowTrophies = SpriteButton("BtnShowTrophies", panel);
		// The trophy ranking's rows.
		var trophies = Made<RankingTrophies>();
		ScrollBox rows = RowList("UserTrophiesList", trophies.transform);
		for (int i = 0; i < 10; i++) Add<RankingItem>("Row" + i, rows.transform);
		Set(trophies, "userTrophiesList", rows);
		// The rewards popup, the trophy ranking and the about popup are hidden until shown.
		trophies.gameObject.SetActive(false);
		cups.aboutPopUp.gameObject.SetActive(false);
		Made<CupFinish>().gameObject.SetActive(false);
	}

	/// <summary>A button with its sprite and collider.</summary>
	static BasicButton SpriteButton(string name, Transform parent)
	{
		return Obj(name, parent, typeof(BasicButton), typeof(SpriteRenderer), typeof(Collider)).GetComponent<BasicButton>();
	}

	/// <summary>A scroll list whose rows are its own children: it scrolls itself, within its own collider.</summary>
	static ScrollBox RowList(string name, Transform parent)
	{
		var box = Obj(name, parent, typeof(ScrollBox), typeof(Collider)).GetComponent<ScrollBox>();
		Set(box, "list", box.transform);
		Set(box, "box", box.collider);
		Set(box, "cam", Camera.main);
		return box;
	}

	static void MenuAdventure(IM im)
	{
		// The tournament list: Swipe with its SwipeControl and TournamentMode, one card per tournament.
		var control = Made<TournamentControl>();
		Transform container = Obj("TournamentContainer", control.transform, typeof(Swipe), typeof(ShowAndHideAnim)).transform;
		container.GetComponent<ShowAndHideAnim>().oPos = new Vector3(0, -10f, 0); // the list slides in from below
		string[] circuits = Circuits().ToArray();
		var mode = container.GetComponent<TournamentMode>();
		mode.tournaments = new TournamentMode.TournamentDesc[3];
		for (int i = 0; i < mode.tournaments.Length; i++)
		{
			// The first is the one IM unlocks; its first circuit is the tutorial. The others need stars.
			string name = i == 0 ? "Training Cup" : "Tournament " + (i + 1);
			var tournament = new TournamentMode.TournamentDesc { name = name, id = name, starts = i * 6, circuits = new TournamentMode.CircuitDesc[3] };
			for (int c = 0; c < tournament.circuits.Length; c++)
			{
				string circuit = circuits[(i * 3 + c) % circuits.Length];
				tournament.circuits[c] = new TournamentMode.CircuitDesc { name = circuit, night = circuit.EndsWith("N"), tutorial = i == 0 && c == 0 };
			}
			mode.tournaments[i] = tournament;
			// Its card (cards sort by name in list order): the lock with the stars needed, the locked and unlocked frames.
			Transform card = Obj("Card" + i, container).transform;
			Text("Need", Obj("Locked", card).transform, "");
			Add<Renderer>("Frame", card);
			Add<Renderer>("FrameUnlocked", card);
		}
		var swipe = container.GetComponent<Swipe>();
		swipe.swipeCtrl = container.GetComponent<SwipeControl>();
		swipe.cam = Camera.main;
		swipe.direction = new Vector3(4f, 0f, 0f);
		swipe.ColliderDetection = true;
		// The drag area and the tap area lie beside the cards: Swipe takes every child of the container for a card.
		swipe.swipeCtrl.mouseColl = Add<Collider>("SwipeArea", control.transform);
		control.SwipeCol = Obj("SwipeCol", control.transform, typeof(BasicButton), typeof(Collider)).GetComponent<BasicButton>();
		// The place badges, 1st to 6th.
		control.positions = Textures("Place1", "Place2", "Place3", "Place4", "Place5", "Place6");
		// The opened tournament's circuit frames: each button holds the picture, the place badge and three stars.
		var frames = Obj("TournamentFrame", control.transform, typeof(TournamentFrame), typeof(ShowAndHideAnim)).GetComponent<TournamentFrame>();
		frames.frames = new TournamentFrame.Frame[3];
		for (int i = 0; i < frames.frames.Length; i++)
		{
			Transform button = Obj("Frame" + i, frames.transform, typeof(BasicButton), typeof(Collider)).transform;
			frames.frames[i] = new TournamentFrame.Frame
			{
				buttonFrame = button.GetComponent<BasicButton>(), frame = Add<Renderer>("Picture", button), position = Add<Renderer>("Place", button),
				star1 = Add<Renderer>("Star1", button), star2 = Add<Renderer>("Star2", button), star3 = Add<Renderer>("Star3", button)
			};
		}
		control.frame = frames;
		// The energy popup's cells, one per unit; the popups are hidden until their Show.
		var energy = Made<EnergyPopUp>();
		energy.bateriesContainer = Obj("Bateries", energy.transform).transform;
		for (int i = 0; i < HealthMoto.MaxHealth; i++) Add<SpriteRenderer>("Batery" + i, energy.bateriesContainer);
		energy.gameObject.SetActive(false);
		Made<BuyAdventure>().gameObject.SetActive(false);
		Made<BuyTournament>().gameObject.SetActive(false);
	}
}
