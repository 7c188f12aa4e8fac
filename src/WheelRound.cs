/*
 * Floating steering wheel for camera index 0. A press moves it under the finger, fades it in, and
 * sends the finger's direction from its centre through GM.SetWheelRotation each frame. The handler
 * here turns the wheel toward that direction, and the same event can drive other listeners.
 * Releasing, pausing or ending the race fades or hides it.
 */
using UnityEngine;

public class WheelRound : MonoBehaviour {

	public Camera guiCam;
	
	private Vector2 screenPos;
	private bool pressing;
	private float angle;
	
	private float distance = 0.75f;
	
	void Awake(){
		GM.SetCamera+=SetCamera;
		GM.SetWheelRotation += SetWheelRotation;
		GM.EndRace += EndRace;
		GM.Pause += OnPause;
		GM.Continue += OnContinue;
		
		// In portrait the wheel is scaled by 960/1600 = 0.6 and sits closer to the finger.
		if(NaturalOrientation.GetDeviceDefaultOrientation() == NaturalOrientation.DeviceOrientation.Portrait){
			distance = 0.4f;
			transform.localScale *= 960f / 1600f;
		}
	}
	void OnDestroy(){
		GM.SetCamera-=SetCamera;
		GM.SetWheelRotation -= SetWheelRotation;
		GM.EndRace -= EndRace;
		GM.Pause -= OnPause;
		GM.Continue -= OnContinue;
	}
	
	// Use this for initialization
	void Start () {
		screenPos = guiCam.WorldToScreenPoint(transform.position);
		Color tempC = renderer.material.color;
		tempC.a = 0;
		// The wheel is invisible until the first press fades it in.
		renderer.material.color = tempC;
	}
	
	void Update () {
		
		switch(Mouse.State){
			case Mouse.States.startPress:
				// Ignores a press unless the primary button or touch is still held down.
				if (!Input.GetMouseButton(0)) break;
				pressing = true;
				
				Vector3 forward = GM.mainCar.transform.forward;
				// The car's XZ heading is mapped to screen X/Y, so the wheel first points the way
				// the car faces.
				forward = new Vector3(forward.x,forward.z,0f);
				// This component subscribes in Awake, so the delegate has at least this handler.
				GM.SetWheelRotation.Invoke(forward);
				
				// Placing the centre distance units back along the heading from the touch at depth
				// 9 puts the finger at the wheel's rim in that direction. screenPos is then
				// recomputed so later directions are measured from the new centre.
				transform.position = guiCam.ScreenToWorldPoint(new Vector3(Mouse.GetTouch.currentPos.x,Mouse.GetTouch.currentPos.y,9f)) - forward * distance;
				screenPos = guiCam.WorldToScreenPoint(transform.position);
				
				iTween.ColorTo(gameObject,iTween.Hash("a",0.75f,"time",0.1f));
				
				if(GM.TouchWheel != null)
					GM.TouchWheel.Invoke(true);
					
				// True when the touch is on the right half of the screen.
				GM.lastTouchSide = Mouse.GetTouch.currentPos.x > Screen.width * 0.5f;
				break;
			case Mouse.States.endPress:
				EndPress();
				break;
		}
		
		// Catches a release even when no endPress state is seen.
		if(pressing && !Input.GetMouseButton(0)){
			EndPress();
		}
		
		if(pressing){
			GM.SetWheelRotation.Invoke((Mouse.GetTouch.currentPos - screenPos).normalized);
		}
		// Atan2(x, y) is clockwise from up while Z rotation turns counterclockwise, hence the
		// negation. A direction of (1,0) gives 90, so Z goes to -90 and the wheel points right.
		transform.eulerAngles = new Vector3(0f,0f,Mathf.LerpAngle(transform.eulerAngles.z,angle * -1,10*Time.deltaTime));
	}
	
	void EndPress(){
		pressing = false;
		iTween.ColorTo(gameObject,iTween.Hash("a",0,"time",0.25f));
		
		if(GM.TouchWheel != null)
			GM.TouchWheel.Invoke(false);
	}
	
	void SetWheelRotation(Vector3 dir){
		angle = Mathf.Atan2(dir.x,dir.y) * Mathf.Rad2Deg;
	}
	
	void SetCamera(int camIndex){
		if (camIndex != 0) gameObject.SetActive(false);
		else gameObject.SetActive(true);
	}
	
	void EndRace(){
		// Disabling stops Update, so later touches no longer move or show the wheel.
		enabled = false;
		iTween.ColorTo(gameObject,iTween.Hash("a",0,"time",0.25f));
		pressing = false;
	}
	
	void OnPause(){
		EndPress();
		// EndPress runs first so TouchWheel listeners hear that the wheel was released before it
		// is hidden.
		gameObject.SetActive(false);
	}
	
	void OnContinue(){
		gameObject.SetActive(true);
	}
}
