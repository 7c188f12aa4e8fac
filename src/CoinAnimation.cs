/*
 * On GM.GotCoin, spawns an interface coin at the picked-up coin's screen position, then moves and
 * scales it toward dest over 0.5 s, and AudioAddCoin plays a clink on arrival. Each pickup also
 * plays one clip from coins, stepping back and forth through the array and restarting at the first
 * clip after a gap of more than two seconds.
 */
using UnityEngine;

public class CoinAnimation : MonoBehaviour {
	public GameObject coin;
	public Transform dest;
	public Camera interfaceCam;
	public AudioSource audiosSources;
	public AudioClip coinClip;
	public AudioClip[] coins;
	
	int coinIndex;
	float lastCoinTime;
	int dir = 1;
	
	void Awake(){
		GM.GotCoin += GotCoin;
	}
	
	void OnDestroy(){
		GM.GotCoin -= GotCoin;
	}
	
	void GotCoin (GameObject obj){
		if(!gameObject.activeInHierarchy)
			return;
		Vector3 pos = Camera.allCameras[GM.GetCamIndex].WorldToScreenPoint (obj.transform.position);
		pos.z = 9.5f;
		Vector3 dpos = interfaceCam.ScreenToWorldPoint(pos);
		GameObject o = Instantiate(coin, dpos, Quaternion.identity) as GameObject;

		
		iTween.MoveTo(o, iTween.Hash("position", dest.transform.position - V3.back, "easetype", iTween.EaseType.easeInCirc, "time", 0.5f, "oncomplete", "AudioAddCoin", "oncompletetarget", gameObject));
		iTween.ScaleTo(o, iTween.Hash("scale", obj.transform.localScale * 2, "easetype", iTween.EaseType.easeInCirc, "time", 0.5f));
		
		
		Destroy(o, 0.51f);
		
		if(Time.time - lastCoinTime > 2){
			coinIndex = 0;
		}
		lastCoinTime = Time.time;
		
		audiosSources.PlayOneShot(coins[coinIndex], SoundEffectsStatic.Volume);
		
		// The clip order ping-pongs, so with 4 clips it runs 0,1,2,3,2,1,0,1: past the end the
		// index jumps to Length-2, and below 0 it jumps to 1.
		coinIndex += dir;
		if(coinIndex >= coins.Length){
			coinIndex = coins.Length - 2;
			dir = -1;
		}
		
		if(coinIndex < 0){
			coinIndex = 1;
			dir = 1;
		}
	}
	
	
	void AudioAddCoin(){
		audiosSources.PlayOneShot(coinClip, SoundEffectsStatic.Volume);
	}
}
