/*
 * Freezes a car for two seconds with zero drift and damage on. The ice sits at the car's origin,
 * tilted 270 degrees about X. The racing main car also raises GUI effect 2, which is cleared in
 * DestroyEffect.
 */
using UnityEngine;

public class IceActive : PowerUpActive {
	
	private Car c;
	
	public override void InitPowerUp (Car car)
	{
		c = car;
		
		descriptor = new EffectDescriptor();
		descriptor.time = 2;
		descriptor.drift = 0;
		descriptor.damage = true;
		if(car == GM.mainCar && !car.finishedRace)
			if(GM.ActivatePowerUpEffect != null)
				GM.ActivatePowerUpEffect(2);
		
		transform.parent = car.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler( new Vector3(270,0,0));
		
	}
	
	public override void DestroyEffect ()
	{
		if(EndEffect != null)
			EndEffect();
		StopAllCoroutines();
		Destroy (gameObject);
		if(c == GM.mainCar)
			if(GM.DeactivatePowerUpEffect != null)
				GM.DeactivatePowerUpEffect(2);
	}
}
