/*
 * Doubles coin pickups for ten seconds by parenting itself to the car and registering with it
 * through AddPowerUpEffect. For the main car still in the race, it also toggles GUI effect 6.
 */
using UnityEngine;

public class DoubleActive : PowerUpActive {

	private Car c;
	
	// Use this for initialization
	public override void InitPowerUp (Car car)
	{
		c = car;
		
		descriptor = new EffectDescriptor();
		descriptor.time = 10;
		descriptor.coinMultipliter = 2;
		
		if(car == GM.mainCar && !car.finishedRace)
			if(GM.ActivatePowerUpEffect != null)
				GM.ActivatePowerUpEffect(6);
			
		transform.parent = car.transform;
		transform.localPosition = Vector3.zero;
		
		// The car is handed this instance, so it can read the descriptor's coinMultipliter while
		// the effect lasts.
		car.AddPowerUpEffect(this);
	}
	
	public override void DestroyEffect ()
	{
		if(EndEffect != null)
			EndEffect();
		StopAllCoroutines();
		Destroy (gameObject);
		
		if(c == GM.mainCar)
			if(GM.DeactivatePowerUpEffect != null)
				GM.DeactivatePowerUpEffect(6);
	}
}
