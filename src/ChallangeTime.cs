/*
 * Hides its ShowAndHideAnim at once, shows it when GM.Start fires and hides it on GM.EndRace,
 * removing both handlers on destroy.
 */
using UnityEngine;

public class ChallangeTime : MonoBehaviour {
	
	public TextMesh nameAdv;
	public TextMesh timeAdv;
	public TextMesh nameUser;
	
	ShowAndHideAnim anim;
	
	void Start () {
		anim = GetComponent<ShowAndHideAnim>();
		anim.HideImd ();
		GM.Start += OnStartRace;
		GM.EndRace += OnEndRace;
	}
	
	void OnDestroy(){
		GM.Start -= OnStartRace;
		GM.EndRace -= OnEndRace;
	}
	
	void OnStartRace (){
		anim.Show ();
	}
	
	void OnEndRace (){
		anim.Hide ();
	}
}
