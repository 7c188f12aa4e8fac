using System.Collections;

using UnityEngine;

/// <summary>
/// This script is to add impact to the car before race start
/// </summary>
public class VehicleStartAnimation : MonoBehaviour 
{
	Vector3 center;
	float speed;
	
	void Awake()
	{
		GM.Start+=StartTrack;
	}
	
	void StartTrack()
	{
		// Stops the shake loop before removing itself so it cannot keep alternating after the race
		// starts.
		StopAllCoroutines();
		Destroy(this);
	}
	
	void OnDestroy()
	{
		GM.Start-=StartTrack;
	}
	
	/// <summary>
	/// Move the center of mass of the car to generate impact
	/// </summary>
	IEnumerator Start () 
	{
		while(true)
		{
			// The center of mass alternates between moving back quickly and forward slowly, with
			// random .4–1 s pauses, so the body rocks.
			center=new Vector3(0,0,-.08f);
			speed=10;
			yield return new WaitForSeconds(Random.Range(.4f,1));
			center=new Vector3(0,0,.04f);
			speed=2;
			yield return new WaitForSeconds(Random.Range(.4f,1));
		}
	}
	
	void Update () 
	{
		rigidbody.centerOfMass=Vector3.Lerp(rigidbody.centerOfMass,center,Time.deltaTime*speed);
	}
}
