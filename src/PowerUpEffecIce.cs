/*
 * Screen-side ice effect for one effectIndex. On a matching activate event it plays particles and
 * sound and fades an ice overlay in to half alpha. On deactivate it stops the particles and, after
 * a one-second delay, fades the overlay out and hides it.
 */
using UnityEngine;

public class PowerUpEffecIce : MonoBehaviour {
	
	public int effectIndex;
	
	public GameObject iceBack;
	
	// Use this for initialization
	void Awake () {
		particleSystem.Stop();
		GM.ActivatePowerUpEffect += ActivateEffect;
		GM.DeactivatePowerUpEffect += DeactivateEffect;
		iceBack.SetActive(false);
		// The overlay starts fully transparent so the first fade-in begins from zero.
		Color tempC = iceBack.renderer.material.color;
		tempC.a = 0;
		iceBack.renderer.material.color = tempC;
	}
	
	void OnDestroy(){
		GM.ActivatePowerUpEffect -= ActivateEffect;
		GM.DeactivatePowerUpEffect -= DeactivateEffect;
	}
	
	void ActivateEffect(int effect){
		if(effectIndex != effect)
			return;
		
		particleSystem.Play();
		audio.Play();
		
		// Stopping running tweens keeps a pending fade-out and its EndComplete from hiding the
		// overlay just after it reappears.
		iTween.Stop(iceBack);
		iceBack.SetActive(true);
		Color tempC = iceBack.renderer.material.color;
		tempC.a = 0f;
		iceBack.renderer.material.color = tempC;
		iTween.ColorTo(iceBack , iTween.Hash("a", 0.5f));
	}
	
	void DeactivateEffect(int effect){
		if(effectIndex != effect)
			return;
		
		particleSystem.Stop();
		// iTween calls EndComplete on this object once the fade finishes.
		iTween.ColorTo(iceBack , iTween.Hash("a", 0 , "delay", 1 , "oncomplete" , "EndComplete" , "oncompletetarget" , gameObject));
	} 
	
	void EndComplete(){
		iceBack.SetActive(false);
	}
}
