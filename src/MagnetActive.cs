/*
 * A magnet that works only for the main car; any other car destroys it at once. It lasts ten
 * seconds and shows GUI effect 4. The magnet follows the car each frame and pulls coins and
 * diamonds inside its trigger toward itself. Its child meshes pulse in scale and rim glow.
 */
using UnityEngine;

public class MagnetActive : PowerUpActive {

	private Car c;
	// Use this for initialization
	public override void InitPowerUp (Car car)
	{
		
		
		if(car != GM.mainCar){
			Destroy(gameObject);
			return;
		}
		
		c = car;		
		
		if(GM.ActivatePowerUpEffect != null)
			GM.ActivatePowerUpEffect(4);
		
		descriptor = new EffectDescriptor();
		descriptor.time = 10;
		
		if(car == GM.mainCar && !car.finishedRace)
			if(GM.ActivatePowerUpEffect != null)
				GM.ActivatePowerUpEffect(4);
		
		tar = car.transform;
		
		c.AddPowerUpEffect(this);
	}
	
	public override void DestroyEffect ()
	{
		if(EndEffect != null)
			EndEffect();
		StopAllCoroutines();
		Destroy (gameObject);
		
		if(c == GM.mainCar)
			if(GM.DeactivatePowerUpEffect != null)
				GM.DeactivatePowerUpEffect(4);
	}
	
	void OnTriggerStay(Collider other) {
		// Pickups are matched by object name, with or without the "(Clone)" suffix Unity adds to
		// instances.
		if(other.name.Equals("Coin") || other.name.Equals("Coin(Clone)") || other.name.Equals("diamond_FC") || other.name.Equals("diamond_FC(Clone)")){
			Transform t = other.transform;
			Vector3 dir = transform.position - t.position;
			Vector3 pos = t.position;
			// Pull speed is (2.25 - distance) * 5 units per second. At distance 1 that is 6.25,
			// falling to zero at 2.25.
			pos += dir.normalized * ( 2.25f - dir.magnitude) * Time.deltaTime * 5f;
			t.position = pos;
		}
	}
	
	Transform tar;
	
	void Update(){
		if(tar != null){
			transform.position = tar.position;
			// Position snaps to the car, while rotation only eases toward the car's rotation, by a
			// fraction of deltaTime each frame.
			transform.rotation = Quaternion.Lerp(transform.rotation,tar.rotation,Time.deltaTime);
		}
		
		foreach(Transform tran in transform){
			Vector3 scale = tran.localScale;
			// A child that has shrunk below 0.1 restarts at full size.
			if(scale.x < 0.1f){
				tran.localScale = Vector3.one;
			}
			
			
			// The rate is random each frame between -0.5 and 2 per second, so children mostly
			// shrink with brief growth.
			tran.localScale -= V3.one * Time.deltaTime  * Random.Range(-0.5f,2f);
			
			// Rim power is (1 - scale) * 2, going from 0 at full size up to about 1.8 just before
			// the reset.
			tran.renderer.material.SetFloat("_RimPower" , (1 - tran.localScale.x) * 2);
		}
	}
}
