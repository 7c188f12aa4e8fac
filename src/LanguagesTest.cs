using UnityEngine;

public class LanguagesTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        LocalizationManager.Init();
	}
}
