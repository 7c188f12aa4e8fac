/*
 * Moves the menu camera between six module points and keeps it looking at the matching target each
 * frame. It fades the main-menu items and arrows out when leaving home and back in on return.
 * Points and Looks share one order, where the index is the Module value minus 1. On a normal start
 * a cup intro plays before the icons appear; when StartFromTournament is set, the camera begins at
 * the circuits point with no intro. FadeAndLevel fades the screen and loads the circuit loading
 * scene.
 */
using UnityEngine;
using System.Collections;

public class CameraNavigation : MonoBehaviour {

    public enum Module{ Home=1, Mult=2, Custom=3, Char=4, Circ=5, Store=6 }
    [HideInInspector] public Module CameraPoint = Module.Home;
	[HideInInspector] public bool InterfaceMain = true;

	//Si el usuario viene de la carrera, comenzará en la módulo de torneos
	public static bool StartFromTournament = false;

	public CameraBehaviour CustomizeBehaviour; //Customize

    public Transform[] Looks = new Transform[6];//Home, Multiplayer, Customization, Selection, Circuits, Store
    public Transform[] Points = new Transform[6];//Home, Multiplayer, Customization, Selection, Circuits, Store

	public GameObject Cup, ArrowLeft, ArrowRight;
	public GameObject Vehicles;                   //Getting's elements for animate
	public GameObject Charracters;                //Interface at the begin of the game

	public Transform MainMenu;
	public TextMesh MyMoney; 

    private Vector3 CameraLookin = new Vector3();

	private void Awake()
	{
		// Runs on every wake and writes 1 for these part codes and for Jake. CharracterSelection
		// treats a character stored as 1 as unlocked, and ConfirmItem opens the buy popup only for
		// a part stored as 0.
		GhostPrefs.SetInt("WHL-001",1);
		GhostPrefs.SetInt("WHL-002",1);
		GhostPrefs.SetInt("WHL-003",1);
		GhostPrefs.SetInt("CHS-001",1);
		GhostPrefs.SetInt("CHS-002",1);
		GhostPrefs.SetInt("CHS-003",1);
		GhostPrefs.SetInt("ESC-001",1);
		GhostPrefs.SetInt("ESC-004",1);
		GhostPrefs.SetInt("Jake",1);
	}

	private void Start()
    {
        if (StartFromTournament)
        {
            CameraPoint = Module.Circ;
            // Index 4 is Circ, whose value is 5.
            transform.position = Points[4].position;
            transform.LookAt(Looks[4]);
            AwakingCup(false);
        }
        else
        {
            transform.position = Points[0].position;
            transform.LookAt(Looks[0]);
            AwakingCup(true);
        }
		Money.HeaderMoney(MyMoney);
    }

	/// <summary>
	/// True starts the cup intro: the cup and menu items go fully transparent, and the cup fades
	/// in. At 2.75 s the cup grows to 1.5 times its size and fades out. The icons start through
	/// ApearIcons at 2.25 s, and MainMenuProp waits 1.5 s more, so they fade in at 3.75 s. False
	/// only hides the cup. Each child of MainMenu needs a renderer.
	/// </summary>
	private void AwakingCup(bool Apear)
	{
		if(Apear)
		{
			Cup.renderer.material.color = new Color(1,1,1,0);
			foreach (Transform Item in MainMenu)
						Item.renderer.material.color = new Color(1,1,1,0); 
	
			iTween.ColorTo(Cup, iTween.Hash("a", 1));
			iTween.ScaleTo(Cup, iTween.Hash("scale", Cup.transform.localScale* 1.5f, "delay", 2.75f));
			iTween.ColorTo(Cup, iTween.Hash("a", 0, "delay", 2.75f));		
			Invoke("ApearIcons", 2.25f);
		}
		else Cup.SetActive(false);
	}

	void ApearIcons()
	{ StartCoroutine( MainMenuProp(true)); }
	
