// A circuit scene: the race camera (Cam) and a second view, the interface camera with the pointer and the
// HUD, GameplayManager with its prefabs, GUIManager, LoadCars, the six cars under carsFather, the checkpoints
// (CheckPoints), the main path (MainPath), the item segments and the ground. The track is a circle run
// clockwise from the start line at the origin, heading +z there; the grid lies behind the line.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	const float TrackRadius = 40f;
	const int CheckPointCount = 8, PathPoints = 32, Cars = 6;
	/// <summary>Where the interface lies, away from the track, so the pointer's rays meet only the HUD.</summary>
	static readonly Vector3 HudPlace = new Vector3(0, 500, 0);
	static readonly Type[] Box = { typeof(Renderer), typeof(Collider) };

	static void Circuit()
	{
		// The race camera (view 0, shown only in that view: CamActivation) comes first and the second view, off
		// at the start, after the interface camera: the cameras on (Camera.allCameras) then hold the view chosen
		// at its index (GM.GetCamIndex).
		var view0 = Obj("RaceCamera", null, typeof(Camera), typeof(Cam), typeof(CamActivation));
		view0.transform.position = new Vector3(0, 5, -30);
		Camera gui = MainCamera();
		gui.transform.position = HudPlace + new Vector3(0, 0, -10);
		var view1 = Obj("RaceCamera1", null, typeof(Camera));
		view1.transform.position = new Vector3(0, 1.5f, -20);
		view1.SetActive(false);
		Add<MouseUpdate>("MouseUpdate").useLayers = -1;

		var ground = Obj("Ground", null, Box).transform;
		ground.position = new Vector3(TrackRadius, -0.5f, 0);
		ground.localScale = new Vector3(8 * TrackRadius, 1, 8 * TrackRadius);

		var cps = Obj("CheckPoints").transform;
		for (int i = 0; i < CheckPointCount; i++)
		{
			var cp = Obj("CP" + i, cps, typeof(Collider));
			cp.tag = "CP";
			OnTrack(cp.transform, (float)i / CheckPointCount);
			cp.transform.localScale = new Vector3(12, 4, 1);
		}
		var path = Obj("MainPath").transform;
		for (int i = 0; i < PathPoints; i++) OnTrack(Obj("P" + i, path).transform, (float)i / PathPoints);

		var gm = Add<GameplayManager>("GameplayManager");
		GameplayData(gm);
		gm.carsFather = Obj("carsFather").transform;
		for (int i = 0; i < Cars; i++) RaceCar("Car" + i, gm.carsFather, new Vector3(i % 2 == 0 ? -1.5f : 1.5f, 0.5f, -3f - 3f * i));
		Add<LoadCars>("LoadCars");

		// Coins and power-up boxes, placed on the segments at each lap; diamonds at two of the points.
		var segments = Add<SegmentManager>("SegmentManager");
		segments.segmentCoins = new[] { Definition("Coins", "Coin", "C", 8) };
		segments.segmentPower = new[] { Definition("PowerUps", "PowerUpBox", "PU", 4, typeof(PowerUpIten)) };
		for (int i = 1; i <= 12; i++)
		{
			var seg = Add<ItenSegment>("Segment" + i, segments.transform);
			OnTrack(seg.transform, i / 13f);
			seg.distX = 4;
			seg.distZ = 16;
		}
		var diamonds = Add<SecondaryCoinPlacement>("Diamonds").transform;
		for (int i = 0; i < 3; i++) OnTrack(Obj("D" + i, diamonds).transform, (i + 0.5f) / 3f);

		CircuitEnd();
		Hud(gui, gm.powerUpsImages, view0, view1);
	}

	/// <summary>Puts t on the track at that share of a lap, facing the way the race runs.</summary>
	static void OnTrack(Transform t, float lap)
	{
		double a = lap * 2 * Math.PI;
		t.position = new Vector3(TrackRadius * (1 - (float)Math.Cos(a)), 0.5f, TrackRadius * (float)Math.Sin(a));
		t.rotation = Quaternion.Euler(0, lap * 360f, 0);
	}

	/// <summary>A car on the grid: body, the four wheels, and the moto that LoadCars dresses.</summary>
	static void RaceCar(string name, Transform parent, Vector3 position)
	{
		var go = Obj(name, parent, typeof(Rigidbody), typeof(Collider), typeof(Car), typeof(TorqueLook));
		go.transform.position = position;
		Car car = go.GetComponent<Car>();
		WheelSincronize[] wheels = new WheelSincronize[4];
		for (int i = 0; i < 4; i++)
		{
			var wheel = Obj("Wheel" + i, go.transform, typeof(WheelCollider), typeof(WheelSincronize));
			wheel.transform.localPosition = new Vector3(i % 2 == 0 ? 0.5f : -0.5f, -0.2f, i < 2 ? 0.8f : -0.8f);
			wheels[i] = wheel.GetComponent<WheelSincronize>();
			wheels[i].CorrespondingCollider = wheel.GetComponent<WheelCollider>();
		}
		car.wheelFR = wheels[0];
		car.wheelFL = wheels[1];
		car.wheelBR = wheels[2];
		car.wheelBL = wheels[3];
		Moto("BasicMoto", go.transform);
	}

	/// <summary>GameplayManager's prefabs and images: the power-ups (0 the turbo that TurboButton fires), the
	/// diamond and the place images. The prefabs lie under the ground, away from the track.</summary>
	static void GameplayData(GameplayManager gm)
	{
		var prefabs = Obj("Prefabs").transform;
		Type[][] kinds =
		{
			new[] { typeof(TurboActive) },
			new[] { typeof(AnchorActive), typeof(PowerUpGround), typeof(HingeJoint) },
			new[] { typeof(IceActive), typeof(PowerUpGround) },
			new[] { typeof(CloudActive), typeof(PowerUpGround) },
			new[] { typeof(BubbleActive), typeof(PowerUpGround) },
			new[] { typeof(DoubleActive) },
			new[] { typeof(MagnetActive) },
			new[] { typeof(RandomGround), typeof(Rigidbody), typeof(AudioSource) },
		};
		gm.powerUps = new GameObject[kinds.Length];
		gm.powerUpsImages = new Texture[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			var pu = Obj(kinds[i][0].Name, prefabs, kinds[i].Concat(Box).ToArray());
			if (pu.GetComponent<PowerUpGround>() != null) pu.tag = "PUA";
			gm.powerUps[i] = pu;
			gm.powerUpsImages[i] = EngineHost.Texture("PowerUp" + i);
		}
		gm.powerUps[7].GetComponent<Rigidbody>().isKinematic = true;
		Set(gm.powerUps[7].GetComponent<RandomGround>(), "activate", new[] { gm.powerUps[2], gm.powerUps[3], gm.powerUps[4] });
		gm.diamond = Obj("diamond_FC", prefabs, Box);
		gm.diamond.tag = "D";
		prefabs.position = new Vector3(0, -100, 0);
		gm.positions = new Texture[Cars];
		for (int i = 0; i < Cars; i++) gm.positions[i] = EngineHost.Texture("Position" + i);
	}

	/// <summary>A segment definition: items of one kind along the middle lanes.</summary>
	static GameObject Definition(string name, string item, string tag, int count, params Type[] more)
	{
		var def = Obj(name, null, typeof(ItenSegmentDefinition));
		def.transform.position = new Vector3(0, -100, 0);
		for (int i = 0; i < count; i++)
		{
			var it = Obj(item, def.transform, Box.Concat(more).ToArray());
			it.tag = tag;
			it.transform.localPosition = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0, i * 2 - count + 0.5f);
		}
		return def;
	}

	/// <summary>GUIManager with the pause menu and the steering wheel that it refers to, and the HUD, in front of
	/// the interface camera. The HUD parts are not root objects, so the scene references to a button or a slide
	/// (BasicButton, ShowAndHideAnim) get their own blank ones.</summary>
	static void Hud(Camera gui, Texture[] powerUpImages, params GameObject[] views)
	{
		var manager = Add<GUIManager>("GUIManager");
		manager.transform.position = HudPlace;
		Add<PauseMenu>("PauseMenu").transform.position = HudPlace;
		var wheel = Obj("WheelRound", null, typeof(WheelRound), typeof(Renderer)).GetComponent<WheelRound>();
		wheel.transform.position = HudPlace;
		wheel.guiCam = gui;
		var hud = Obj("HUD").transform;
		hud.position = HudPlace;
		T Part<T>(params Type[] more) where T : Component { return Obj(typeof(T).Name, hud, more.Prepend(typeof(T)).ToArray()).GetComponent<T>(); }
		Set(manager, "popup", Part<PopupInGame>(typeof(ShowAndHideAnim)));
		var pause = Part<PauseButton>(typeof(Renderer), typeof(Collider), typeof(BasicButton), typeof(ShowAndHideAnim));
		pause.anim = pause.GetComponent<ShowAndHideAnim>();
		// The tutorial circuit's pop-ups (their back and close button are its own blank ones) turn the pause button off.
		Part<TutorialGame>().pauseCollider = pause.collider;
		// The lever's tutorial, which GUIManager shows once after a race.
		var retarded = Part<RetardedsTutorial>(typeof(Animator));
		Set(manager, "retardedTutorial", retarded.gameObject);
		// Its exit clip ends by hiding the panel.
		EngineHost.AddAnimationEvent(retarded.GetComponent<Animator>(), "Exit", 0.5f, "Disable");
		Part<LapCounter>();
		Part<LapsCounter>();
		Part<PositionCounter>();
		Part<PositionCounterImg>(typeof(Renderer));
		Set(Part<Chronometer>(), "text", new[] { Text("Time", hud, "") });
		Part<MoneyCounter>(typeof(ShowAndHideAnim));
		Part<ButtonRespaw>(typeof(ShowAndHideAnim));
		var turbo = Part<TurboButton>();
		Set(turbo, "button", new[] { Obj("Turbo", turbo.transform, typeof(BasicButton), typeof(Renderer), typeof(Collider)).GetComponent<BasicButton>() });
		Set(turbo, "buttonBuy", new[] { Obj("Buy", turbo.transform, typeof(BasicButton), typeof(Collider)).GetComponent<BasicButton>() });
		Set(turbo, "buypopup", new[] { Add<ShowAndHideAnim>("BuyPopup", turbo.transform) });
		var powerUp = Part<PowerUpButton>(Box);
		powerUp.cam = gui;
		powerUp.powerUpIndex = 1;
		powerUp.counter = new[] { Text("Count", powerUp.transform, "") };
		// The power-up held: its shuffle of the power-ups' icons, on two reels (one each side of the screen),
		// and the tap that uses it.
		var shuffle = Part<ShuffleAnimation>(Box.Append(typeof(BasicButton)).ToArray());
		shuffle.button = shuffle.GetComponent<BasicButton>();
		shuffle.camLeft = Obj("CamLeft", shuffle.transform);
		shuffle.camRight = Obj("CamRight", shuffle.transform);
		shuffle.left = Obj("Left", shuffle.camLeft.transform).transform;
		shuffle.right = Obj("Right", shuffle.camRight.transform).transform;
		for (int i = 0; i < powerUpImages.Length; i++)
			foreach (Transform reel in new[] { shuffle.left, shuffle.right })
			{
				var icon = Obj("Icon" + i, reel, typeof(Renderer));
				icon.renderer.material.mainTexture = powerUpImages[i];
				icon.transform.localRotation = Quaternion.Euler(0, i * 360f / powerUpImages.Length, 0);
				icon.transform.localPosition = icon.transform.localRotation * new Vector3(0, 0, -1);
			}
		// The camera button with the icon of each view, and the wheel of view 1, low on the screen.
		var change = Part<ChangeCamera>(Box);
		change.cameras = views;
		change.camerasTextures = new Texture[] { EngineHost.Texture("Camera0"), EngineHost.Texture("Camera1") };
		var wheel1 = Part<Wheel>();
		wheel1.guiCam = gui;
		wheel1.transform.localPosition = new Vector3(0, -3, 0);
	}

	/// <summary>A clip whose events come one a second, from half a second in.</summary>
	static void ClipEvents(Animator animator, params string[] methods)
	{
		for (int i = 0; i < methods.Length; i++) EngineHost.AddAnimationEvent(animator, null, 0.5f + i, methods[i]);
	}

	/// <summary>The end of the race: the end screens with the Animator of their clips, each kept to its game mode
	/// by GameTypeActivate, as GUIManager's screens are optional (the score screen in the adventure and the quick
	/// race, the league screen in the cups). They are made before GUIManager, so the one that the mode leaves
	/// out is gone (and has dropped its events) before GUIManager's Awake hides the screens. Then the cups'
	/// ranking table, whose places give the points that the race start counts as 30 to 10 (the player 10, the
	/// rivals 15-30), and the parental gate of the double coins/diamonds offer.</summary>
	static void CircuitEnd()
	{
		T Screen<T>(GameTypeFilter mode) where T : Component
		{
			var go = Obj(typeof(T).Name, null, typeof(GameTypeActivate), typeof(T), typeof(Animator));
			go.transform.position = HudPlace;
			go.GetComponent<GameTypeActivate>().gameType = mode;
			T screen = go.GetComponent<T>();
			Set(screen, "coins", new[] { Text("Coins", go.transform, "") });
			Set(screen, "diamonds", new[] { Text("Diamonds", go.transform, "") });
			return screen;
		}
		var score = Screen<EndGameGUI>(GameTypeFilter.Adventure);
		Set(score, "finalTime", new[] { Text("Time", score.transform, "") });
		// The stars are hidden until the clip shows the ones that the place earns.
		foreach (string star in new[] { "star01", "star02", "star03" })
		{
			var go = Obj(star, score.transform, typeof(Renderer));
			go.SetActive(false);
			Set(score, star, go);
		}
		var league = Screen<EndLeagueGUI>(GameTypeFilter.Cup);
		// The events of the screens' clips: the counts start one after another, then the clip stops.
		ClipEvents(score.GetComponent<Animator>(), "StartTimerCount", "StartCoinCount", "StartDiamondCount", "ShowStars", "StopAnimator");
		ClipEvents(league.GetComponent<Animator>(), "StartPointsCount", "StartCoinCount", "StartDiamondCount", "StopAnimator");

		var ranking = Add<RankingGUI>("RankingGUI");
		ranking.transform.position = HudPlace;
		var table = Obj("Table", ranking.transform).transform;
		var badge = Obj("Badge", ranking.transform).transform;
		Set(ranking, "table", table.gameObject);
		Set(ranking, "badge", badge.gameObject);
		Set(ranking, "badgePoints", new[] { Text("Time", badge, ""), Text("TimeShadow", badge, "") });
		var rows = new RankingUser[5];
		for (int i = 0; i < rows.Length; i++) rows[i] = Add<RankingUser>("Row" + i, table);
		Set(ranking, "positions", rows);
		Set(ranking, "points", new[] { 30, 25, 20, 15, 10 });

		Add<ParentaslControlPopUpIngame>("ParentalControl").transform.position = HudPlace;
	}
}
