/*
 * Runs a two-tab trophies popup: the player's own trophy counts per series, and a ranking of
 * users. Static Show reaches the instance stored by Setup, so Setup must run first. Show
 * subscribes to the Web trophy callbacks and requests the player's own trophies. On success it
 * fills the counts, chains a ranking request and opens the popup. The ranking reply fills the
 * existing rows of userTrophiesList. Failed requests are retried, and Update swaps tabs on a tap.
 */
using UnityEngine;
using SimpleJSON;

[RequireComponent(typeof(PopUp))]
public class RankingTrophies : MonoBehaviour {
	
	#region config
	static RankingTrophies RT;
	#endregion
	
	[SerializeField]
	private ScrollBox myTrophiesList;
	[SerializeField]
	private ScrollBox userTrophiesList;
	
	[SerializeField]
	private Transform myListsCamera;
	
	[SerializeField]
	private Transform bgRankingTrophies;
	[SerializeField]
	private Transform bgMyTrophies;

	
	[SerializeField]
	private Collider colMyTrophies;
	[SerializeField]
	private Collider colRankingTrophies;
	
	[SerializeField]
	private TextMesh numberGumball;
	[SerializeField]
	private TextMesh numberBen10;
	[SerializeField]
	private TextMesh numberRegular;
	[SerializeField]
	private TextMesh numberAdventure;
	[SerializeField]
	private TextMesh numberRetro;
	
	[SerializeField]
	private TextMesh trophiesTitle;
	
	
	
	private LocationText lt;
	
	private Vector3 front;
	private Vector3 back;
	
	
	private PopUp puBehaviour;
	
	
	int gumballTrophies = 0;
	int benTrophies = 0;
	int regularTrophies = 0;
	int adtTrophies = 0;
	int retroTrophies = 0;
	
	/// <summary>
	/// Shared retry counter for both requests. A request is retried while this is 0 to 3, so the
	/// fifth consecutive failure gives up; any success resets it.
	/// </summary>
	int tries = 0;
	
	public void Setup() {
		RT = this;
		
		puBehaviour = GetComponent<PopUp>();
		puBehaviour.Setup();
		
		// The my-trophies background starts in the front position, and each tab switch swaps the
		// two stored positions.
		front = bgMyTrophies.localPosition;
		back = bgRankingTrophies.localPosition;
				
		myTrophiesList.Setup(0.0f, 2.5f);
		userTrophiesList.Setup(0.0f, 8.6f);
		
		// Kept hidden until the player's own trophies have loaded.
		myListsCamera.gameObject.SetActive(false);
	}

	
	public static void Show() {
		Web.GetTrophiesSuccess += RT.GetMyTrophiesSuccess;
		Web.GetTrophiesFail += RT.GetMyTrohiesFail;
		
		Web.GetMyTrophies();
		IM.Loader(true);
	}
	
	void Update () {
		// Only a release whose distPosMag is below 30 switches tabs, so a drag on a list is not
		// read as a tap.
		if (Input.GetMouseButtonUp(0) && Mouse.GetTouch.distPosMag < 30) {
			if (Mouse.hasCollidedFirst(colRankingTrophies)) {
				colRankingTrophies.enabled = false;
				colMyTrophies.enabled = true;
		
				userTrophiesList.gameObject.SetActive(true);
				myTrophiesList.gameObject.SetActive(false);
				
				lt = LocalizationManager.GetText("TrophiesRanking");
		
				trophiesTitle.text = (lt == null) ? "Ranking Trophies" : lt.text;
				
				bgRankingTrophies.localPosition = front;
				bgMyTrophies.localPosition = back;
			} else if (Mouse.hasCollidedFirst(colMyTrophies)) {
				colRankingTrophies.enabled = true;
				colMyTrophies.enabled = false;
				
				lt = LocalizationManager.GetText("MyTrophies");
		
				trophiesTitle.text = (lt == null) ? "My Trophies" : lt.text;
				
				userTrophiesList.gameObject.SetActive(false);
				myTrophiesList.gameObject.SetActive(true);
				
				bgRankingTrophies.localPosition = back;
				bgMyTrophies.localPosition = front;
			}
		}
	}

	
	
