/*
 * Base power-up. InitPowerUp sets the descriptor. StartEffect stores the end callback and starts a
 * countdown of descriptor.time seconds. When the countdown ends it calls DestroyEffect, which
 * invokes the callback, stops coroutines and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PowerUpActive : MonoBehaviour {
	
	public System.Action EndEffect;
	public EffectDescriptor descriptor;
	
	public virtual void InitPowerUp(Car car){
		descriptor = new EffectDescriptor();
	}
	
	public virtual void StartEffect(System.Action endEffect){
		// Countdown reads descriptor.time when it starts, so InitPowerUp must already have set the
		// descriptor.
		StartCoroutine(Countdown());
		EndEffect = endEffect;
	}
	
	IEnumerator Countdown(){
		yield return new WaitForSeconds(descriptor.time);
		DestroyEffect();
	}
	
	public virtual void DestroyEffect(){
		if(EndEffect != null)
			EndEffect();
		StopAllCoroutines();
		Destroy (gameObject);
	}
	
	public virtual void DestroyEffectIm()
	{
		if(EndEffect != null)
			EndEffect();
		StopAllCoroutines();
		Destroy (gameObject);
	}
}
