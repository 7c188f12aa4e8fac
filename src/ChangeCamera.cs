/*
 * Each button click moves to the next entry of cameras, activates only that camera, shows its
 * texture and passes its index to GM.SetCamera.
 */
using UnityEngine;


[RequireComponent(typeof(BasicButton))]
public class ChangeCamera : MonoBehaviour {
	
	public GameObject[] cameras;
	public Texture[] camerasTextures;
	int index;
	BasicButton button;
	
	// Use this for initialization
	void Start () {
		button = GetComponent<BasicButton>();
		GM.SetCamera(index);
	}
	
	// Update is called once per frame
	void Update () {
		if(button.click){
			index ++;
			foreach (GameObject camera in cameras) {
				camera.SetActive(false);
			}
			// Wraps back to the first camera, so with 3 cameras the index goes 1, 2, 0.
			if(index >= cameras.Length)index = 0;
			cameras[index].SetActive(true);
			renderer.material.mainTexture = camerasTextures[index];
			GM.SetCamera(index);
		}
	}
	
	
}
