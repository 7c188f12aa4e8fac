/*
 * Runs the upgrade purchase panel for three car stats (speed, acceleration, turbo), each with up
 * to 30 levels. SetUp loads saved levels from GhostPrefs, paints the filled bar segments, writes
 * each stat's next price and then hides the panel. Setting the static Upgrade before activating
 * the panel chooses which stat the panel shows. OnEnable animates the panel in, blocks other menus
 * and subscribes to Google in-app purchase events, and OnDisable undoes this. Taps either buy the
 * shown level with in-game money or start a coin-pack purchase, whose reward arrives through
 * CatchTransactionValue.
 */
using UnityEngine;

public class BuyUpgrade : MonoBehaviour {
	
	
	public static BuyUpgrade inst;
	
	public Camera MyCam;
	public Texture2D LevelFillAcc, LevelFillSpeed, LevelFillTurbo, LevelEmpty;
	public Collider CloseButton, BuyItemButton, BuyMinButton, BuyMedButton, BuyMaxButton;
	public TextMesh HeaderMoney;
	
	public Transform UpgradeSpeed, UpgradeAcc, UpgradeTurbo;
	private TextMesh PresentPrice;
	
	/// <summary>
	/// Bar segments for each stat; segment i is drawn filled once that stat's level exceeds i.
	/// </summary>
	public Transform[] uSpeed = new Transform[30];
	public Transform[] uAcc = new Transform[30];
	public Transform[] uTurbo = new Transform[30];
	
	/// <summary>
	/// Indexed by the current level, so the value at that index is the cost of the next level.
	/// Level 1 shows 100, and level 30 reads the final 0 entry.
	/// </summary>
	int[] prices = new int[] {50,100,200,300,400,500,600,700,800,900,1000,1100,1200,1300,1400,1500,
		1600,1700,1800,1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 0};
	
	public enum TypeUpgrade {
		Speed,
		Acc,
		Turbo,
	}
	
	[HideInInspector]
	public bool CanInteractuate = false;
	
	/// <summary>
	/// Static, so whoever opens the panel sets it first, and OnEnable, CatchAllValues and the
	/// purchase paths all read it.
	/// </summary>
	public static TypeUpgrade Upgrade;
	
	public static int LevelTurbo = 0;
	public static int LevelAcc = 0;
	public static int LevelSpeed = 0;
	
	public static readonly float speedAdd = 0.01333F;
	public static readonly float accAdd = 0.25F;
	public static readonly float turboAdd = 0.25F;
	
	public Texture accIcon = null;
	public Texture velIcon = null;
	public Texture turboIcon = null;
	
	public Renderer icon = null;
	
	/// <summary>
	/// Widens or narrows the panel to fit the screen's aspect ratio. For 1920x1080 landscape,
	/// 0.5625 / 0.6667 gives scale.x times about 0.84. For 1080x1920 portrait, 0.75 / 0.5625 gives
	/// scale.x times about 1.33.
	/// </summary>
	void Awake() {
		
		inst = this;
		
		Vector3 scale = transform.localScale;
		
		if(Screen.height < Screen.width) {
			float defaultProportion = 4F/6F;
			float myProportion = (float)Screen.height / (float)Screen.width;
			scale.x *= (myProportion / defaultProportion);
		}
		else {
			float defaultProportion = 3F/4F;
			float myProportion = (float)Screen.width / (float)Screen.height;
			scale.x *= (defaultProportion / myProportion);
		}
		
		transform.localScale = scale;
		
	}
	
	/// <summary>
	/// Missing keys default to level 1, so one segment of each bar starts filled. Only speed is
	/// clamped to 1..30.
	/// </summary>
	public void SetUp () {
		
		LevelTurbo = GhostPrefs.GetInt("Turbo", 1);
		LevelAcc = GhostPrefs.GetInt("Acceleration", 1);
		LevelSpeed = Mathf.Clamp(GhostPrefs.GetInt("Speed", 1), 1, 30);
		
		for(int i = 0; i < LevelSpeed ; i++) {
			uSpeed[i].renderer.material.mainTexture = LevelFillSpeed;
		}
		
		for(int i = 0; i < LevelAcc ; i++) {
			uAcc[i].renderer.material.mainTexture = LevelFillAcc;
		}
		
		for(int i = 0; i < LevelTurbo ; i++) {
			uTurbo[i].renderer.material.mainTexture = LevelFillTurbo;
		}
		
		ReajustatePrices ();
		
		// Ends hidden, so OnEnable's setup runs only when the panel is later shown.
		this.gameObject.SetActive(false);
		
	}
	
