/*
 * Stores the chosen character's name in a static field and prefs, then instantiates that
 * character's gameplay prefab onto a vehicle. SaveCharracter must run first, or LoadCharracter
 * returns null.
 */
using UnityEngine;

public class RaceCharracterSelection : MonoBehaviour
{
	public static string CharracterName;

	public static void SaveCharracter(GameObject CharName)
	{
		// The character name is the segment after the first underscore. For example, "Btn_Ben_2"
		// gives "Ben". A name with no underscore throws on index 1.
		string[] trimName = CharName.name.Split('_');

		CharracterName = trimName[1];

		// The check runs before SetString, so the analytics event goes out only when the choice
		// differs from the one already stored.
		if(AndroidOmniture.instance != null && GhostPrefs.GetString("SelectedChar", null) != trimName[1])
		{
			AndroidOmniture.instance.SendOmniture("Character:" + trimName[1]);
		}

		GhostPrefs.SetString("SelectedChar", CharracterName);
		GA.API.Design.NewEvent("Torneo:Personajes:" + CharracterName);
	}

	public static Animation LoadCharracter(Transform Moto, string charName = null)
	{
		// Returns null when nothing has been saved, even if charName is given.
		if(string.IsNullOrEmpty(CharracterName))
		{
			return null;
		}

		GameObject NewCharracter = Instantiate(Resources.Load("Charracters/" + (string.IsNullOrEmpty(charName) ? CharracterName : charName) + "_Gameplay")) as GameObject;

		if(NewCharracter == null)
		{
			return null;
		}

		// The prefab is wrapped in an Offset object placed at its MasterPivot. The wrapper is
		// moved to the vehicle's pivot_master, halved in scale and given a fixed rotation.
		Transform Pivot = Moto.FindChild("pivot_master"),
		FindedPos = NewCharracter.transform.FindChild("MasterPivot");

		// The wrapper is named after CharracterName even when charName chose a different prefab.
		GameObject Offset = new GameObject("Charracter_"+CharracterName);
		Offset.transform.position = FindedPos.position;
		Offset.transform.rotation = FindedPos.rotation;
		NewCharracter.transform.parent = Offset.transform;
		Offset.transform.parent = Moto;
		Offset.transform.localPosition = Pivot.localPosition;
		Offset.transform.localScale /= 2;

		Offset.transform.localEulerAngles = new Vector3(270f,90f,0);
		return NewCharracter.animation;
	}
}
