/*
 * Sets ArabicFixer's default number mode, then shows the converted text in this TextMesh once.
 */
using UnityEngine;
using UnityArabicSupport;

public class SetArabic3dText : MonoBehaviour {

	public string text;
	
	void Start () {
		ArabicFixer.UseDefaultNumbers();
		gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(text);
		}
	
	void Update () {
	
		}
}
