using UnityEngine;

public class TutorialBadge : MonoBehaviour 
{
	//Personalizable
	public string tournamentName="Training Cup";

	//Show the tutorial badge of the active tournament and only it, if training cup is the one enabled.
	public void tutorialDetection(string tourn)
	{
		// Exact, case-sensitive match; any other name, including null, hides the badge.
		if(tourn==tournamentName)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
