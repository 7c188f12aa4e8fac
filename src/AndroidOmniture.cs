/*
 * Reports screen views through a native Android analytics plugin. Awake stores the component in
 * the static instance, configures the plugin and sends the first view. Each later level load goes
 * through SendOmniture into SetCurrenScene, which needs that instance. On other platforms the
 * plugin is never touched.
 */
using UnityEngine;

public class LTEvent
{
    public int id;
    public object data;
    public LTEvent(int id, object data)
    {
        this.id = id;
        this.data = data;
    }
}

public class AndroidOmniture : MonoBehaviour {
	
	public bool useThisSceneName;
	AndroidJavaObject plugin;
	
	string trackingServer = "analytics.example";
	string account = "YOUR_ANALYTICS_ACCOUNT_ID";
	string pageName = "example:formula-racer:app:Android:";
	string currentCode = "USD";
	
	string sceneName = string.Empty;
	
	public static AndroidOmniture instance = null;
	
	void Awake () {
		// Without the flag, sceneName stays empty and the first view is the bare page prefix.
		if(useThisSceneName)
			sceneName = Application.loadedLevelName;
		instance = this;
		DontDestroyOnLoad(this);
		if(Application.platform == RuntimePlatform.Android){
			plugin = new AndroidJavaObject("com.elrador.omniture_plugin.Omniture");
			
			plugin.CallStatic("Config",trackingServer,account,currentCode.ToUpper());
			plugin.CallStatic("SendView",pageName + sceneName);
		}
	}
	
    public static void SetCurrenScene(string trackingServer,string account,string pageName,string currentCode){
		
		// Nothing is sent until some component has run Awake.
		if(instance == null)
			return;
		
		if(Application.platform == RuntimePlatform.Android){
			// Each call builds a new plugin object and configures it again before sending. The
			// code is upper-cased first, so a null code would throw.
			instance.plugin = new AndroidJavaObject("com.elrador.omniture_plugin.Omniture");
			
			instance.plugin.CallStatic("Config",trackingServer,account,currentCode.ToUpper());
			instance.plugin.CallStatic("SendView",pageName);
		}
	}
	
	public void SendOmniture(string Base)
	{
		if(Base == null)
			return;
		
		SetCurrenScene(trackingServer,account,pageName + Base,currentCode);
	}



    void OnLevelWasLoaded()
    {
        SendOmniture(Application.loadedLevelName);
    }
}
