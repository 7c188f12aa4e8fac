/*
 * Drives the turbo button for GM.mainCar: a click asks the car to activate turbo, and the texture
 * shows whether that worked. The button turns back on after a one-second wait, or when GM.GotTurbo
 * reports that same car outside the wait.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BasicButton))]
public class ButtonTurbo : MonoBehaviour {
	
	BasicButton button;
	Car car;
	Texture normal;
	public Texture over;
	public Texture deac;
	
	bool inWait;

	void Awake () {
		button = GetComponent<BasicButton>();
		normal = renderer.material.mainTexture;
		// Starts unclickable with the deac texture, while normal keeps the material's original
		// texture for TurnButtonOn.
		collider.enabled = false;
		renderer.material.mainTexture = deac;
		GM.GotTurbo += GotTurbo;
	}
	
	void Start(){
		car = GM.mainCar;
	}
	
	void OnDestroy(){
		GM.GotTurbo -= GotTurbo;
	}
	
	void StartRace (){
		collider.enabled = true;
		renderer.material.mainTexture = deac;	
	}
	
	void Update () {
		if(button.click){
			// Disabled first so that repeated clicks are ignored until Wait or GotTurbo turns the
			// button back on.
			collider.enabled = false;
			
			if(car.ActivateTurbo()){
				renderer.material.mainTexture = over;
				StartCoroutine(Wait());
			}else{
				renderer.material.mainTexture = deac;
			}
		}
	}
	
	IEnumerator Wait(){
		inWait = true;
		yield return new WaitForSeconds(1);
		inWait = false;
		TurnButtonOn ();
	}
	
	void TurnButtonOn(){
		collider.enabled = true;
		renderer.material.mainTexture = normal;
	}
	
	void GotTurbo(Car c, Transform pos){
		if(c != car)
			return;
		if(inWait)
			return;
		TurnButtonOn ();
	}
}
