/*
 * Pre-race tutorial screen. It fades in the backdrop, drops and punches the panel in, and uses the
 * turbo sprite for the power-up image in Cups mode. It loads LoadCircuit.levelName on a button
 * click or after 30 seconds.
 */
using UnityEngine;
using System.Collections;

public class TutorialScene : MonoBehaviour {

	public BasicButton button;
	
	public static string tutorialTX = string.Empty;
	[SerializeField]
	private Sprite turbo;
	
	public GameObject back;
	public GameObject tutorial;
	// Use this for initialization
	IEnumerator Start () {
		button.onClick += OnClick;
		
		if (GT.Game == GT.TypeGame.Cups)
		{
			tutorial.transform.FindChild("ImgTutorialPowerUps").GetComponent<SpriteRenderer>().sprite = turbo;
		}
		
		iTween.ColorFrom(back,iTween.Hash("a",1,"time",1));
		// The panel starts 10 units higher and springs down after a one-second delay.
		iTween.MoveFrom(tutorial,iTween.Hash("y",tutorial.transform.position.y + 10,"time",2,"delay",1,"easetype",iTween.EaseType.easeOutElastic));
		iTween.PunchScale(tutorial,iTween.Hash("x",1.5f,"time",2,"delay",1.2f));
		yield return new WaitForSeconds(30);
		
		OnClick();
	}
	
	void OnClick(){
		// Ending the pending 30-second wait means a click and the timeout cannot both trigger a
		// load.
		StopAllCoroutines();
		LoadCircuit.Show(LoadCircuit.levelName);

	}
}
