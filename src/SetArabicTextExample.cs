using UnityEngine;
using UnityArabicSupport;

//This is an example where the text you want to display is written as a variable "text" in the script. 
//This will allow you to compare the result side by side
public class SetArabicTextExample : MonoBehaviour {

	public string text;
	
	void Start () {
	
		 ArabicFixer.UseDefaultNumbers();

        // Shows the raw text above the fixed text for side-by-side comparison, with default digits
        // set first.
        gameObject.guiText.text = "This sentence (wrong display):\n" +  text + "\n\nWill appear correctly as:\n"
         + ArabicFixer.Fix(text);

            
		}
	
	
	void Update () {
	
		}
}
