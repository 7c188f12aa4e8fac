using UnityEngine;

public class TrophiesShow : MonoBehaviour 
{
	public Transform cup1;
	public Transform cup2;
	public TextMesh NumberPieces1;
	public TextMesh NumberPieces2;
	private int Pieces1;
	private int Pieces2;

	public void Organizate (string id) 
	{
		//Loading pieces
		Pieces1 = Mathf.Clamp(GhostPrefs.GetInt(id+"-Pieces1",0),0,8);
		// Counts are clamped to 0..8, so the "0" prefix always applies and GetChild indices stay
		// below eight.
		Pieces2 = Mathf.Clamp(GhostPrefs.GetInt(id+"-Pieces2",0),0,8);
		//Display the NumberPieces
		NumberPieces1.text = Pieces1<10?"0"+Pieces1:Pieces1.ToString();
		NumberPieces2.text = Pieces2<10?"0"+Pieces2:Pieces2.ToString();
		//Exchange visible of the pieces
		for(int i=0;i<Pieces1;i++)
		{
			// Assumes the cup has at least Pieces1 children; parts are only ever shown here, never
			// re-hidden.
			cup1.GetChild(i).renderer.enabled=true;
		}
		for(int i=0;i<Pieces2;i++)
		{
			cup2.GetChild(i).renderer.enabled=true;
		}

		//Hide itself if T4 has not been unlocked.
		if(id=="T4" && GhostPrefs.GetInt(id+"-NumberUnlocks",0)<=0)
		{
			// Detaching before deactivating removes it from its parent's hierarchy.
			transform.parent=null;
			gameObject.SetActive(false);
		}

	}
}
