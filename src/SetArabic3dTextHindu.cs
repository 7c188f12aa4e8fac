/*
 * Sets ArabicFixer's Hindu number mode, then shows the converted text in this TextMesh once.
 */
using UnityEngine;
using UnityArabicSupport;

public class SetArabic3dTextHindu : MonoBehaviour {

	public string text;
	
	void Start () {
		ArabicFixer.UseHinduNumbers();
		gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(text);
		}
	
	void Update () {
	
		}
}
