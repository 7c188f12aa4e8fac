/*
 * Runs the start-up logo sequence. Start first applies one-time resets to the saved data, then
 * signs in through Google Play Games and waits for its callback. It then chains camera fades whose
 * oncomplete callbacks call CompleteAnimation and then LoadNextlevel. A short tap during the
 * sequence stops all tweens and jumps straight to a quick fade and the scene load.
 */
using UnityEngine; 
using System.Collections;
using GooglePlayGames;

public class LogosManager : MonoBehaviour {

	[SerializeField]
	private GameObject logoCN;
	[SerializeField]
	private GameObject BW;
	private bool ready = false;
	private float startTime;


	IEnumerator Start ()
	{
		RestartPrefs ();
		RestoreClasicMoto ();

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate( (bool success) => {
            if (success)
            {
                UserInfo.SetUserPropieties();
            }else{
                Debug.Log("NO SUCCESS NO SUCCESS NO SUCCESS");
            }
			// Set in both branches, so the loop below ends whether or not sign-in succeeded.
			ready = true;
			
		});

      
        
		while (!ready) yield return 0;
		
		logoCN.SetActive(false);
		iTween.CameraFadeAdd();
        
		// Fades the camera out from 2.5 s to 4 s after this call; only then does CompleteAnimation
		// run.
		iTween.CameraFadeTo(iTween.Hash("amount", 1, 
		                                "time", 1.5f, 
		                                "delay", 2.5f,
		                                "oncomplete", "CompleteAnimation", 
		                                "oncompletetarget", gameObject));

		LocalizationManager.Init(); 
	}


	// Logica de restauracion de los datos del juego. 
	void RestartPrefs ()
	{
		if (CryptoPlayerPrefs.GetInt ("RestartValues", 0) == 0) {
			// Deleting everything before writing the flag matters: the reverse order would wipe
			// the flag and repeat the reset on every launch.
			PlayerPrefs.DeleteAll();
			CryptoPlayerPrefs.DeleteAll();
			CryptoPlayerPrefs.SetInt("RestartValues", 1);
		}
	}
	
	
	private void CompleteAnimation(){
		
		logoCN.SetActive(true);
		iTween.ColorTo(BW, iTween.Hash("a", 1, "time",0.25f, "delay",0.5f));
		iTween.ColorTo(BW, iTween.Hash("a", 0, "time",0.25f, "delay",2.5f));
        
		iTween.CameraFadeTo(iTween.Hash("amount", 0, 
		                                "time", 0.5f));
		// Starts together with the fade-in above but waits 3 s, so the fade-out ends and the next
		// scene loads about 4.5 s after CompleteAnimation begins.
		iTween.CameraFadeTo(iTween.Hash("amount", 1, 
		                                "time", 1.5f, 
		                                "delay", 3f,
		                                "oncomplete", "LoadNextlevel", 
		                                "oncompletetarget", gameObject));
	}
	
	private void LoadNextlevel()
	{
		LoadCircuit.Show("InteractiveInterface");
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			startTime = Time.time;
			return;
		}

		// A tap is a release 0.1 to 0.5 s after the press; for example, a press at 3.0 s and a
		// release at 3.3 s give 0.3 and skip ahead.
		if (Input.GetMouseButtonUp(0) && Time.time - startTime < 0.5f && Time.time - startTime > 0.1f)
		{
			iTween.Stop();
			iTween.CameraFadeTo(iTween.Hash("amount", 1, 
			                                "time", 0.25f,
			                                "oncomplete", "LoadNextlevel", 
			                                "oncompletetarget", gameObject));
		}
	}

	void RestoreClasicMoto ()
	{
		// Runs only until RestoreMoto is set to 1 below. An equipped wheel, chassis or escape
		// matching a listed id is reset to its default, and each listed id is stored as 0.
		if (GhostPrefs.GetInt("RestoreMoto", 0).Equals(0))
		{
			if (GhostPrefs.GetString ("MyWheels", "WHL-001").Equals("WHL-032") || GhostPrefs.GetString("MyWheels", "WHL-001").Equals("WHL-033")) 
				GhostPrefs.SetString("MyWheels", "WHL-001"); 
			
			if (GhostPrefs.GetString("MyChasis", "CHS-001").Equals("CHS-022") || GhostPrefs.GetString("MyChasis", "CHS-001").Equals("CHS-023") || GhostPrefs.GetString("MyChasis", "CHS-001").Equals("CHS-024")) 
				GhostPrefs.SetString("MyChasis", "CHS-001"); 
			
			if (GhostPrefs.GetString("MyEscape", "ESC-001").Equals("ESC-021") || GhostPrefs.GetString("MyEscape", "ESC-001").Equals("ESC-022")) 
				GhostPrefs.SetString("MyEscape", "ESC-001"); 
			
			
			GhostPrefs.SetInt("WHL-032", 0); 
			GhostPrefs.SetInt("WHL-033", 0); 
			GhostPrefs.SetInt("CHS-022", 0); 
			GhostPrefs.SetInt("CHS-023", 0); 
			GhostPrefs.SetInt("CHS-024", 0); 
			GhostPrefs.SetInt("ESC-021", 0); 
			GhostPrefs.SetInt("ESC-022", 0); 
			
			GhostPrefs.SetInt ("RestoreMoto", 1);  
		}
	}
	
}
