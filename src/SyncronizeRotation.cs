using UnityEngine;

/// <summary>
/// This script syncronize both wheels for the car controller
/// </summary>
public class SyncronizeRotation : MonoBehaviour {
	public TorqueLook look;
	float oRot;
	WheelSincronize ws;

	void Start () {
		// The rest roll is captured once so steering is applied as an offset from it rather than
		// accumulating.
		oRot=transform.localEulerAngles.z;
		ws=GetComponent<WheelSincronize>();
	}
	
	/// <summary>
	/// The logic to make the car to rotate
	/// </summary>
	void Update () 
	{
		if(look.enabled)
		{
			if(ws!=null)
			{
				if(ws.CorrespondingCollider.isGrounded)
				{
					// Steering only eases toward the target while the wheel touches the ground; in
					// the air the angle holds.
					ws.steerAngle=Mathf.Lerp(ws.steerAngle,look.angle,Time.deltaTime);
				}
			}
			else
			{
				Vector3 nRot=transform.localEulerAngles;
				// Lerping by deltaTime*5 closes about 5% of the gap per frame at 100 fps, giving a
				// smoothed visual turn; LerpAngle takes the short way across 0/360.
				nRot.z = Mathf.LerpAngle(nRot.z, oRot + look.angle, Time.deltaTime*5);
				transform.localEulerAngles = nRot;
			}
		}
		else
		{
			// Manual steering maps the -1..1 axis to -20..20 degrees.
			if(ws!=null)ws.steerAngle = Car.axisHorizontal * 20;
			else
			{
				Vector3 nRot=transform.localEulerAngles;
				nRot.z = Mathf.LerpAngle(nRot.z, oRot + Car.axisHorizontal * 20, Time.deltaTime*5);
				transform.localEulerAngles = nRot;
			}
		}	
	}
}