	private void GetMyTrophiesSuccess(string success) {
		// Assigning null drops every handler on these events, so repeated Show calls do not stack
		// subscriptions.
		Web.GetTrophiesSuccess = null;
		Web.GetTrophiesFail = null;
		
		tries = 0;
		IM.Loader(false);
		
		JSONNode response = JSON.Parse(success);

		// Reads entries until the element at index i compares equal to null.
		for(int i = 0; response["trophies"][i] != null; i++) {
			// Series 1 to 5 each set one count, and other values are ignored. A series missing
			// from the reply keeps its count from an earlier load, since these fields are never
			// reset.
			switch(response["trophies"][i]["Serie"].AsInt) {
				case 1:
					gumballTrophies = response["trophies"][i]["number"].AsInt;
					break;
				case 2:
					benTrophies = response["trophies"][i]["number"].AsInt;
					break;
				case 3:
					regularTrophies = response["trophies"][i]["number"].AsInt;
					break;
				case 4:
					adtTrophies = response["trophies"][i]["number"].AsInt;
					break;
				case 5:
					retroTrophies = response["trophies"][i]["number"].AsInt;
					break;
			}
		}
		
        lt = LocalizationManager.GetText("MyTrophies");
		// The title font changes only when the localized entry names a font that FontStore
		// returns. The renderer material is swapped too, so the glyphs draw from that font's
		// texture.
		if (lt != null && !string.IsNullOrEmpty(lt.font)) {
			Font f = FontStore.GetFont(lt.font);
			
			if (f != null) {
				trophiesTitle.font = f;
				trophiesTitle.renderer.material = f.material;
			}
		}
		
		trophiesTitle.text = (lt == null) ? "My Trophies" : lt.text;
		
		numberGumball.text = "x" + gumballTrophies;
		numberBen10.text = "x" + benTrophies;
		numberRegular.text = "x" + regularTrophies;
		numberAdventure.text = "x" + adtTrophies;
		numberRetro.text = "x" + retroTrophies;
		
		Web.RankingTrophiesSuccess += RT.RankingTrophiesSuccess;
		Web.RankingTrophiesFail += RT.RankingTrophiesFail;
		Web.RankingTrophies();
		
		myListsCamera.gameObject.SetActive(true);
		
		puBehaviour.Show();
		
		Debug.Log("My trophies succes " + success);
	}
	
	private void GetMyTrohiesFail(string error) {
		if (tries < 4) {
			Web.GetMyTrophies();
			
			tries++;
		} else {
			Web.GetTrophiesSuccess = null;
			Web.GetTrophiesFail = null;
			tries = 0;
			IM.Loader(false);
			
			// The connection dialog is given Show as its action, so it can restart the whole load.
			WebConnection.Action += Show;
			WebConnection.Show();
		}
		
		Debug.Log("My trophies fail " + error);
	}
	
	private void RankingTrophiesSuccess(string success) {
		Web.RankingTrophiesSuccess = null;
		Web.RankingTrophiesFail = null;
		
		// The ranking tab becomes clickable only once ranking data has arrived.
		colRankingTrophies.enabled = true;
		
		JSONNode response = JSON.Parse(success);

		tries = 0;
		
		string email;
		float trophies;
		
		for(int i = 0; response["ranking"][i] != null; i++) {
			email = (string)response["ranking"][i]["username"];
			trophies = response["ranking"][i]["trophies"].AsFloat;
			
			// Entry i fills the i-th child row, and its rank label is i+1; for example, index 0
			// shows "1".
			Transform t = userTrophiesList.transform.GetChild(i);
			t.GetComponent<RankingItem>().UserPropieties(email, trophies, (i+1).ToString(), false);
		}
		
		Debug.Log("Ranking trophies succes " + success);
	}
	
	private void RankingTrophiesFail(string error) {
		if (tries < 4) {
			Web.RankingTrophies();
			
			tries ++;
		} else {
			Web.RankingTrophiesSuccess = null;
			Web.RankingTrophiesFail = null;
			tries = 0;
		}
		
		Debug.Log("Ranking trophies fail " + error);
	}
	
	
    public void Hide() {
		puBehaviour.Hide();
    }
}
