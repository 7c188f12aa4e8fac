/*
 * Puts a bubble just above a hit car for a two-second effect that caps speed at 0.2 and deals
 * damage. For the main car still in the race, it also shows GUI effect 8 and clears it when the
 * effect ends.
 */
using UnityEngine;

public class BubbleActive : PowerUpActive {

	private Car c;
	// Use this for initialization
	public override void InitPowerUp (Car car)
	{
		c = car;
		
		descriptor = new EffectDescriptor();
		descriptor.time = 2;
		descriptor.maxVel = 0.2f;
		descriptor.damage = true;
		
		if(car == GM.mainCar && !car.finishedRace && GM.ActivatePowerUpEffect != null)
			GM.ActivatePowerUpEffect(8);
		
		transform.parent = car.transform;
		transform.localPosition = V3.up * 0.2f;
	}
	
	public override void DestroyEffect ()
	{
		if(EndEffect != null)
			EndEffect();
		StopAllCoroutines();
		Destroy (gameObject);
		
		if(c == GM.mainCar)
			if(GM.DeactivatePowerUpEffect != null)
				GM.DeactivatePowerUpEffect(8);
	}
}
