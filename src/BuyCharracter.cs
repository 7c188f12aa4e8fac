/*
 * Shows and drives the popup for buying the selected character with diamonds, for buying diamond
 * packs, and, when a suggested pack is set, for buying that pack. Setup must run once before the
 * object is enabled: it records the aspect-corrected panel scale and wires every button. OnEnable
 * fills the labels, animates the panel in, picks the tab from currentPackage and subscribes to the
 * billing events; OnDisable unsubscribes, so purchase results are only handled while the popup is
 * visible. ExitBuy animates the panel out and then deactivates the object, which triggers
 * OnDisable.
 */
using UnityEngine;

public class BuyCharracter : MonoBehaviour {

	public static BuyCharracter inst;
	public enum PopupArea
	{
		Char,Pack
	}

	public CharracterSelection CharSelect;
	public BasicButton CloseButton;
	public BasicButton BuyItemButton,BuyMinButton,BuyMedButton,BuyMaxButton,btnChar,btnPack,btnBuyPack;
	[HideInInspector]public bool CanInteractuate;
	private bool closedButton;
	[HideInInspector]public bool ReturnToModule;
	public GameObject center,bg,purchasesBg,charArea,packArea;
	public Transform areaCenter;
	/// <summary>
	/// Target scale for the grow-in animation in OnEnable; it stays the default zero vector until
	/// Setup runs.
	/// </summary>
	private Vector3 scale;
	/// <summary>
	/// Index of the suggested pack to offer; any value above -1 shows the tab buttons and opens on
	/// the pack area.
	/// </summary>
	public static int currentPackage =-1;
	/// <summary>
	/// Product checked by IsInPackage against the four pack content lists when an unmatched product
	/// is bought.
	/// </summary>
	public static string megatron = string.Empty;
	public TextMesh pricePack;
	private string PackID=string.Empty;
	public void Setup () {
		inst = this;
		scale = center.transform.localScale;
		// Widens or narrows only the x scale for the screen shape. At 1920x1080 the factor is
		// 0.5625/0.6667 = 0.84375; at 1080x1920 it is 0.75/0.5625 = 1.333.
		if(Screen.height<Screen.width)
		{
			float ScaleFactor = 0.6666667f;
			float ProportionFactor = (float)Screen.height/(float)Screen.width;
			scale.x *= ProportionFactor/ScaleFactor;
		}else
		{
			float ScaleFactor = 0.75f;
			float ProportionFactor = (float)Screen.width/(float)Screen.height;
			scale.x *= ScaleFactor/ProportionFactor;
		}
		center.transform.localScale = scale;
		btnChar.onClick+=delegate() { ChangeArea(PopupArea.Char);};
		btnPack.onClick+=delegate() { ChangeArea(PopupArea.Pack);};
		// Setting closedButton lets OnDisable give control back to OptionsController only when the
		// popup was closed this way.
		CloseButton.onClick+=delegate() {
			if(ParentalControl.interactuate)return;
			if(!CanInteractuate)return;
			closedButton = true;
			CanInteractuate = false;
			ExitBuy();
			GA.API.Design.NewEvent("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":Cerrar");
			if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":AbrioCompra");}
		};
		BuyItemButton.onClick+=delegate() {
			if(ParentalControl.interactuate)return;
			if(!CanInteractuate)return;
			CongratulationsAppears();
		};
		BuyMinButton.onClick+=delegate() {
			if(ParentalControl.interactuate)return;
			if(!CanInteractuate)return;
			// The overlay shown here is hidden again by blackApear when ParentalControl hides, by
			// Fail, or by CatchTransactionValue.
			ParentalControl.OnHiding+=blackApear;
			purchasesBg.SetActive(true);
			ParentalControl.Show("com.elrador.cnrace.dmpk0001");
		};
		BuyMedButton.onClick+=delegate() {
			if(ParentalControl.interactuate)return;
			if(!CanInteractuate)return;
			ParentalControl.OnHiding+=blackApear;
			purchasesBg.SetActive(true);
			ParentalControl.Show("com.elrador.cnrace.dmpk002");
		};
		BuyMaxButton.onClick+=delegate() {
			if(ParentalControl.interactuate)return;
			if(!CanInteractuate)return;
			ParentalControl.OnHiding+=blackApear;
			purchasesBg.SetActive(true);
			ParentalControl.Show("com.elrador.cnrace.dmpk003");
		};
		btnBuyPack.onClick+=delegate() {
			ParentalControl.OnHiding+=blackApear;
			purchasesBg.SetActive(true);
			ParentalControl.Show(PackID);
		};
		ChangeArea(PopupArea.Char);
	}
	private void blackApear(){purchasesBg.SetActive(false);}
	/// <summary>
	/// The chosen tab scales to 1.25 times its resting size (the character tab rests at 0.88, so it
	/// grows to 1.1) while the other tab returns to rest.
	/// </summary>
	public void ChangeArea(PopupArea zone)
	{
		if(zone.Equals(PopupArea.Char))
		{
			charArea.SetActive(true);	
			packArea.SetActive(false);

			iTween.ScaleTo(btnChar.gameObject,iTween.Hash(
				"scale",(Vector3.one*0.88f)*1.25f,
				"time",0.25f));
			iTween.ScaleTo(btnPack.gameObject,iTween.Hash(
				"scale",Vector3.one,
				"time",0.25f));
		}else
		{
			charArea.SetActive(false);	
			packArea.SetActive(true);

			iTween.ScaleTo(btnChar.gameObject,iTween.Hash(
				"scale",Vector3.one*0.88f,
				"time",0.25f));
			iTween.ScaleTo(btnPack.gameObject,iTween.Hash(
				"scale",(Vector3.one)*1.25f,
				"time",0.25f));
		}
	}
	void OnEnable()
	{
		OptionsController.canInteractuate = false;
		closedButton = false;
		CatchAllValues();
		// Starts from zero scale and a transparent background, then grows to the stored scale and
		// fades the background to 0.75 alpha over 0.25 s.
		center.transform.localScale = Vector3.zero;
		bg.renderer.material.color = new Color(0,0,0,0);
		iTween.ColorTo(bg,iTween.Hash(
			"a",0.75f,
			"time",0.25f));
		iTween.ScaleTo(center,iTween.Hash(
			"scale",scale,
			"islocal",true,
			"easetype",iTween.EaseType.spring,
			"time",0.25f));
		CanInteractuate = true;
		GA.API.Design.NewEvent("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":AbrioCompra");
		if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":AbrioCompra");}
		IM.Manager.OpenStore.block = true;
		btnChar.gameObject.SetActive(currentPackage>-1?true:false);
		btnPack.gameObject.SetActive(currentPackage>-1?true:false);
		if(currentPackage>-1)
		{
			// Only the child whose index equals currentPackage stays active; with fewer children
			// than that index, none is shown.
			Transform packs = packArea.transform.FindChild("SugeredPacks");
			for(int c=0;c<packs.childCount;c++)
			{
				if(c==currentPackage)
				{
					packs.GetChild(c).gameObject.SetActive(true);
				}else
				{
					packs.GetChild(c).gameObject.SetActive(false);
				}
			}
			// An index outside 0 to 3 leaves PackID as it was from an earlier opening.
			switch(currentPackage)
			{
			case 0: PackID = "com.elrador.cnrace.adventuretimepack";break;
			case 1: PackID = "com.elrador.cnrace.ben10pack";break;
			case 2: PackID = "com.elrador.cnrace.gumballpack";break;
			case 3: PackID = "com.elrador.cnrace.regularshowpack";break;
			}
		
			// The price is looked up only when prices have been loaded; the dictionary index
			// expects PackID to be one of its keys.
			if(Money.InAppPrices.Count>0)
			{
				pricePack.text = Money.InAppPrices[PackID];
			}
			areaCenter.localPosition =Vector3.zero;
			ChangeArea(PopupArea.Pack);
		}else
		{
			areaCenter.localPosition = (Vector3.up)*0.25f;
			ChangeArea(PopupArea.Char);
		}
		GoogleIABManager.purchaseSucceededEvent += CatchTransactionValue; 
		GoogleIABManager.purchaseFailedEvent += Fail; 
	}
	void OnDisable()
	{
		if(closedButton)OptionsController.canInteractuate = true;
		IM.Manager.OpenStore.block = false;
		GoogleIABManager.purchaseSucceededEvent -= CatchTransactionValue; 
		GoogleIABManager.purchaseFailedEvent -= Fail; 
	}
	/// <summary>
	/// Hides the purchase overlay before reporting the failure so the popup is usable again.
	/// </summary>
	private void Fail(string error,int fire=0)
	{
		blackApear();
		IM.ShowPopUp(PopUpBasic.PredefMessage.BuyFailed);
	}
	/// <summary>
	/// Fills labels by child name under areaCenter; children with other names are left as they are.
	/// </summary>
	private void CatchAllValues()
	{
		foreach(Transform child in areaCenter)
		{
			if(child.name=="MyMoney")
			{
				child.FindChild("Money").GetComponent<TextMesh>().text =Money.GameMoney.ToString();
			}else	if(child.name=="Price")
			{
				child.GetComponent<TextMesh>().text =CharSelect.lastChar.price;
			}else if(child.name=="CharIMG")
			{
				SpriteRenderer selectedItem = child.GetComponent<SpriteRenderer>();
				if(selectedItem.sprite!=null)
				{
					// The previous sprite is unloaded before the new character image is loaded
					// into its place.
					Resources.UnloadAsset(selectedItem.sprite);
				}
				selectedItem.sprite=Resources.Load("Textures/CharactersInterface/"+CharSelect.lastChar.name+"_3",typeof(Sprite))as Sprite; 
			}
		}
	}
	/// <summary>
	/// Returns true on the first pack content list containing megatron, false if none does.
	/// </summary>
	private bool IsInPackage()
	{
		foreach(string ID in Money.AdventureTimeContent)
		{
			if(ID.Equals(megatron))
			{
				return true;
			}
		}
		foreach(string ID in Money.Ben10Content)
		{
			if(ID.Equals(megatron))
			{
				return true;
			}
		}
		foreach(string ID in Money.GumballContent)
		{
			if(ID.Equals(megatron))
			{
				return true;
			}
		}
		foreach(string ID in Money.RegularShowContent)
		{
			if(ID.Equals(megatron))
			{
				return true;
			}
		}
		return false;
	}
	private void CatchTransactionValue(GooglePurchase Transaction)
	{
		int LabelValue = 0;
		string money = string.Empty;
		// Coin and diamond packs only set the analytics value and show the success popup; any
		// other product counts as a pack, unlocks the character only if megatron is in one of the
		// packs, and closes the popup after 0.25 s.
		switch(Transaction.productId)
		{
			case "com.elrador.cnrace.cnpk001":
			{
				money = "Coins";
				LabelValue=5000; 
				IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
				break;
			}case "com.elrador.cnrace.cnpk002":
			{
				money = "Coins";
				LabelValue=12000;
				IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
				break;
			}case "com.elrador.cnrace.cnpk003":
			{
				money = "Coins";
				LabelValue=25000;
				IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
				break;}
			case "com.elrador.cnrace.dmpk0001":
			{
				money = "Diamonds";
				LabelValue =1000;
				IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
				break;
			}case "com.elrador.cnrace.dmpk002":
			{
				money = "Diamonds";
				LabelValue =2000;
				IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
				break;
			}case "com.elrador.cnrace.dmpk003":
			{
				money = "Diamonds";
				LabelValue=3000;
				IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
				break;
			}
			default:
			{
				if(IsInPackage())
				{
					CharSelect.UnlockCharacterSeed();
				}
				Invoke("ExitBuy",0.25f);	
				break;
			}
		}
		// Every product, matched or not, reaches these steps: quantities are added, headers
		// refreshed and the overlay hidden.
		CanInteractuate = false;
		Money.AddQuantity(Transaction.productId);
		GA.API.Design.NewEvent("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":Store",LabelValue);
		GoogleAnalytics.instance.LogScreen("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":AbrioCompra");
		Money.HeaderMoney(IM.Manager.money);
		Money.HeaderDiamonds(IM.Manager.diamonds);
		blackApear();
	}
	private void CongratulationsAppears()
	{
		CanInteractuate=false;
		// The price comes from the label filled by CatchAllValues; int.Parse throws if that text
		// is not a whole number.
		int price =int.Parse(areaCenter.FindChild("Price").GetComponent<TextMesh>().text);
		
		// With 150 diamonds and a price of 100, the buy goes through and leaves 50, which are
		// saved and shown in the header.
		if(Money.GameDiamonds>=price)
		{
			Money.GameDiamonds-=price;
			Money.SaveDiamonds();
			Money.HeaderDiamonds(IM.Manager.diamonds);
			IM.ShowPopUp(PopUpBasic.PredefMessage.Congratulations);
			
			int GetCollected;
			// The collected count starts at 9 when unset, and the achievement is reported when it
			// reaches exactly 96.
			GetCollected = GhostPrefs.GetInt("Collected",9);
			GetCollected++;
			GhostPrefs.SetInt("Collected", GetCollected);
			if(GhostPrefs.GetInt("Collected",9)==96)
			{ GooglePlayAchievements.ReportAchievement("YOUR_COLLECTOR_ACHIEVEMENT_ID",100);}
			CharSelect.UnlockCharacterSeed();
			Invoke("ExitBuy",0.25f);
			GA.API.Design.NewEvent("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":Compro");
			if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar","Jake")+":AbrioCompra");}
		}else
		{
			IM.ShowPopUp(PopUpBasic.PredefMessage.NoDiamonds);
		}
	}
	public void ExitBuy()
	{
		iTween.ScaleTo(center,iTween.Hash(
			"scale",Vector3.zero,
			"islocal",true,
			"time",0.25f));
		iTween.ColorTo(bg,iTween.Hash(
			"a",0,
			"time",0.25f));
		// The delay equals the 0.25 s tweens, so the object is deactivated once the shrink and
		// fade have finished.
		Invoke("Unactivate",0.25f);
	}
	private void Unactivate()
	{
		gameObject.SetActive(false);
	}
}
