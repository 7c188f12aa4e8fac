/*
 * Drives the bike-customization menu and the sequence of screens that leads into a race. Once
 * SetUp has wired the buttons and menu events, the Next and Back handlers move ThisState through
 * the cups, customize, stats and character screens. Each Goto method first hides the screen
 * ThisState still names, then records the new state and shows its animations. The same pattern,
 * keyed on CustomPart.PartType, switches between the wheel, chassis and exhaust parts. Leaving the
 * character screen either opens the tournament list (soccer) or spends one health point and
 * launches the cup race after a one-second delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class OptionsController : MonoBehaviour
{
	/*================================================
	 * Pop Ups
	 ================================================*/
	[Space(10)]
	
	//===== Compra de upgrade
	public BuyUpgrade puUpgrade;
	//===== Compra de Personaje
	public BuyCharracter puChar;
	//===== Compra de Elemento
	public BuyElement puItems;

	
	/*================================================
	 * Menus
	 ================================================*/
	[Space(10)]
	 
	//===== Menu de personailzar
	public GameObject menuCustom;

	//===== Menu de nivel de las caracteristocas de la moto
	public GameObject menuStats;

	//===== Menu de personajes
	public GameObject menuCharacters;

	/*================================================
	 * Partes
	 ================================================*/
	[Space(10)]
	
	//===== Modelo del chasis
	public GameObject partChasis;

	//===== Modelo de las ruedad
	public GameObject partWheels;

	//===== Modelo del escape
	public GameObject partEscape;

	//===== POP compra de upgrade
	public GameObject BuyPopUp;

	/*================================================
	 * Variables de cada opcion del menú de personalization
	 ================================================*/
	[HideInInspector]
	public static OptionsController TC;
	[Space(10)]
	
	//===== Script de interpolación de camaras
	public CameraMovement MainCameraControl;

	//===== Script de funciones de torneo
	public TournamentControl ControlTorneo;

	//===== Script manager del menú
	public MainMenu myMenu;

	//===== Script manager de personajes
	public CharracterSelection charsManager;
	
	//===== Estado del menu actual
	public enum CustomState : int {
		Cups,
		Custom,
		Stats,
		Charr,
		Current
	}
	[HideInInspector] private CustomState ThisState;

	//===== Camará del menú
	public Camera MyCam;
	[Space(10)]

	//===== Boton para iniciar la carrera/torneo
	public BasicButton ToRun;
	
	//===== Boton para regresar al estado anterior
	public BasicButton Return;
	public Texture buttonReturnMenu;
	public Texture buttonReturnGeneral;

	//===== Botones para cada uno de los menus
	public BasicButton buttonCustomize;
	public Texture buttonCustomizeTextN;
	public Texture buttonCustomizeText;
	public BasicButton buttonStats;
	public Texture buttonStatsTextN;
	public Texture buttonStatsText;
	public BasicButton buttonCharacter;
	public Texture buttonCharacterTextN;
	public Texture buttonCharacterText;
	
	//===== Botones de las partes
	public  BasicButton CustomWheels;
	public  Texture buttonWheelsTextN;
	public  Texture buttonWheelsText;
	public  BasicButton CustomChasis;
	public  Texture buttonChasisTextN;
	public  Texture buttonChasisText;
	public  BasicButton CustomEscape;
	public  Texture buttonEscapeTextN;
	public  Texture buttonEscapeText;

	//===== Botones de upgrade
	public BasicButton UpgradeAcc;
	public BasicButton UpgradeSpeed;
	public BasicButton UpgradeTurbo;

	//===== Mostrar y ocultar los trophys del "Otdometro"
	public ShowAndHideAnim Trophies;

	//===== Collider de la moto
	public Collider collMoto;

	//===== Collider de los items
	public Collider collItens;

	/// <summary>
	/// Set to true by the first SetUp call; being static, it stays true for later instances.
	/// </summary>
	[ReadOnly] private static bool OneShoot;
	
	/*================================================
	 * Animaciones 
	 ================================================*/
	[Space(10)]
	//===== Animacionse del menu de personalizar
	public List<ShowAndHideAnim> animCustom = new List<ShowAndHideAnim>();

	//===== Animacionse del estados de la moto
	public List<ShowAndHideAnim> animStats = new List<ShowAndHideAnim>();

	//===== Animacionse del menu de personajes
	public List<ShowAndHideAnim> animChar = new List<ShowAndHideAnim>();

	//====== Animaciones de la ventan del modo copa
	public List<ShowAndHideAnim> animCupMode = new List<ShowAndHideAnim>();

	/*================================================
	 * Variables ocultas
	 ================================================*/
	//===== Consultar si no ha adquierido todos los upgrades
	private bool uCantUpgradeNigga;

	/// <summary>
	/// Static, so it is shared by every instance; all navigation handlers return early while it is
	/// false, and the upgrade purchase handlers set it to false when they open the buy pop-up.
	/// </summary>
	public static bool canInteractuate = true;

	private Swipe tournamentSwipe;

	[ReadOnly]
	private static Dictionary<string, int> jy;

	//===== Variables para el efecto al botón de regresar
	[ReadOnly]
	private Vector3 scaleReturn;
	/// <summary>
	/// Scales captured in SetUp so that unscaleButtons can undo any press effect on the two
	/// buttons.
	/// </summary>
	[ReadOnly]
	private Vector3 scaleRun;

	//====== Metodos =======

	public void SetUp()
	{
		//===== Inicializamos las variables
		TC = this;
		// Must run before any button works, because it subscribes all handlers and hides every
		// animation list; OnDestroy removes the same subscriptions. The starting screen is Custom.
		CustomPart.canPutTheItem = true;
		TournamentFrame.Frame.cantSelect = false;
		ThisState = CustomState.Custom;
		//==== Arregla un bug de OnclickUp
		if(IM.startsIn == IM.StartPoint.Tournament)
		{
			Return.renderer.material.mainTexture = buttonReturnGeneral;
		}
		else
		{
			Return.renderer.material.mainTexture = buttonReturnMenu;
		}
		
		
		

		//===== Delegados de los botones
		ToRun.onClick += ToRunClick;

		ShowAndHideAnim hideRun = ToRun.GetComponent<ShowAndHideAnim>();
		// The screen centre at depth 0 is converted to world space, and only its x is used, so the
		// Run button is centred horizontally and keeps its height.
		Vector3 worldStart 		= MyCam.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		Vector3 buttonRun		= ToRun.transform.position;
		
		buttonRun.x = worldStart.x;
		ToRun.transform.position = buttonRun;
		
		// oPos is placed 1.75 units above the button's current local position, and dest is its
		// current local position.
		hideRun.oPos 				= ToRun.transform.localPosition + (Vector3.up * 1.75f);
		hideRun.dest				= ToRun.transform.localPosition;
		scaleRun = ToRun.transform.localScale;

		Return.onClick += RetunClick;
		scaleReturn = Return.transform.localScale;
		//---- Botones de cada uno de los menu
		CustomWheels.onClick 	+= GotoWheelsMenu;
		CustomChasis.onClick 	+= GotoChasisMenu;
		CustomEscape.onClick 	+= GotoEscapeMenu;
		
		//==== Acciones para comprar las mejoras de la moto
		UpgradeAcc.onClick 	+= BuyAcc;
		UpgradeSpeed.onClick 	+= BuySpeed;
		UpgradeTurbo.onClick 	+= BuyTurbo;
		
		//==== Estados de los menu
		buttonCharacter.onClick	+= GotoCharacter;
		buttonStats.onClick += GotoStats;
		buttonCustomize.onClick += GotoCustomize;
		
		
		//==== Delegados de los eventos de los estados del menú
		IM.ShowCustomize += InitAnim;
		IM.ShowMainMenu += EndAnim;
		IM.ShowTournamentList += EndAnim;
		IM.ShowTournament += EndAnimT;
		

		//==== Ocultamos los recuadros ofrecidos del torneo
		foreach(ShowAndHideAnim a in animCustom)
			a.HideImd();
		//==== Ocultamos los recuadros ofrecidos de las stadistica
		foreach(ShowAndHideAnim a in animStats)
			a.HideImd();
		//==== Ocultamos los recuadros ofrecidos de los personajes
		foreach(ShowAndHideAnim a in animChar)
			a.HideImd();
		//=== Ocultamos los recuadros de la copa
		foreach(ShowAndHideAnim a in animCupMode)
			a.HideImd();


		//==== Activamos los objetos para posteriormente jugar con las animaciones
		menuCustom.SetActive(true);
		// The menus are switched on after their animations were hidden at once, so that later
		// Show/Hide calls animate from the hidden state; animCupMode needs at least four entries
		// for the index below.
		menuStats.SetActive(true);
		menuCharacters.SetActive(true);
		IM.Manager.cupsManager.gameObject.SetActive(true);
		animCupMode[3].transform.parent.gameObject.SetActive(true);


		// Looks the child up by name, so a "TournamentContainer" child carrying a Swipe must exist
		// under ControlTorneo.
		tournamentSwipe = ControlTorneo.transform.FindChild("TournamentContainer").GetComponent<Swipe>();
		//===== Marcamos la primer carga de información
		if(!OneShoot)
		{
			OneShoot = true;
		}
	}
	/// <summary>
	/// Clears the block that BackToMain sets on both buttons and restores the scales stored in
	/// SetUp.
	/// </summary>
	public void unscaleButtons()
	{
		ToRun.block 		= false;
		Return.block 		= false;
		ToRun.transform.localScale = scaleRun;
		Return.transform.localScale = scaleReturn;
	}
	/// <summary>
	/// Cambiar el texto dependiendo del Lenguaje del Juego
	/// </summary>
	/// <param name="obj">Objeto objetivo</param>
	/// <param name="son">El nombre del hijo en la jerarquía</param>
	/// <param name="text">El nombre del objeto en el JSON</param>
	private void changeTextLanguage(GameObject obj, string son, string text)
	{
		// Requires children named son and son + "Shadow", each with a TextMesh; both receive the
		// same localized text, so the shadow always matches.
		LocationText temp 						= LocalizationManager.GetText(text);
		obj.transform.FindChild(son).GetComponent<TextMesh>().text 		= (temp.text);
		obj.transform.FindChild(son + "Shadow").GetComponent<TextMesh>().text 		= (temp.text);
	}

	//==== Eliminamos los delegados
	void OnDestroy()
	{
		// Removes every handler SetUp added, so the buttons and events stop calling into this
		// destroyed object.
		ToRun.onClick 			-= ToRunClick;
		Return.onClick			-= RetunClick;

		CustomWheels.onClick 	-= GotoWheelsMenu;
		CustomChasis.onClick 	-= GotoChasisMenu;
		CustomEscape.onClick 	-= GotoEscapeMenu;

		UpgradeAcc.onClick 	-= BuyAcc;
		UpgradeSpeed.onClick 	-= BuySpeed;
		UpgradeTurbo.onClick 	-= BuyTurbo;
		
		IM.ShowCustomize -= InitAnim;
		IM.ShowMainMenu -= EndAnim;
		IM.ShowTournamentList -= EndAnim;
		IM.ShowTournament -= EndAnimT;
		

		buttonCharacter.onClick	-= GotoCharacter;
		buttonStats.onClick -= GotoStats;
		buttonCustomize.onClick -= GotoCustomize;
	}

	//==== Mostrar el estado anterior al salir de la pantalla
	void InitAnim(CustomState state)
	{
		// ThisState comes from the game type, Soccer giving Custom and any other type giving Cups.
		// EndAnim hides everything first, so the chosen screen is the only one shown.
		if(GT.Game == GT.TypeGame.Soccer)
		{
			ThisState = CustomState.Custom;
		}
		else
		{
			ThisState = CustomState.Cups;
		}
		EndAnim();
		
		switch(ThisState)
		{
		case CustomState.Cups:
			GoToCups();
			break;
		case CustomState.Custom:
			foreach(ShowAndHideAnim a in IM.Manager.interfaceMenu.anims)
				a.Show();
			GotoCustomize();
			
			break;
			
		case CustomState.Charr:
			
			GotoCharacter();
			break;
			
		case CustomState.Stats:
			
			GotoStats();
			break;
		}
		// The Goto part methods return at once if PartType already equals their part, so PartType
		// is first set to a different type to force a real switch. For example, Chasis is changed
		// to Escape, and GotoChasisMenu then hides the exhaust and shows the chassis.
		switch(CustomPart.PartType)
		{
		case CustomPart.TypeOf.Chasis:
			CustomPart.PartType = CustomPart.TypeOf.Escape;
			GotoChasisMenu();
			break;
		case CustomPart.TypeOf.Escape:
			CustomPart.PartType = CustomPart.TypeOf.Chasis;
			GotoEscapeMenu();
			break;
		case CustomPart.TypeOf.Wheels:
			CustomPart.PartType = CustomPart.TypeOf.Escape;
			GotoWheelsMenu();
			break;
		}
	}

	/// <summary>
	/// Adapter so the tournament event, which carries a description, can reuse EndAnim.
	/// </summary>
	void EndAnimT(TournamentMode.TournamentDesc obj) {
		EndAnim();
	}

	//==== Ocultar las animaciones
	void EndAnim()
	{
		foreach(ShowAndHideAnim a in animCustom)
			a.Hide();
		
		foreach(ShowAndHideAnim a in animStats)
			a.Hide();
		
		foreach(ShowAndHideAnim a in animChar)
			a.Hide();

		foreach(ShowAndHideAnim a in animCupMode)
			a.Hide();
		
		charsManager.Arrows(false);
	}

	//==== Boton de avanzar
	void ToRunClick()
	{
		// The Next button does nothing while any purchase pop-up is open, while interaction is
		// disabled, or during a multi-touch. Otherwise it advances Cups → Custom → Stats → Charr.
		if(puUpgrade.gameObject.activeInHierarchy || puChar.gameObject.activeInHierarchy || puItems.gameObject.activeInHierarchy)
			return;
		if(!canInteractuate)
			return;
		if(Input.touchCount > 1)
			return;
		
		switch(ThisState)
		{
		case CustomState.Cups:
			GotoCustomize();
			break;
		case CustomState.Custom:
			GotoStats();
			break;
		case CustomState.Stats:
			GotoCharacter();
			break;
		case CustomState.Charr:
			GA.API.Design.NewEvent("Torneo:Avanzar");
			
			PlaySound.Play("BOTON-verde");
			
			CharracterSelection.uCantBuyMeNigga = true;
			
			if(GT.Game == GT.TypeGame.Soccer)
			{
				MouseUpdate.Lock();
				
				foreach(ShowAndHideAnim a in IM.Manager.interfaceMenu.anims)
					a.Hide();
				DeactivateMenu();
				
				IM.ShowTournamentList();
			}
			else
			{
				// With zero health the energy pop-up is shown and nothing is spent; otherwise one
				// point is deducted and saved before the race starts.
				if(HealthMoto.health <= 0)
				{
					EnergyPopUp.Show();
					break;
				}
				HealthMoto.health--;
				HealthMoto.SaveHealth(HealthMoto.health);
				
				EndAnim();
				foreach(ShowAndHideAnim a in IM.Manager.interfaceMenu.anims)
					a.Hide();

				// The one-second delay lets the hide animations play before ModeCup loads the
				// circuit.
				Invoke("ModeCup", 1);
			}
			break;
		}
		
	}
	void ModeCup()
	{
		// The per-race points are rebuilt from scratch. "Me" always gets 10, and every other name
		// takes the value at its own position in a shuffled {15, 20, 25, 30}; i counts "Me" too,
		// so the value at Me's position is skipped.
		CupsManager.oldPoints.Clear();

		int[] Pointts	= CalcularNumeros();
		
		int i = 0;
		foreach(string pName in CupsManager.InfoTrack.playerNames)
		{
			int savePoints = GhostPrefs.GetInt(CupsManager.InfoTrack.id + "-Score-" + pName, 0);
			
			if(pName == "Me")
			{
				savePoints += 10;
				CupsManager.oldPoints.Add(pName, 10);
			}
			else
			{
				savePoints += Pointts[i];
				CupsManager.oldPoints.Add(pName, Pointts[i]);
			}
			
			GhostPrefs.SetInt(CupsManager.InfoTrack.id + "-Score-" + pName, savePoints);
			
			i++;
		}

		// The cup's diamond price goes up by one per race and is capped at 10; a stored 9 becomes
		// 10, and a stored 10 becomes 11 and is saved as 10.
		int thatPayment = CryptoPlayerPrefs.GetInt(CupsManager.InfoTrack.id + "-PlayPriceDiamond", 0);
		thatPayment += 1;
		CryptoPlayerPrefs.SetInt(CupsManager.InfoTrack.id + "-PlayPriceDiamond", (thatPayment > 10) ? 10 : thatPayment);
		
		CryptoPlayerPrefs.SetInt(CupsManager.InfoTrack.id + "-Unlocked", 0);

	
		CupsManager.InfoTrack.night = false;
		// The night flag is true only when the circuit name is in CupsManager.CircuitsNight.
		foreach(string s in CupsManager.CircuitsNight)
		{
			if(s.Equals(CupsManager.InfoTrack.circuit))
			{
				CupsManager.InfoTrack.night = true;
				break;
			}
		}
		
		MainMenu.BackFromRace = true;
		
		Omniture();

		// The tutorial loader is used only while the TutorialTournament flag is 0, and the flag is
		// set to 1 at that point, so later races go through LoadCircuit.Show.
		if(GhostPrefs.GetInt("TutorialTournament", 0) == 0)
		{
			LoadCircuit.levelName = CupsManager.InfoTrack.circuit;
			Application.LoadLevel("LoadCircuitTutorial");
			GhostPrefs.SetInt("TutorialTournament", 1);
		}
		else
		{
			LoadCircuit.Show(CupsManager.InfoTrack.circuit);
		}
	}
	void Omniture()
	{
		string thisId = string.Empty;
		switch(CupsManager.InfoTrack.id)
		{
		case "T0":
			thisId = "Gumball";
			break;
		case "T1":
			thisId = "Ben10";
			break;
		case "T2":
			thisId = "RegularShow";
			break;
		case "T3":
			thisId = "AdventureTime";
			break;
		case "T4":
			thisId = "Retro";
			break;
		}
	}
	/// <summary>
	/// Returns the four option values in random order by rejection sampling: a draw that matches a
	/// value already placed is redrawn until it is new. Since no option is 0, the unfilled zero
	/// slots never cause a match. Example: draws 25, 25, 15, 30, 15, 20 give {25, 15, 30, 20}.
	/// </summary>
	int[] CalcularNumeros ()
	{
		int[] Options	= {15, 20, 25, 30};
		int[] Return	= new int[4];
		int a			= 0;
		int j			= 0;
		
		for(int i = 0; i < Return.Length; i++)
		{
			a				= Options[UnityEngine.Random.Range(0, Options.Length)];
			var cant		= false;
			
			while(!cant)
			{
				for(int b = 0; b <= j; b++)
				{
					if(a == Return[b])
					{
						cant	= true;
						b		= j;
					}
				}
				if(cant)
				{
					a		= Options[UnityEngine.Random.Range(0, Options.Length)];
					cant	= false;
				}
				else
				{
					cant			= true;
					Return[j]		= a;
					
					j++;
				}
			}
		}
		return Return;
	}

	//==== Boton para ir a atrás
	void RetunClick()
	{
		// The Back button uses the same guards as Next. Its action depends first on the camera
		// state and then, in Customize, walks ThisState backwards.
		if(puUpgrade.gameObject.activeInHierarchy || puChar.gameObject.activeInHierarchy || puItems.gameObject.activeInHierarchy)
			return;
		if(!canInteractuate)
			return;
		if(Input.touchCount > 1)
			return;
		
		switch(MainCameraControl.ThatState)
		{
		case CameraMovement.CameraState.Customize:
			switch(ThisState)
			{
			case CustomState.Charr:
				GotoStats();
				break;
			case CustomState.Stats:
				GotoCustomize();
				break;
			case CustomState.Custom:
				// Leaving the customize screen returns to cup selection in Cups mode and to the
				// main menu in any other mode.
				if(GT.Game == GT.TypeGame.Cups)
				{
					GoToCups();
				}
				else
				{
					BackToMain();
				}
				foreach(ShowAndHideAnim a in IM.Manager.interfaceMenu.anims)
					a.Hide();
				IM.Manager.mainMenu.Switched(true);
				break;
			case CustomState.Cups:
				BackToMain();
				break;
			}
			break;
		case CameraMovement.CameraState.TournamentList:
			GA.API.Design.NewEvent("Torneo:Atras:Customizar");
			IM.ShowCustomize(CustomState.Custom);
			break;
		case CameraMovement.CameraState.Tournament:
			// While TournamentFrame.Frame.cantSelect is set, Back is ignored; otherwise the swipe
			// collider and the swipe component are turned back on before the list is shown.
			if(TournamentFrame.Frame.cantSelect)
				return;
			GA.API.Design.NewEvent("Torneo:Atras:TorneoLista");
			ControlTorneo.SwipeCol.block 	= false;
			tournamentSwipe.enabled = true;
			IM.ShowTournamentList();

			break;
		}
		
	}

	//==== Regresar al menú principal
	void BackToMain()
	{
		// Both buttons are blocked here; unscaleButtons is what clears that block.
		Return.block 		= true;
		ToRun.block 		= true;
		CustomPart.noInteractuate = true;
		myMenu.lockButtons(false);
		GA.API.Design.NewEvent("Torneo:Atras:Menu");
		
		IM.ShowMainMenu();
	}

	//==== Modo copa
	public void GoToCups()
	{
		// DeactivateMenu runs before ThisState changes, so it hides the screen being left.
		if(puUpgrade.gameObject.activeInHierarchy || puChar.gameObject.activeInHierarchy || puItems.gameObject.activeInHierarchy)
			return;
		if(!canInteractuate)
			return;
		
		DeactivateMenu();
		MouseUpdate.Lock();
		ThisState 								= CustomState.Cups;
		Return.renderer.material.mainTexture 	= buttonReturnMenu;
		ActiveMenuCups(true);
		
		GA.API.Design.NewEvent("Copa:Escoger-Copa");
		
	}

	//==== Estados del menus
	public void GotoCustomize()
	{
		// On the customize screen only the part pieces can be used: CustomPart.noInteractuate is
		// false, while upgrades and character purchase stay locked.
		if(puUpgrade.gameObject.activeInHierarchy || puChar.gameObject.activeInHierarchy || puItems.gameObject.activeInHierarchy)
			return;
		if(!canInteractuate)
			return;
		
		//==== Limpiamos todo para evitar que se queden activos los menus, partes del script: BasicButton.cs
		MouseUpdate.Lock();
		
		DeactivateMenu();
		IM.Manager.mainMenu.Switched(false);
		ThisState 								= CustomState.Custom;
		Return.renderer.material.mainTexture 	= buttonReturnGeneral;
		
		changeTextLanguage(ToRun.gameObject, "text", "btnNext");
		//==== Sonido
		PlaySound.Play("BOTON-pintura");
		//==== No dejar elegir 
		CustomPart.noInteractuate = false;
		uCantUpgradeNigga  = true;
		CharracterSelection.uCantBuyMeNigga  = true;
		ActivateMenuCustom(true);
		GA.API.Design.NewEvent("Torneo:Customizar");
		
		TutorialManager.ShowBadge(TutorialManager.Flag.Custom);
	}
	public void GotoStats()
	{
		// On the stats screen only the upgrade buttons are usable, because the private upgrade
		// lock is cleared while part interaction and character purchase stay off.
		if(puUpgrade.gameObject.activeInHierarchy || puChar.gameObject.activeInHierarchy || puItems.gameObject.activeInHierarchy)
			return;
		if(!canInteractuate)
			return;
		
		//==== Limpiamos todo para evitar que se queden activos los menus, partes del script: BasicButton.cs
		
		DeactivateMenu();
		MouseUpdate.Lock();
		
		IM.Manager.mainMenu.Switched(true);
		ThisState 								= CustomState.Stats;
		Return.renderer.material.mainTexture 	= buttonReturnGeneral;
		changeTextLanguage(ToRun.gameObject, "text", "btnNext");
		//==== Sonido
		PlaySound.Play("BOTON-mecanico");
		//==== No dejar elegir 
		CustomPart.noInteractuate = true;
		uCantUpgradeNigga  = false;
		CharracterSelection.uCantBuyMeNigga  = true;
		ActivateMenuStats(true);
		GA.API.Design.NewEvent("Torneo:Stats");
		
		TutorialManager.ShowBadge(TutorialManager.Flag.Stats);
	}
	public void GotoCharacter()
	{
		// The character screen unlocks only character purchase and relabels Next with the
		// "btnReady" text, since the next press starts the race.
		if(puUpgrade.gameObject.activeInHierarchy || puChar.gameObject.activeInHierarchy || puItems.gameObject.activeInHierarchy)
			return;
		if(!canInteractuate)
			return;
		
		//==== Limpiamos todo para evitar que se queden activos los menus, partes del script: BasicButton.cs
		
		DeactivateMenu();
		MouseUpdate.Lock();
		
		IM.Manager.mainMenu.Switched(true);
		ThisState 								= CustomState.Charr;
		Return.renderer.material.mainTexture 	= buttonReturnGeneral;
		changeTextLanguage(ToRun.gameObject, "text", "btnReady");
		//==== Sonido
		PlaySound.Play("BOTON-personaje");
		//==== No dejar elegir 
		CustomPart.noInteractuate = true;
		uCantUpgradeNigga  = true;
		CharracterSelection.uCantBuyMeNigga  = false;
		ActivateMenuCharacters(true);
		GA.API.Design.NewEvent("Torneo:Personajes");
		
		TutorialManager.ShowBadge(TutorialManager.Flag.Chars);
	}

	//==== Ocultar menus
	private void DeactivateMenu()
	{
		// It reads the state being left, so callers must run it before assigning the new
		// ThisState; Current has no case and hides nothing.
		switch(ThisState)
		{
		case CustomState.Cups:
			ActiveMenuCups(false);
			break;
		case CustomState.Custom:
			ActivateMenuCustom(false);
			break;
		case CustomState.Stats:
			ActivateMenuStats(false);
			break;
		case CustomState.Charr:
			ActivateMenuCharacters(false);
			break;
		}
	}

	//==== Activar menus
	private void ActiveMenuCups(bool activate)
	{
		// Only plays the cup-mode animations; unlike the other three screens, it changes no button
		// texture or scale.
		if(activate)
		{
			foreach(ShowAndHideAnim a in animCupMode)
				a.Show();
		}
		else
		{
			foreach(ShowAndHideAnim a in animCupMode)
				a.Hide();
		}
	}
	private void ActivateMenuCustom(bool activate)
	{
		// The selected tab gets the highlighted texture and is tweened to 1.3× scale in 0.2 s. The
		// bike and item colliders are enabled only while this screen is active.
		buttonCustomize.renderer.material.mainTexture = (activate) ? buttonCustomizeText : buttonCustomizeTextN;
		iTween.ScaleTo(buttonCustomize.gameObject, iTween.Hash("scale", (activate) ? Vector3.one * 1.3f : Vector3.one, "time", 0.2f));
		if(activate)
		{
			foreach(ShowAndHideAnim a in animCustom)
				a.Show();
		}
		else
		{
			foreach(ShowAndHideAnim a in animCustom)
				a.Hide();
		}
		
		collItens.enabled = collMoto.enabled = activate;
	}
	private void ActivateMenuStats(bool activate)
	{
		// Same tab highlight as the customize screen, with no collider changes.
		buttonStats.renderer.material.mainTexture = (activate) ? buttonStatsText : buttonStatsTextN;
		iTween.ScaleTo(buttonStats.gameObject, iTween.Hash("scale", (activate) ? Vector3.one * 1.3f : Vector3.one, "time", 0.2f));

		if(activate)
		{
			foreach(ShowAndHideAnim a in animStats)
				a.Show();
		}
		else
		{
			foreach(ShowAndHideAnim a in animStats)
				 a.Hide();
		}
	}
	private void ActivateMenuCharacters(bool activate)
	{
		// The character-selection arrows follow the screen's visibility.
		buttonCharacter.renderer.material.mainTexture = (activate) ? buttonCharacterText : buttonCharacterTextN;
		iTween.ScaleTo(buttonCharacter.gameObject, iTween.Hash("scale", (activate) ? Vector3.one * 1.3f : Vector3.one, "time", 0.2f));
		
		charsManager.Arrows(activate);
		
		if(activate)
		{
			foreach(ShowAndHideAnim a in animChar)
				 a.Show();
		}
		else
		{
			foreach(ShowAndHideAnim a in animChar)
				a.Hide();
		}
	}



	/*
	 * Menu de las partes de la moto
	*/
	private void GotoWheelsMenu()
	{

		// Reselecting the part that is already active is ignored; otherwise the current part is
		// hidden before PartType is changed, because DeactivateParts reads it.
		if(CustomPart.PartType == CustomPart.TypeOf.Wheels)
			return;
		DeactivateParts();
		CustomPart.PartType = CustomPart.TypeOf.Wheels;
		ActivateWheels(true);
		GA.API.Design.NewEvent("Torneo:Customizar:Ruedas");
	}
	private void GotoChasisMenu()
	{

		if(CustomPart.PartType == CustomPart.TypeOf.Chasis)
			return;
		DeactivateParts();
		CustomPart.PartType = CustomPart.TypeOf.Chasis;
		ActivateChasis(true);
		GA.API.Design.NewEvent("Torneo:Customizar:Chasis");

	}
	private void GotoEscapeMenu()
	{
		if(CustomPart.PartType == CustomPart.TypeOf.Escape)
			return;
		DeactivateParts();
		CustomPart.PartType = CustomPart.TypeOf.Escape;
		ActivateEscaoe(true);
		GA.API.Design.NewEvent("Torneo:Customizar:Mofles");

	}

	/*
	 * Desactievar los menus de las partes de la moto
	*/
	void DeactivateParts()
	{
		// Hides whichever part PartType currently names; if it names none of the three, nothing is
		// hidden.
		switch(CustomPart.PartType)
		{
			case CustomPart.TypeOf.Wheels:
				ActivateWheels(false);
				break;
			case CustomPart.TypeOf.Chasis:
				ActivateChasis(false);
				break;
			case CustomPart.TypeOf.Escape:
				ActivateEscaoe(false);
				break;
		}
	}
	void ActivateWheels(bool activate)
	{
		// Shows or hides the part model and highlights its button with the same texture and 1.3×
		// scale scheme as the menu tabs.
		partWheels.SetActive(activate);
		CustomWheels.renderer.material.mainTexture = (activate)? buttonWheelsText : buttonWheelsTextN;
		iTween.ScaleTo(CustomWheels.gameObject, iTween.Hash("scale", (activate) ? Vector3.one * 1.3f : Vector3.one, "time", 0.2f));
	}
	void ActivateChasis(bool activate)
	{
		partChasis.gameObject.SetActive(activate);
		CustomChasis.renderer.material.mainTexture = (activate)? buttonChasisText : buttonChasisTextN;
		iTween.ScaleTo(CustomChasis.gameObject, iTween.Hash("scale", (activate) ? Vector3.one * 1.3f : Vector3.one, "time", 0.2f));
	}
	void ActivateEscaoe(bool activate)
	{
		partEscape.gameObject.SetActive(activate);
		CustomEscape.renderer.material.mainTexture = (activate)? buttonEscapeText : buttonEscapeTextN;
		iTween.ScaleTo(CustomEscape.gameObject, iTween.Hash("scale", (activate) ? Vector3.one * 1.3f : Vector3.one, "time", 0.2f));
	}

	/*
	 * Eventos de compra de las mejoras
	*/
	void BuyAcc()
	{
		// Works only on the stats screen, where the upgrade lock is cleared. It punches the
		// sibling "ButtonColor" object and sets the static BuyUpgrade.Upgrade. At full upgrade it
		// stops; otherwise it disables navigation and opens the buy pop-up.
		if(uCantUpgradeNigga)
			return;
		iTween.PunchScale(UpgradeAcc.transform.parent.FindChild("ButtonColor").gameObject, iTween.Hash("x", .15f, "y", .5f));
		BuyUpgrade.Upgrade = BuyUpgrade.TypeUpgrade.Acc;
		if(fullUpgrade(BuyUpgrade.Upgrade))
		{
			return;
		}
		canInteractuate	= false;
		BuyPopUp.SetActive(true);
		
	}
	void BuySpeed()
	{
		if(uCantUpgradeNigga)
			return;
		iTween.PunchScale(UpgradeSpeed.transform.parent.FindChild("ButtonColor").gameObject, iTween.Hash("x", .15f, "y", .5f));
		BuyUpgrade.Upgrade = BuyUpgrade.TypeUpgrade.Speed;
		if(fullUpgrade(BuyUpgrade.Upgrade))
		{
			return;
		}
		canInteractuate	= false;
		BuyPopUp.SetActive(true);
	}
	void BuyTurbo()
	{
		if(uCantUpgradeNigga)
			return;
		iTween.PunchScale(UpgradeTurbo.transform.parent.FindChild("ButtonColor").gameObject, iTween.Hash("x", .15f, "y", .5f));
		BuyUpgrade.Upgrade = BuyUpgrade.TypeUpgrade.Turbo;
		if(fullUpgrade(BuyUpgrade.Upgrade))
		{
			return;
		}
		canInteractuate	= false;
		BuyPopUp.SetActive(true);
	}
	/// <summary>
	/// Maps the upgrade type to its GhostPrefs key; a stored level of 30 or more counts as full,
	/// and a missing key reads as 0.
	/// </summary>
	private bool fullUpgrade(BuyUpgrade.TypeUpgrade UT)
	{
		string thisUpgrade		= string.Empty;

		switch(UT)
		{
		case BuyUpgrade.TypeUpgrade.Acc:
			thisUpgrade = "Acceleration";
			break;
		case BuyUpgrade.TypeUpgrade.Speed:
			thisUpgrade = "Speed";
			break;
		case BuyUpgrade.TypeUpgrade.Turbo:
			thisUpgrade = "Turbo";
			break;
		}
		
		if(GhostPrefs.GetInt(thisUpgrade, 0) >= 30)
			return true;
		else
			return false;
	}
}
