/*
 * Sets an anchor behind the car, turned to face backward and hinged to the car's rigidbody, with a
 * five-second effect that caps speed at half and deals damage.
 */
using UnityEngine;

public class AnchorActive : PowerUpActive {

	public override void InitPowerUp (Car car)
	{
		transform.position = car.transform.position;
		Vector3 tr = transform.eulerAngles;
		// Adding 180 to the car's yaw makes the anchor face the opposite way to the car.
		tr.y = car.transform.eulerAngles.y + 180 ;		
		transform.eulerAngles = tr;
		
		hingeJoint.connectedBody = car.rigidbody;
		
		descriptor = new EffectDescriptor();
		descriptor.time = 5;
		descriptor.maxVel = 0.5f;
		descriptor.damage = true;
	}
	
	public override void DestroyEffect ()
	{
		if(EndEffect != null)
			EndEffect();
		
		StopAllCoroutines();
		Destroy (gameObject);
	}
	
	private void CompleteDestroyAnimation() {
		Debug.Log("Destroy HHHHH");
	}
}
