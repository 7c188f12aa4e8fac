using UnityEngine;
using UnityArabicSupport;

//To use this script attach it to any game object, then in the Inspector putt your Arabic text in the text field.

public class SetArabicText : MonoBehaviour {

	public string text;
	
	void Start () {
       
	  // Uses whichever digit style was set last. Needs a GUIText on the object.
	  gameObject.guiText.text = ArabicFixer.Fix(text);
              
		}
	
	void Update () {
	
		}
}
