/*
 * Base pickup item. A trigger hit runs AnimEnd and SetPosition runs AnimStart. Subclasses fill in
 * both and call Reposition to have GM.RepositionIten listeners move the item.
 */
using UnityEngine;
using System.Collections;

public class Iten : MonoBehaviour {
	
	
	void OnTriggerEnter(Collider other) {
		// Turning the collider off first stops repeat triggers while the end animation runs.
		collider.enabled = false;
		
		StartCoroutine(AnimEnd());
	}
	
	public virtual IEnumerator AnimEnd(){
		yield return 0;
	}
	
	public virtual IEnumerator AnimStart(Vector3 pos){
		yield return 0;
	}
	
	protected void Reposition(){
		if(GM.RepositionIten != null)
			GM.RepositionIten.Invoke(this);
	}
	
	public void SetPosition(Vector3 pos){
		StartCoroutine(AnimStart(pos));
	}
}
