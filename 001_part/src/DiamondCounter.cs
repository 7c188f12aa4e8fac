using UnityEngine;

public class DiamondCounter : MonoBehaviour {

	public TextMesh text;
	
	int lastCount;
	
	void Start(){
		text.text = Money.GameDiamonds.ToString("000000");
		ShowAndHideAnim anim = GetComponent<ShowAndHideAnim>();
		anim.HideImd ();
		// Anonymous handlers cannot be unsubscribed, so they remain on GM after this object is
		// destroyed.
		GM.Start += delegate {
			anim.Show ();	
		};
		GM.EndRace += delegate {
			anim.Hide ();

		};
		lastCount = Money.GameDiamonds; 
	}
	
	/// <summary>
	/// Rewrites the text only when the count changes, padded to six digits.
	/// </summary>
	void LateUpdate(){
		if(lastCount != Money.GameDiamonds){
			lastCount = Money.GameDiamonds;
			text.text = Money.GameDiamonds.ToString("000000");
		}
	}
}