	bool closedButton = false;
	/// <summary>
	/// The panel is scaled to zero and grows back to its stored scale after a 0.5 s delay. Other
	/// menus stay blocked until OnDisable.
	/// </summary>
	void OnEnable () {
		
		CatchAllValues ();
		
		OptionsController.canInteractuate = false;
		closedButton = false;
		
		Vector3 sc = transform.localScale;
		transform.localScale = Vector3.zero;
		
		iTween.ColorTo(gameObject, iTween.Hash("a", 1, "time", 0.25F, "delay", 0.5F));
		
		iTween.Stop(transform.FindChild("BG").gameObject);
		iTween.ColorTo(transform.FindChild("BG").gameObject, iTween.Hash("a", 0.5F, "time", 0.25F, "delay", 0.5F));
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", sc, 
											   "islocal", true,
											   "easetype", iTween.EaseType.easeOutBack, 
											   "time", 0.25F,
											   "delay", 0.5F));
		
		
		CanInteractuate = true;
		
		switch(Upgrade) {
			
		case TypeUpgrade.Acc:
			icon.material.mainTexture = accIcon;
			break;
		case TypeUpgrade.Speed:
			icon.material.mainTexture = velIcon;
			break;
		case TypeUpgrade.Turbo:
			icon.material.mainTexture = turboIcon;
			break;
			
		}
		
		IM.Manager.OpenStore.block = true;
		
		// Subscribed only while the panel is enabled, so purchase results are handled only while
		// the panel is open.
		GoogleIABManager.purchaseSucceededEvent += CatchTransactionValue;
        GoogleIABManager.purchaseFailedEvent += Fail;
		
	}
	
	void OnDisable () {
	
		// Only a close-button exit hands input back to OptionsController. An exit after buying a
		// level leaves it as it was.
		if(closedButton) {
			OptionsController.canInteractuate = true;
		}
		
		IM.Manager.OpenStore.block = false;
		
		 GoogleIABManager.purchaseSucceededEvent -= CatchTransactionValue;
         GoogleIABManager.purchaseFailedEvent -= Fail;
		
	}
	
	void Fail(string error, int fire = 0){
         IM.ShowPopUp(PopUpBasic.PredefMessage.BuyFailed);
	}
	
	/// <summary>
	/// Fills the direct children named "MyMoney" and "Price". The panel's own Price label copies
	/// the selected stat's price label, and CongratulationsAppears later parses that copied text.
	/// </summary>
	void CatchAllValues () {
		
		foreach(Transform sp in transform) {
			if(sp.name == "MyMoney") {
				sp.FindChild("Money").GetComponent<TextMesh>().text = Money.GameMoney.ToString();
			}
			else if(sp.name == "Price") {
				
				if(Upgrade == TypeUpgrade.Acc) {
					PresentPrice = UpgradeAcc.FindChild("Price").GetComponent<TextMesh>();
				}
				else if(Upgrade == TypeUpgrade.Speed) {
					PresentPrice = UpgradeSpeed.FindChild("Price").GetComponent<TextMesh>();
				}
				else if(Upgrade == TypeUpgrade.Turbo) {
					PresentPrice = UpgradeTurbo.FindChild("Price").GetComponent<TextMesh>();
				}
				
				sp.GetComponent<TextMesh>().text = PresentPrice.text;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Input is ignored while the parental-control gate is open.
		if(ParentalControl.interactuate) {
			return;
		}
		
		// The buttons are tested in order and only the first hit acts. The coin-pack buttons pass
		// their product id to ParentalControl instead of buying directly.
		if(Input.GetMouseButtonUp(0) && CanInteractuate) {
			
			if(RayImpact(BuyMinButton)) {
				ParentalControl.Show("com.elrador.cnrace.cnpk001");
			}
			else if(RayImpact (BuyMedButton)) {
				ParentalControl.Show("com.elrador.cnrace.cnpk002");
			}
			else if(RayImpact (BuyMaxButton)) {
				ParentalControl.Show("com.elrador.cnrace.cnpk003");
			}
			else if(RayImpact (CloseButton)) {
				CanInteractuate = false;
				closedButton = true;
				ExitBuy ();
				switch(Upgrade) {
				case TypeUpgrade.Acc:
					// Logs the level the player would have bought, which is the current level plus
					// one.
					GA.API.Design.NewEvent("Torneo:Stats:Aceleracion:Cerrar", BuyUpgrade.LevelAcc + 1);	
				break;
				case TypeUpgrade.Speed:
					GA.API.Design.NewEvent("Torneo:Stats:Velocidad:Cerrar", BuyUpgrade.LevelSpeed + 1);
				break;
				case TypeUpgrade.Turbo:
					GA.API.Design.NewEvent("Torneo:Stats:Turbo:Cerrar", BuyUpgrade.LevelTurbo + 1);
				break;
				}
			}
			else if(RayImpact (BuyItemButton)) {
				CongratulationsAppears ();
			}
		
			
		}
		
	}
	
	/// <summary>
	/// The switch only picks a currency label and amount for the analytics event. An unknown
	/// product id logs an empty label and 0. The actual credit is applied by Money.AddQuantity from
	/// the product id itself.
	/// </summary>
	void CatchTransactionValue(GooglePurchase Transaction) {
		int reward = 0;
        string rewardC = string.Empty;
        switch (Transaction.productId)
        {
            case "com.elrador.cnrace.cnpk001":
                rewardC = "Coins";
                reward = 5000;
                break;
            case "com.elrador.cnrace.cnpk002":
                rewardC = "Coins";
                reward = 12000;
    break;
            case "com.elrador.cnrace.cnpk003":
                rewardC = "Coins";
                reward = 25000;
    break;
	case "com.elrador.cnrace.dmpk0001":
                rewardC = "Diamonds";
                reward = 1000;
                break;
            case "com.elrador.cnrace.dmpk002":
                rewardC = "Diamonds";
                reward = 2000;
    break;
            case "com.elrador.cnrace.dmpk003":
                rewardC = "Diamonds";
                reward = 3000;
    break;
        }
		
		
		
		Money.AddQuantity(Transaction.productId);
		CanInteractuate = false;
		
		switch(Upgrade) {
			case TypeUpgrade.Acc:
				GA.API.Design.NewEvent("Torneo:Stats:Aceleracion:Store:" + rewardC, reward);	
			break;
			case TypeUpgrade.Speed:
				GA.API.Design.NewEvent("Torneo:Stats:Velocidad:Store:" + rewardC, reward);
			break;
			case TypeUpgrade.Turbo:
				GA.API.Design.NewEvent("Torneo:Stats:Turbo:Store:" + rewardC, reward);
			break;
		}
		
		// Refreshes both header counters, because a purchase can add either coins or diamonds.
		Money.HeaderMoney(IM.Manager.money);
		Money.HeaderDiamonds(IM.Manager.diamonds);
		IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
    }
	
	void CongratulationsAppears () {
		
		// int.Parse throws if the copied price text is not a plain integer.
		int currentPrice = int.Parse(transform.FindChild("Price").GetComponent<TextMesh>().text);
		CanInteractuate = false;
		
		if(Money.GameMoney >= currentPrice) {
			
			Money.GameMoney -= currentPrice;
			Money.SaveMoney();
			Money.HeaderMoney(HeaderMoney);
			
			IM.ShowPopUp(PopUpBasic.PredefMessage.Congratulations);
			
			// Worked case: LevelAcc 3 costs prices[3] = 300. After paying, LevelAcc becomes 4 and
			// is saved, uAcc[3] is filled, and the label shows prices[4] = 400.
			if(Upgrade == TypeUpgrade.Acc) {
				
				LevelAcc ++;
				
				GhostPrefs.SetInt("Acceleration", LevelAcc);
				
				uAcc[LevelAcc - 1].renderer.material.mainTexture = LevelFillAcc;
				
				TextMesh pricio = UpgradeAcc.FindChild("Price").GetComponent<TextMesh>();
				
				pricio.text = prices[Mathf.Clamp(LevelAcc, 0, prices.Length-1)].ToString();
				
				GA.API.Design.NewEvent("Torneo:Stats:Aceleracion:Compro", BuyUpgrade.LevelAcc);
				
			}
			
			if(Upgrade == TypeUpgrade.Speed) {
				
				LevelSpeed ++;
				
				GhostPrefs.SetInt("Speed", LevelSpeed);
				
				uSpeed[LevelSpeed - 1].renderer.material.mainTexture = LevelFillSpeed;
				
				TextMesh pricio = UpgradeSpeed.FindChild("Price").GetComponent<TextMesh>();
				
				pricio.text = prices[Mathf.Clamp(LevelSpeed, 0, prices.Length-1)].ToString();
				
				GA.API.Design.NewEvent("Torneo:Stats:Velocidad:Compro", BuyUpgrade.LevelSpeed);
				
			}
			
			if(Upgrade == TypeUpgrade.Turbo) {
				
				LevelTurbo ++;
				
				GhostPrefs.SetInt("Turbo", LevelTurbo);
				
				uTurbo[LevelTurbo - 1].renderer.material.mainTexture = LevelFillTurbo;
				
				TextMesh pricio = UpgradeTurbo.FindChild("Price").GetComponent<TextMesh>();
				
				pricio.text = prices[Mathf.Clamp(LevelTurbo, 0, prices.Length-1)].ToString();
				
				GA.API.Design.NewEvent("Torneo:Stats:Turbo:Compro", BuyUpgrade.LevelTurbo);
				
			}
			
			
			// The delay lets the punch animation and popup start before the fade-out.
			Invoke("ExitBuy", 0.25F);
			
		}
		else {
			IM.ShowPopUp(PopUpBasic.PredefMessage.NoMoney);
		}
		
		
	}
	
	/// <summary>
	/// Writes each stat's next-level price, with the index clamped so it never goes past the final
	/// table entry.
	/// </summary>
	void ReajustatePrices () {
		
		TextMesh pricioACC = UpgradeAcc.FindChild("Price").GetComponent<TextMesh>();
		TextMesh pricioVEL = UpgradeSpeed.FindChild("Price").GetComponent<TextMesh>();
		TextMesh pricioTUR = UpgradeTurbo.FindChild("Price").GetComponent<TextMesh>();
		
		pricioACC.text = prices[Mathf.Clamp(LevelAcc, 0, prices.Length-1)].ToString();
		pricioVEL.text = prices[Mathf.Clamp(LevelSpeed, 0, prices.Length-1)].ToString();
		pricioTUR.text = prices[Mathf.Clamp(LevelTurbo, 0, prices.Length-1)].ToString();
		
	}
	
	/// <summary>
	/// Fades alpha out over 0.25 s and then deactivates the object, which runs OnDisable.
	/// </summary>
	public void ExitBuy () {
		iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", 0.25F));
		Invoke("Unactivate", 0.25F);
	}
	
	void Unactivate () {
		gameObject.SetActive(false);
	}
	
	bool RayImpact (Collider _Col) {
		
		// A press counts only if this collider was hit first and the touch's distPosMag is under
		// 30. The scale punch and sound give tap feedback.
		if(Mouse.hasCollidedFirst(_Col) && Mouse.GetTouch.distPosMag < 30F) {
			iTween.PunchScale(_Col.gameObject, iTween.Hash("x", 0.5F, "y", 0.5F, "islocal", true));
			PlaySound.Play("ButtonGeneric");
			return true;
		}
		
		return false;
		
	}
	
}
