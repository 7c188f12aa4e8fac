/*
 * Runs the results table once GM.EndScore fires, showing the final time and animating names, coin
 * and diamond totals in a timed sequence, with continue and double-coins buttons. Setup must be
 * called first so the handler is subscribed and the object hidden. CountCoins stores the circuit
 * earnings in money, and CountCoins2X doubles them on display after Bought2X, while Fail2X reopens
 * the double button.
 */
using UnityEngine;
using System.Collections;

public class EndChallengeGUI : MonoBehaviour {
	
	public GameObject table;
	public TextMesh nameUser;
	public TextMesh nameAdv;
	public TextMesh[] timeAdv;
	public TextMesh[] timeuser;
	public TextMesh[] coins;
	public TextMesh[] diamonds;
	
	public BasicButton buttonDouble;
	public BasicButton buttonContinue;
	
	public SpriteRenderer badge;
	public Sprite winnerBadge;
	
	public SpriteRenderer position;
	public Sprite[] numbers;
	
	public ParticleSystem particles;
	public Renderer simpleCoin;
	public Renderer doubleCoin;
	public GameObject bagde2x;
	
	public GameObject loading;
	
	int money;
	
	public void Setup () {
		// Subscribes before deactivating itself so that OnEndScore can bring the object back.
		GM.EndScore += OnEndScore;
		gameObject.SetActive(false);
		loading.SetActive(false);
	}
	
	void OnDestroy (){
		GM.EndScore -= OnEndScore;
	}
	
	void OnEndScore (){
		
		
		gameObject.SetActive(true);
		// The timeline is staggered: table at once, user row at 0.5 s, opponent row at 0.75 s,
		// coins from 1.25 s, badge at 2 s and the continue button at 4 s.
		iTween.ScaleFrom(table, iTween.Hash("scale", V3.zero, "easetype", iTween.EaseType.spring));
		
		
		string tTimestr = Chronometer.GetTimeString (GUIManager.finalTime);
		
		foreach (TextMesh textTime in timeuser) {
			textTime.text = tTimestr;			
		}
		
		iTween.ScaleFrom(timeuser[0].gameObject, iTween.Hash("scale", V3.zero, "delay", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		iTween.ScaleFrom(nameUser.gameObject, iTween.Hash("scale", V3.zero, "delay", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		
		iTween.ScaleFrom(timeAdv[0].gameObject, iTween.Hash("scale", V3.zero, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		iTween.ScaleFrom(nameAdv.gameObject, iTween.Hash("scale", V3.zero, "delay", 0.75f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		
		
		
		StartCoroutine(CountCoins());
		StartCoroutine(CountDiamonds());
		
		position.sprite = numbers[1];
		
		
		iTween.ScaleFrom(badge.gameObject, iTween.Hash("scale", V3.zero, "delay", 2, "easetype", iTween.EaseType.easeOutElastic));
		
		buttonDouble.transform.localScale = V3.zero;
		
		
		iTween.MoveFrom(buttonContinue.gameObject, iTween.Hash("x", -9, "delay", 4, "easetype", iTween.EaseType.easeOutQuad, "islocal", true));
		
		
		buttonContinue.onClick += delegate {
			iTween.MoveTo(buttonContinue.gameObject, iTween.Hash("x", 9, "easetype", iTween.EaseType.easeInQuad, "islocal", true));
			// Waits for the 0.5-second slide-out before LoadIterface opens "InteractiveInterface".
			Invoke ("LoadIterface", 0.5f);
		};
		
		buttonDouble.onClick += delegate {
			loading.SetActive(true);
			// Stays blocked while loading shows, until Bought2X hides the button or Fail2X
			// unblocks it for another try.
			buttonDouble.block = true;
		};
	}
	
	void LoadIterface (){
		LoadCircuit.Show("InteractiveInterface");
	}
	
	void Bought2X (string message){
		StartCoroutine(CountCoins2X());
		loading.SetActive(false);
		buttonDouble.gameObject.SetActive(false);
	}
	
	void Fail2X (string message){
		loading.SetActive(false);
		buttonDouble.block = false;
	}
	
	IEnumerator CountCoins (){
		
		iTween.ScaleFrom(coins[0].gameObject, iTween.Hash("scale", V3.zero, "delay", 1.25f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
		simpleCoin.enabled = true;
		doubleCoin.enabled= false;
		foreach (TextMesh t in coins) {
			t.text = GM.startCircuitMoney.ToString();
		}
		
		yield return new WaitForSeconds(1.75f);
		
		// Earnings for this circuit: a start of 100 and GameMoney of 160 give 60, so the text
		// climbs from 100 to 160.
		money = Money.GameMoney - GM.startCircuitMoney;
		
		float counter = 0;
		WaitForSeconds wait = new WaitForSeconds(Time.fixedDeltaTime);
		// counter grows by fixedDeltaTime per wait of fixedDeltaTime, so the count takes about one
		// second. The text is written before the counter >= 1 check, so the last frame shows the
		// full total because Lerp clamps.
		float addTime = Time.fixedDeltaTime;
		while(true){	
			string msg = ((int)Mathf.Lerp(0, money, counter) + GM.startCircuitMoney).ToString();
			foreach (TextMesh t in coins) {
				t.text = msg;
			}
			
			yield return wait;
			if(counter >= 1f)
				break;
			counter += addTime;
		}
	}
	
	IEnumerator CountCoins2X (){
		yield return new WaitForSeconds (0.5f);
		simpleCoin.enabled =false;
		doubleCoin.enabled = true;
		iTween.ScaleFrom(doubleCoin.gameObject, doubleCoin.transform.localScale * 2, 0.5f);
		yield return new WaitForSeconds (0.5f);
		WaitForSeconds wait = new WaitForSeconds(Time.fixedDeltaTime);
		float counter = 0;
		// The doubled step makes this run take about half a second while lerping from money to
		// twice money, so in the example above the text goes from 160 to 220.
		float addTime = Time.fixedDeltaTime * 2;
		while(true){	
			string msg = ((int)Mathf.Lerp(money, money * 2, counter) + GM.startCircuitMoney).ToString();
			foreach (TextMesh t in coins) {
				t.text = msg;
			}
			yield return wait;
			if(counter >= 1f)
				break;
			counter += addTime;
		}
		
		iTween.PunchScale(coins[0].gameObject, V3.one * 0.1f, 1f);
		
	}
	
	IEnumerator CountDiamonds (){
		iTween.ScaleFrom(diamonds[0].gameObject, iTween.Hash("scale", V3.zero, "delay", 1.75f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
		
		yield return new WaitForSeconds(2.25f);
		
		// Counts from 0 up to the car's secondaryCoin over about a second, starting 2.25 s after
		// the table appears.
		int dia = GM.mainCar.secondaryCoin;
		
		float counter = 0;
		WaitForSeconds wait = new WaitForSeconds(Time.fixedDeltaTime);
		
		while(true){	
			 string msg = ((int)Mathf.Lerp(0, dia, counter)).ToString();
			foreach (TextMesh t in diamonds) {
				t.text = msg;
			}
			
			yield return wait;
			if(counter >= 1f)
				break;
			counter += Time.fixedDeltaTime;
		}
	}
 	
}