	//Para mandar llamar el módulo principal
	public void ModuleHome()
	{ 
		CameraPoint = Module.Home;
        // Home shows the menu items only while InterfaceMain is true; otherwise they are hidden as
        // for the other modules.
        StartCoroutine(MainMenuProp(InterfaceMain));
        MovingFromNewPoint(Points[0]); 
	}
    //Para mandar llamar el módulo multiplayer
    public void ModuleMult()
    {
        CameraPoint = Module.Mult;
        StartCoroutine(MainMenuProp(false));
        MovingFromNewPoint(Points[1]);
    }
    //Para mandar llamar el módulo de personalización de carros
    public void ModuleCustom()
    {
        CameraPoint = Module.Custom;
        StartCoroutine(MainMenuProp(false));
        MovingFromNewPoint(Points[2]); 
    }
    //Para mandar llamar módulo de selecciónde personajes
    public void ModuleCharracter()
    {
        CameraPoint = Module.Char;
        // Character and circuit selection leave the menu items as they are.
        MovingFromNewPoint(Points[3]);
    }
    //Para mandar llamar módulo de selecciónde circuitos
    public void ModuleCircuit()
    {
        CameraPoint = Module.Circ;
        MovingFromNewPoint(Points[4]);
    }
    //Para mandar llamar el módulo de tienda
    public void ModuleStore()
    {
        CameraPoint = Module.Store;
        StartCoroutine(MainMenuProp(false));
        MovingFromNewPoint(Points[5]);
    }
	//Para que aparescan.desaparescan los módulos principales
	//del menú principal
	public IEnumerator MainMenuProp(bool Apear)
	{
		// Swipe is turned off before the 0.25 s fade, so no swipe starts while hiding. The objects
		// are deactivated only after the fade, so it stays visible.
		if(!Apear)
		{
			MainMenu.GetComponent<Swipe>().enabled = false;
			foreach (Transform Item in MainMenu)
				iTween.ColorTo(Item.gameObject, iTween.Hash("a", 0, "time", .25f));
			iTween.ColorTo(ArrowLeft, iTween.Hash("a", 0, "time", .25f));
			iTween.ColorTo(ArrowRight, iTween.Hash("a", 0, "time", .25f));
			yield return new WaitForSeconds(.25f);
			MainMenu.gameObject.SetActive(false);
			ArrowLeft.SetActive(false);
			ArrowRight.SetActive(false);		
		}
		else
		{
			// Showing waits 1.5 s, activates the items and fades them in over 0.25 s. It starts
			// each arrow bobbing 0.125 outward and back every 0.45 s. Swipe is turned on only
			// after the fade.
			yield return new WaitForSeconds (1.5f);
			MainMenu.gameObject.SetActive(true);
			ArrowLeft.SetActive(true);
			ArrowRight.SetActive(true);
			
			foreach (Transform Item in MainMenu)
				iTween.ColorTo(Item.gameObject, iTween.Hash("a", 1, "time", .25f));
			iTween.ColorTo(ArrowLeft, iTween.Hash("a", 1, "time", .25f));
			iTween.ColorTo(ArrowRight, iTween.Hash("a", 1, "time", .25f));
			
			iTween.MoveTo(ArrowLeft, iTween.Hash("x", ArrowLeft.transform.position.x - .125f, "looptype", iTween.LoopType.pingPong, 
			                                     "time", .45f, "easetype", iTween.EaseType.linear));
			iTween.MoveTo(ArrowRight, iTween.Hash("x", ArrowRight.transform.position.x + 0.125f, "looptype", iTween.LoopType.pingPong, 
			                                      "time", .45f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(.25f);
			MainMenu.GetComponent<Swipe>().enabled = true;
		}
	}	

    void Update()
    {
        if (CameraPoint == Module.Home) CameraLookin = Looks[0].position;

        else if (CameraPoint == Module.Mult) CameraLookin = Looks[1].position;

        else if (CameraPoint == Module.Custom) 
		{ 
			// In Close the camera looks at the customization target. In the Custom phases the
			// method returns before LookUpdate, leaving rotation to CameraBehaviour's tweens. Any
			// other phase keeps the previous CameraLookin.
			if(CameraBehaviour.State == CameraBehaviour.Phase.Close)
				CameraLookin = Looks[2].position;
			
			else 
			if(CameraBehaviour.State == CameraBehaviour.Phase.CustomWheels
	   		|| CameraBehaviour.State == CameraBehaviour.Phase.CustomChasis
	   		|| CameraBehaviour.State == CameraBehaviour.Phase.CustomEscape) return;
		}
        else if (CameraPoint == Module.Char) CameraLookin = Looks[3].position;

        else if (CameraPoint == Module.Circ) CameraLookin = Looks[4].position;

        else if (CameraPoint == Module.Store) CameraLookin = Looks[5].position;

        iTween.LookUpdate(gameObject, iTween.Hash("looktarget", CameraLookin));
    }

    /// <summary>
    /// Tweens to Target's position over 3 s; turning toward the target is left to Update.
    /// </summary>
    void MovingFromNewPoint(Transform Target)
    { iTween.MoveTo(gameObject, iTween.Hash("position", Target, "time", 3)); }

	public void FadeAndLevel()
	{
        // Fades the object named "Money" and covers the screen over 2 s. RunLevel is invoked after
        // the same 2 s, so the scene changes once the fade is complete.
        iTween.ColorTo(GameObject.Find("Money"), iTween.Hash("a", 0, "time", .5f));
		iTween.CameraFadeAdd(); iTween.CameraFadeTo(1, 2);
		Invoke ("RunLevel", 2);
	}

	void RunLevel()
	{ Application.LoadLevel ("LoadCircuit"); }
}
