/*
 * Wires the main menu buttons and moves from the menu into the store, configuration, a random
 * quick race, adventure or cups. Quick picks a line from the ListLevels text resource and loads
 * the race scene after half a second. Adventure and EnterCups lock every button and open the
 * customize screen in the matching state. Cups first fetches the ranking when CupsManager reports
 * that it cannot play, retrying on failure.
 */
using UnityEngine;
using System;
using System.Collections.Generic; 
using System.IO;

public class MainMenu : MonoBehaviour
{
	public BasicButton MoneyButton;
	public BasicButton ConfigButton;
	public BasicButton QuickRaceButton;
	public BasicButton CupButton;
	public BasicButton AdventureButton;
	public OptionsController control;
	public GameObject MainBG;
	public GameObject New; 
	private Vector3 pos; 
	public List<ShowAndHideAnim> anims = new List<ShowAndHideAnim>();

	public static bool BackFromRace = false;
	
	public void SetUp ()
	{
		IM.ShowMainMenu += InitAnim;
		IM.ShowCustomize += EndAnim;

		MoneyButton.onClick += Money;
		ConfigButton.onClick += Config;
		QuickRaceButton.onClick += Quick;
		CupButton.onClick += Cups;
		AdventureButton.onClick += Adventure;


		// NewBadge starts at 0, so the New marker is switched on during the first SetUp only, and
		// the stored 1 keeps it from being switched on again.
		if (GhostPrefs.GetInt("NewBadge",0) == 0)
		{
			New.SetActive (true);
			GhostPrefs.SetInt ("NewBadge", 1); 
		}
		HideImd ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit(); 
		}
	}
	void OnDestroy ()
	{
		IM.ShowMainMenu -= InitAnim;
		IM.ShowCustomize -= EndAnim;
		MoneyButton.onClick -= Money;
		ConfigButton.onClick -= Config;
		QuickRaceButton.onClick -= Quick;
		CupButton.onClick -= Cups;
		AdventureButton.onClick -= Adventure;

		
	}

	void Money ()
	{
		GA.API.Design.NewEvent("Menu:Store"); 
		IM.ShowBuyPopUp();
		MouseUpdate.Lock(); 
	}
	
	void Config ()
	{
		GA.API.Design.NewEvent("Menu:Configurar"); 
		IM.ShowConfiguration();
		MouseUpdate.Lock(); 
	}
	
	void Quick ()
	{
		GT.Game = GT.TypeGame.Adventure;
		List<string> levelString = new List<string>(); 
		TextAsset textList = Resources.Load("ListLevels")as TextAsset;
		using (StringReader stringReader = new StringReader(textList.text))
		{
			string line;
			do
			{
				line = stringReader.ReadLine();
				// Blank lines are skipped, and the loop ends when ReadLine returns null at the end
				// of the text.
				if(line != null && line.Length > 0)
				{
					levelString.Add(line); 
				}
			} while (line != null);
		}
		
		// Random.Range with int arguments excludes the upper bound, so with three levels the index
		// is 0, 1 or 2.
		LoadCircuit.levelName = levelString[UnityEngine.Random.Range(0, levelString.Count)];
		Invoke ("LoadRandomRace", 0.5f);
	}

	public void lockButtons(bool _lock){
		AdventureButton.block = _lock;
		CupButton.block = _lock;
		MoneyButton.block = _lock;
		ConfigButton.block = _lock;
		QuickRaceButton.block = _lock;


	} 
	
	public void Adventure ()
	{
		GT.Game = GT.TypeGame.Adventure;
		control.unscaleButtons();
		lockButtons(true);
        GM.inTournament = true;
		LoadInterface();
		
		GA.API.Design.NewEvent("Menu:Adventure"); 
		MouseUpdate.Lock(); 
	}
	
	void Cups ()
	{
		if (!CupsManager.CanPlayTournament)
		{
			Web.GetRankingSuccess += GetRankingSuccess;
			Web.GetRankingFail += GetRankingFail;
			Web.GetRanking (int.MinValue);
			IM.Loader(true);
		}else{
			EnterCups();
		}
	}
	public void EnterCups(){
		GT.Game = GT.TypeGame.Cups;
		control.unscaleButtons();
		lockButtons(true);
		GM.inTournament = true;
		Invoke ("TutorialCups", 0.5f);
		LoadInterface();
		GA.API.Design.NewEvent("Menu:Tournament"); 
		if (!IM.Manager.cupsManager.gameObject.activeSelf)
		{
			IM.Manager.cupsManager.gameObject.SetActive(true);
		}

		MouseUpdate.Lock(); 

	}
	void GetRankingSuccess(string success){
		// Assigning null removes every handler from both delegates, so a later ranking result does
		// not re-enter this flow.
		Web.GetRankingSuccess = null;
		Web.GetRankingFail = null;
		tryConsult = 0;
		IM.Manager.cupsManager.GetRankingSuccess (success);
		IM.Loader(false);
		EnterCups ();
	}

	void GetRankingFail(string fail){
		// The first request plus four retries gives five attempts. After the fifth failure the
		// connection prompt is shown, and its Action calls Cups to start over.
		if (tryConsult < 4)
		{
			Web.GetRanking (int.MinValue);
			tryConsult++;
		}else{
			Web.GetRankingSuccess = null;
			Web.GetRankingFail = null;
			tryConsult = 0;
			IM.Loader(false);
			WebConnection.Action += Cups;
			WebConnection.Show();
		}

	}
	private int tryConsult;
	void TutorialCups ()
	{
		TutorialManager.ShowBadge (TutorialManager.Flag.TournamentBuy); 
	}
	private bool _flag;
	
	void LoadRandomRace ()
	{
		GM.inTournament = false; 
		
		GA.API.Design.NewEvent("Menu:CarreraRapida"); 
		Application.LoadLevel("LoadCircuit");
	}
	
	void LoadInterface ()
	{
		GA.API.Design.NewEvent("Menu:Aventura"); 
		control.ToRun.block = false;
		control.Return.block = false;
		IM.ShowCustomize(GT.Game == GT.TypeGame.Cups ? OptionsController.CustomState.Cups : OptionsController.CustomState.Custom); 
	}
	
	void InitAnim ()
	{
		// Cancels a Die left pending by EndAnim, so reopening the menu within one second does not
		// switch it off.
		CancelInvoke("Die");
		gameObject.SetActive(true);
		
		foreach(ShowAndHideAnim a in anims){
			a.Show();
		}
		if (MainMenu.BackFromRace)
		{
			TutorialManager.ShowBadge (TutorialManager.Flag.Store);
		}
	}
	
	void EndAnim (OptionsController.CustomState state)
	{
		foreach (ShowAndHideAnim a in anims)
		{
			a.Hide();
		}
		Invoke("Die", 1f);
	}
	
	void HideImd ()
	{
		foreach (ShowAndHideAnim a in anims)
		{
			a.HideImd();
		}
	}
	
	void Die ()
	{
		gameObject.SetActive(false);
	}
	
	public void Switched (bool _value)
	{
		// Fades MainBG's alpha to 1 when _value is true and to 0 otherwise, over 0.25 s.
		iTween.ColorTo(MainBG.gameObject, iTween.Hash("a", _value ? 1 : 0, "time", 0.25f));
	}
}
