/*
 * Puts a cloud above a car for five seconds, capping speed at 0.9 and dealing damage. The main car
 * still in the race gets GUI effect 1, which is cleared when the cloud is destroyed.
 */
using UnityEngine;

public class CloudActive : PowerUpActive {
	
	private Car c;
	
	// Use this for initialization
	
	public override void InitPowerUp (Car car)
	{
		c = car;
		
		descriptor = new EffectDescriptor();
		descriptor.time = 5;
		descriptor.maxVel = 0.9f;
		descriptor.damage = true;
		if(car == GM.mainCar && !car.finishedRace){
			if(GM.ActivatePowerUpEffect != null)
				GM.ActivatePowerUpEffect(1);
		}else{
			// Cars other than the racing main car get drift 0.4 in place of the on-screen effect.
			descriptor.drift = 0.4f;
		}
		transform.parent = car.transform;
		transform.localEulerAngles = new Vector3(0,180,0);
		// The offset is the car's world up vector, scaled by 0.75 and used as a local position.
		transform.localPosition = car.transform.up * 0.75f;	
	}
	
	public override void DestroyEffect ()
	{
		if(EndEffect != null)
			EndEffect();
		
		StopAllCoroutines();
		Destroy (gameObject);
		if(c == GM.mainCar)
			if(GM.DeactivatePowerUpEffect != null)
				GM.DeactivatePowerUpEffect(1);
		
	}
	
	private void CompleteDestroyAnimation() {
	}
}
