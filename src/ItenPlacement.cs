/*
 * On each GM.RepositionIten request, moves the item to a random point of GM.mainPath.
 */
using UnityEngine;

public class ItenPlacement : MonoBehaviour {

	void Awake(){
		GM.RepositionIten += RepositionIten;
	}
	
	void OnDestroy(){
		GM.RepositionIten -= RepositionIten;
	}
	
	void RepositionIten(Iten iten){
		iten.SetPosition(GM.mainPath[Random.Range(0,GM.mainPath.Length)]);
	}
}
