/*
 * When the main car gets a turbo, spawns a turbo icon on the interface camera at the pickup's
 * screen point. The icon then flies to dest while growing threefold over half a second, and is
 * destroyed.
 */
using UnityEngine;

public class TurboInterfaceAnimation : MonoBehaviour {
	
	public GameObject turbo;
	private Camera cam;
	
	public Transform dest;
	
	void Awake(){
		cam = GetComponent<CoinAnimation>().interfaceCam;
		GM.GotTurbo += GotTurbo;
	}
	void OnDestroy(){
		GM.GotTurbo -= GotTurbo;
	}
	
	void GotTurbo(Car car, Transform tran){
		if(GM.mainCar != car)
			return;
			
		// The pickup is projected through the active race camera, then back out through the
		// interface camera.
		Vector3 screenPos = Camera.allCameras[GM.GetCamIndex].WorldToScreenPoint(tran.position);
		// z 9.5 sets how far in front of the interface camera the icon appears.
		screenPos.z = 9.5f;
		Vector3 guiPos = cam.ScreenToWorldPoint(screenPos);
		
		GameObject go = Instantiate(turbo) as GameObject;
		go.transform.position = guiPos;
		
		iTween.MoveTo(go,iTween.Hash("position",dest.transform.position - V3.back,"time",0.5f));
		iTween.ScaleTo(go,iTween.Hash("scale",go.transform.localScale * 3,"time",0.5f));
		
		// 0.55 seconds outlasts the 0.5-second tweens, so they finish before the icon goes.
		GameObject.Destroy(go,0.55f);
	}
}
