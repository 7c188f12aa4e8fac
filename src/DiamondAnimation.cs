/*
 * When GM.mainCar raises gotSecondaryCoin, plays the diamond clip at the pickup's world position.
 * It then flies a diamond copy from that screen spot on the interface camera to dest, scaling it
 * to 1.1 times the source over 0.5 s.
 */
using UnityEngine;

public class DiamondAnimation : MonoBehaviour {
	
	[SerializeField]private GameObject diamond;
	[SerializeField]private Transform dest;
	[SerializeField]private Camera interfaceCam;
	[SerializeField]private AudioClip diamondClip;
	
	void Start () {
		Car car = GM.mainCar;
		car.gotSecondaryCoin += OnGotDiamond;
	}
	
	void OnDestroy(){
		Car car = GM.mainCar;
		car.gotSecondaryCoin -= OnGotDiamond;
	}
	
	
	void OnGotDiamond (int quantity, GameObject obj){
		AudioSource.PlayClipAtPoint(diamondClip, obj.transform.position, SoundEffectInGame.Volume * SoundEffectsStatic.Volume);
		Vector3 pos = Camera.allCameras[GM.GetCamIndex].WorldToScreenPoint (obj.transform.position);
		// Placed 9.25 units in front of the interface camera, slightly nearer than the 9.5 used
		// for coins.
		pos.z = 9.25f;
		Vector3 dpos = interfaceCam.ScreenToWorldPoint(pos);
		
		GameObject o = Instantiate(diamond, dpos, Quaternion.identity) as GameObject;
		
		iTween.MoveTo(o, iTween.Hash("position", dest.transform.position - V3.back, "easetype", iTween.EaseType.easeInCirc, "time", 0.5f, "oncomplete", "AudioAddCoin", "oncompletetarget", gameObject));
		iTween.ScaleTo(o, iTween.Hash("scale", obj.transform.localScale * 1.1f, "easetype", iTween.EaseType.easeInCirc, "time", 0.5f));
		
		// Destroyed just after the 0.5-second tweens end.
		Destroy(o, 0.51f);
		
	}
}
