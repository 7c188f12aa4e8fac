/*
 * Keeps this object active only while GM.SetCamera reports camera index 0.
 */
using UnityEngine;

public class CamActivation : MonoBehaviour {

	void Awake(){
		GM.SetCamera += SetCamera;
	}

	void SetCamera(int camIndex){
		gameObject.SetActive(camIndex == 0);
	}
}
