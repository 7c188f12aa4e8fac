/*
 * Shows Money.GameDiamonds as a six-digit counter, so 42 reads "000042", fading in on GM.Start and
 * out on GM.EndRace.
 */
using UnityEngine;

public class DiamondCounter : MonoBehaviour {

	public TextMesh text;
	
	int lastCount;
	System.Action show, hide;
	
	void Start(){
		text.text = Money.GameDiamonds.ToString("000000");
		ShowAndHideAnim anim = GetComponent<ShowAndHideAnim>();
		anim.HideImd ();
		// The handlers are kept, so OnDestroy takes them off GM.
		GM.Start += show = delegate {
			anim.Show ();	
		};
		GM.EndRace += hide = delegate {
			anim.Hide ();

		};
		lastCount = Money.GameDiamonds; 
	}
	
	void OnDestroy(){
		GM.Start -= show;
		GM.EndRace -= hide;
	}
	
	void LateUpdate(){
		// The text is rebuilt only when the count changes, not every frame.
		if(lastCount != Money.GameDiamonds){
			lastCount = Money.GameDiamonds;
			text.text = Money.GameDiamonds.ToString("000000");
		}
	}
}
