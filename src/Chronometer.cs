/*
 * Each frame writes GM.mainCar.properties.time as mm:ss:ff into every TextMesh until GM.EndRace
 * disables the component, and GetTimeString also serves other classes statically.
 */
using UnityEngine;
using System.Text;

public class Chronometer : MonoBehaviour {
	
	[SerializeField]private TextMesh[] text;
	/// <summary>
	/// One shared buffer: each call overwrites digit slots 0, 1, 3, 4, 6 and 7, keeps the colons
	/// and returns a new string.
	/// </summary>
	static StringBuilder msg = new StringBuilder("00:00:00");
	
	void Awake(){
		GM.EndRace += Endrace;
	}
	
	void OnDestroy(){
		GM.EndRace -= Endrace;
	}
	
	void Update () {
		for (int i = 0; i< text.Length; i++) {
			text[i].text = GetTimeString (GM.mainCar.properties.time);
		}
	}
	
	void Endrace (){
		enabled = false;
	}
	
	public static char IntToChar (int num){
		switch (num){
		case 0: return '0';
		case 1: return '1';
		case 2: return '2';
		case 3: return '3';
		case 4: return '4';
		case 5: return '5';
		case 6: return '6';
		case 7: return '7';
		case 8: return '8';
		case 9: return '9';
		// Any digit outside 0–9 prints as '0', so 100 minutes shows "00".
		default: return '0';
		}
	}
	
	public static string GetTimeString (float time){
		float ftime = time;
		int mins = (int)(ftime / 60f);
		int seconds = (int)(ftime % 60f);
		// The fraction of a second is scaled by 59, so 75.5 s gives mins 1, seconds 15 and aux
		// 29.5, which prints as "01:15:29".
		float aux = (ftime - ((int)ftime)) * 59;
		msg[0] = IntToChar(mins / 10);
		msg[1] = IntToChar(mins % 10);
		msg[3] = IntToChar(seconds / 10);
		msg[4] = IntToChar(seconds % 10);
		msg[6] = IntToChar((int)(aux / 10f));
		msg[7] = IntToChar((int)(aux % 10f));
		return msg.ToString();
	}
}
