/*
 * Plays a particle system, with its sound if playSound is set, while GM reports this effectIndex
 * active, and stops it on deactivation. Handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
                
public class PowerUpEffectGUI : MonoBehaviour {

	public int effectIndex;
	public bool playSound;
	
	void Awake () {
		particleSystem.Stop();
		GM.ActivatePowerUpEffect += ActivateEffect;
		GM.DeactivatePowerUpEffect += DeactivateEffect;
	}
	
	void OnDestroy(){
		GM.ActivatePowerUpEffect -= ActivateEffect;
		GM.DeactivatePowerUpEffect -= DeactivateEffect;
	}
	
	void ActivateEffect(int effect){
		if(effectIndex != effect)
			return;
		
		particleSystem.Play();
		
		if(playSound)
			audio.Play();
	}
	
	void DeactivateEffect(int effect){
		if(effectIndex != effect)
			return;
		
		particleSystem.Stop();
	} 
}
