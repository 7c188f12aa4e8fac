using UnityEngine;

/// <summary>
/// Steering wheel for camera index 1, driven by touches in the lower 40% of the screen.
/// </summary>
public class Wheel : MonoBehaviour {

	public Camera guiCam;
	
	private Vector2 touchPos;
	private Vector2 screenPos;
	
	private bool pressing;
	
	
	
	void Awake(){
		GM.SetCamera+=SetCamera;
	}
	
	// Use this for initialization
	void Start () {
		screenPos = guiCam.WorldToScreenPoint(transform.position);
	}
	
	void OnDestroy(){
		GM.SetCamera-=SetCamera;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(Mouse.State){
			case Mouse.States.press:
				if(Mouse.GetTouch.currentPos.y < Screen.height * 0.4f){
					pressing = true;
				}
				break;
			case Mouse.States.endPress:
				pressing = false;
				break;
		}
		
		
		float angle = 0f;
		if(pressing){
			touchPos = Mouse.GetTouch.currentPos;
			Vector2 dist = touchPos - screenPos;
			// Atan2(x, y) measures the angle from straight up, clockwise positive; Rad2Deg
			// converts radians to degrees.
			angle = Mathf.Atan2(dist.x,dist.y) * Mathf.Rad2Deg;
			
			//limit angle
			angle = angle>0f?Mathf.Clamp(angle,-15f,165f):Mathf.Clamp(angle,-165f,15f);
		}else{
			angle = 75f;
		}
		
		transform.eulerAngles = new Vector3(0f,0f,Mathf.LerpAngle(transform.eulerAngles.z,angle * -1f + (angle > 0f?75:-75),10*Time.deltaTime));
		// Maps the angle to steering: 75 gives 0, 0 gives -3 and 150 gives 3; on the negative side
		// -75 gives 0.
		Car.axisHorizontal = angle>0f? (3f - (angle / 25f) ) * -1 : 3f - (angle / -25f);
		
	}
	
	void SetCamera(int camIndex){
		if (camIndex != 1) gameObject.SetActive(false);
		else gameObject.SetActive(true);
	}
}
