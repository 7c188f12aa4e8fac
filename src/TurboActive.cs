using UnityEngine;

/// <summary>
/// The turbo (power-up 0, fired by TurboButton): Car.AddPowerUpEffect reads descriptor.turbo and
/// runs ActivateTurbo, which raises the top speed for the car's turboTime.
/// </summary>
public class TurboActive : PowerUpActive {
	
	public override void InitPowerUp (Car car)
	{
		descriptor = new EffectDescriptor();
		descriptor.time = car.properties.turboTime;
		descriptor.turbo = true;
		
		transform.parent = car.transform;
		transform.localPosition = Vector3.zero;
		
		car.AddPowerUpEffect(this);
	}
}
