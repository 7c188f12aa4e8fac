/*
 * Shows a marker over the player car once the start animation ends: Awake hides it and subscribes
 * Animate to GM.EndStartAnimation, and Animate shows it, fades its alpha to 0 after duration
 * seconds and destroys it one second later. Each LateUpdate projects the car's position through
 * the active game camera into the GUI camera, so the marker follows the car on screen.
 */
using UnityEngine;

/// <summary>
/// This script is to generate the green arrow above the player car
/// </summary>
public class ArrowPlayer : MonoBehaviour {
	public float duration=2;
	public Camera guiCam;
	float time;
	
	void Awake()
	{
		GM.EndStartAnimation+=Animate;
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		GM.EndStartAnimation-=Animate;
	}
	
	void Animate()
	{
		time=0;
		gameObject.SetActive(true);
		Destroy(gameObject, duration+1);
		iTween.ColorTo(gameObject,iTween.Hash("a",0,"time",.75f,"delay",duration));
	}
	
	
	void LateUpdate() 
	{
		var pos=Camera.allCameras[GM.GetCamIndex].WorldToScreenPoint(GM.mainCar.transform.position+V3.up*.8f);
		// A fixed depth of 9.5 from the GUI camera turns the screen point back into a world point
		// at a constant distance.
		pos.z=9.5f;
		pos=guiCam.ScreenToWorldPoint(pos);
		if(time<duration)
		{
			pos.y=BounceEaseOut(pos.y+4,pos.y,time,duration);
		}
		transform.position=pos;
		time+=Time.deltaTime;
	}
	
	/// <summary>
	/// Piecewise parabolas over normalized time t give the bounce. At t=0 the result is start; at
	/// t=1 the last branch gives 121/16*(1/22)^2+63/64=1, so it returns end.
	/// </summary>
	public static float BounceEaseOut(float start,float end, float time, float duration) {
		time/=duration;
		end-=start;
		if (time < 4f/11f) {
			return end*(121*time*time)/16.0f + start;
		} else if (time < 8/11f) {
			time -=(6/11f);
			return end*(121.0f/16.0f*time*time + 3/4.0f) + start;
		} else if (time < (10/11f)) {
			time -= (9/11f);
			return end*(121.0f/16.0f*time*time + 15/16.0f) + start;
		} else {
			time -= (21/22f);
			return end*(121.0f/16.0f*time*time + 63.0f/64.0f) + start;
		}
	}
}
