/*
 * Makes every child's material transparent on Awake, then fades the children in one at a time.
 * Each shows for about two seconds, and the order loops back to the first.
 */
using UnityEngine; 


public class MerryChrismas : MonoBehaviour 
{
	private int index;
	
	void Awake ()
	{
		foreach (Transform t in transform){
			
			Color c = t.renderer.material.color;
			t.renderer.material.color = new Color(c.r, c.g, c.b, 0);
		}

		Sequency ();
	}
	
	void Sequency ()
	{
		GameObject g = transform.GetChild (index).gameObject;
		iTween.ColorTo(g, iTween.Hash("a", 1, "time",0.25f));
		iTween.ColorTo(g, iTween.Hash("a", 0, "time",0.25f,"delay", 1.75f));
		index++;
		if (index.Equals(transform.childCount)){
			index = 0; 
		}
		Invoke ("Sequency", 2f); 
	}
}
