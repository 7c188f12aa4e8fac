/*
 * Builds analytics page views and writes them to the Unity console. On each level load it joins
 * the page prefix with the scene name. SendData does the same for any element, but only through
 * the static traveler reference.
 */
using UnityEngine;

public class OmnitureiOS : MonoBehaviour {
	
	public bool useThisSceneName;
	static OmnitureiOS traveler;
	
	string sceneName = string.Empty;
	string account = "YOUR_ANALYTICS_ACCOUNT_ID";
	string currentCode = "USD";
	string trackingServer = "analytics.example";
	string pageName = "example:formula-racer:app:iOS:";
	
	public bool invokeInAwake = true;
	
	void Awake () {
		
	}

	public static void SetMessage(string currentSection, string account, string currentCode, string trackingServer)
	{
		PrintMessage( currentSection,  account,  currentCode,  trackingServer);
	}
	
	static void PrintMessage(string currentSection, string account, string currentCode, string trackingServer){
		// The parts are joined with no separators, giving one run of page, account, code and
		// server.
		Debug.Log(currentSection + account + currentCode + trackingServer);
	}


    void OnLevelWasLoaded()
    {
        SetMessage(pageName + Application.loadedLevelName, account, currentCode, trackingServer);
    }

    public static void SendData(string element)
    {
        // Returns without logging while traveler is null.
        if (traveler == null)
            return;

        SetMessage(traveler.pageName + element, traveler.account, traveler.currentCode, traveler.trackingServer);
    }


}
