/*
 * Shows and drives the popup for buying the vehicle part currently presented by CustomPart, paid
 * with coins, and for buying coin packs. Awake corrects the panel's x scale for the screen shape
 * once; OnEnable copies price and image from CustomPart.PresentItem, animates the panel in, logs
 * the opening by part type and subscribes to the billing events, which OnDisable removes. Update
 * reads mouse releases through RayImpact and dispatches to the coin pack purchases, closing, or
 * CongratulationsAppears. A successful buy reports to IM.BuyIten and later calls BuyAction, which
 * applies the part to the vehicle according to the camera phase.
 */
using UnityEngine;

public class BuyElement : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the last instance awakened.
	/// </summary>
	public static BuyElement inst;
	public enum BuyPart
	{
		None,CHS,ESC,WHL
	}

	[HideInInspector]public BuyPart ThisPart;
	public Camera MyCam;
	public Collider CloseButton,BuyItemButton,BuyMinButton,BuyMedButton,BuyMaxButton;
	[HideInInspector]public bool CanInteractuate;
	private bool closedButton;
	[HideInInspector]public bool ReturnToModule;
	/// <summary>
	/// Third underscore-separated token of the presented item's name, set by CatchAllValues and
	/// used in every analytics event.
	/// </summary>
	private string partName;
	void Awake () {
		inst = this;
		Vector3 scale = transform.localScale;
		// Same correction as the character popup: at 1920x1080 the x scale is multiplied by
		// 0.84375, at 1080x1920 by about 1.333.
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
		transform.localScale = scale;
	}
	void OnEnable()
	{
		// Must run first, because the analytics events below use the partName it sets.
		CatchAllValues();
		OptionsController.canInteractuate = false;
		closedButton = false;
		// Captures the aspect-corrected scale before zeroing it, so the spring animation returns
		// to that size.
		Vector3 normalScale = transform.localScale;
		transform.localScale = Vector3.zero;
		iTween.ColorTo(gameObject,iTween.Hash(
			"a",1,
			"time",0.25f));
		// Stops any tween still running on BG before fading it to half alpha.
		iTween.Stop(transform.FindChild("BG").gameObject);
		iTween.ColorTo(transform.FindChild("BG").gameObject,iTween.Hash(
			"a",0.5f,
			"time",0.25f));
		iTween.ScaleTo(gameObject,iTween.Hash(
			"scale",normalScale,
			"islocal",true,
			"easetype",iTween.EaseType.spring,
			"time",0.25f));
		CanInteractuate = true;
		// A part type other than these three logs no opening event.
		switch(CustomPart.PartType)
		{
		case CustomPart.TypeOf.Chasis:
			{
				GA.API.Design.NewEvent("Torneo:Customizar:Chasis:"+partName+":AbrioCompra");
				if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Chasis:"+partName+":AbrioCompra");}
				break;
			}
		case CustomPart.TypeOf.Escape:
			{
				GA.API.Design.NewEvent("Torneo:Customizar:Mofles:"+partName+":AbrioCompra");
				if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Mofles:"+partName+":AbrioCompra");}
				break;
			}
		case CustomPart.TypeOf.Wheels:
			{
				GA.API.Design.NewEvent("Torneo:Customizar:Ruedas:"+partName+":AbrioCompra");
				if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Ruedas:"+partName+":AbrioCompra");}
				break;
			}
		}
		IM.Manager.OpenStore.block = true;
		GoogleIABManager.purchaseSucceededEvent += CatchTransactionValue; 
		GoogleIABManager.purchaseFailedEvent += Fail; 
	}
	void OnDisable()
	{
		// OptionsController regains control only if the popup was closed with its close button.
		if(closedButton)
			OptionsController.canInteractuate = true;
		IM.Manager.OpenStore.block = false;
		GoogleIABManager.purchaseSucceededEvent -= CatchTransactionValue; 
		GoogleIABManager.purchaseFailedEvent -= Fail; 
	}
	/// <summary>
	/// Unlike the character popup, no overlay is hidden here; only the failure popup appears.
	/// </summary>
	private void Fail(string error,int fire=0)
	{
		IM.ShowPopUp(PopUpBasic.PredefMessage.BuyFailed);
	}
	private void CatchAllValues()
	{
		foreach(Transform child in transform)
		{
			if(child.name=="MyMoney")
			{
				child.FindChild("Money").GetComponent<TextMesh>().text =Money.GameMoney.ToString();
			}else	if(child.name=="Price")
			{
				child.GetComponent<TextMesh>().text =CustomPart.PresentItem.FindChild("PriceBoxItems").FindChild("PriceTextChar").GetComponent<TextMesh>().text;
			}else if(child.name=="ItemIMG")
			{
				// An item named "A_B_C" loads texture "Items/B" and yields partName "C"; a name
				// with fewer than three tokens throws an index error.
				string[] IMGName = CustomPart.PresentItem.name.Split('_');
				child.renderer.material.mainTexture = Resources.Load("Items/"+IMGName[1],typeof(Texture2D))as Texture2D;
				child.renderer.material.shader = CustomPart.PresentItem.renderer.material.shader;
				Texture texture = child.renderer.material.mainTexture;
				// Keeps the image's aspect ratio: a 256x128 texture at x scale 2 gets y scale
				// 128/256*2 = 1.
				child.localScale = new Vector3(child.localScale.x,(float)texture.height/(float)texture.width*child.localScale.x,1);
			}
		}
		partName = CustomPart.PresentItem.name.Split('_')[2];
	}
	void Update () {
		// Input is ignored entirely while the parental control prompt is interactive.
		if(ParentalControl.interactuate)return;
		if (Input.GetMouseButtonUp(0) &&CanInteractuate){
			// The pack and close checks are an else-if chain, so at most one of them acts per
			// release; the item button is tested separately afterwards.
			if(RayImpact(BuyMinButton))
			{
				// Coin packs go straight to the parental control prompt, with no overlay as in the
				// character popup.
				ParentalControl.Show("com.elrador.cnrace.cnpk001");
			}else if(RayImpact(BuyMedButton))
			{
				ParentalControl.Show("com.elrador.cnrace.cnpk002");
			}else if(RayImpact(BuyMaxButton))
			{
				ParentalControl.Show("com.elrador.cnrace.cnpk003");
			}else if(RayImpact(CloseButton))
			{
				CanInteractuate = false;
				closedButton = true;
				iTween.ColorTo(gameObject,iTween.Hash(
					"a",0,
					"time",0.25f));
				Invoke("Unactivate",0.25f);
				// IM.BuyIten is told null when the popup closes without a purchase.
				if(IM.BuyIten!=null)IM.BuyIten(null);
				switch(CustomPart.PartType)
				{
				case CustomPart.TypeOf.Chasis:
					{
						GA.API.Design.NewEvent("Torneo:Customizar:Chasis:"+partName+":Cerrar");
						if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Chasis:"+partName+":Cerrar");}
						break;
					}
				case CustomPart.TypeOf.Escape:
					{
						GA.API.Design.NewEvent("Torneo:Customizar:Mofles:"+partName+":Cerrar");
						if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Mofles:"+partName+":Cerrar");}
						break;
					}
				case CustomPart.TypeOf.Wheels:
					{
						GA.API.Design.NewEvent("Torneo:Customizar:Ruedas:"+partName+":Cerrar");
						if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Ruedas:"+partName+":Cerrar");}
						break;
					}
				}
			}
			
			
			if(RayImpact(BuyItemButton))
			{
				CongratulationsAppears();
			}
		}
	}
	private void CongratulationsAppears()
	{
		// int.Parse throws if the item's price label is not a whole number; interaction is turned
		// off before the balance check.
		int price =int.Parse(CustomPart.PresentItem.FindChild("PriceBoxItems").FindChild("PriceTextChar").GetComponent<TextMesh>().text);
		CanInteractuate=false;
		if(Money.GameMoney>=price)
		{
			Money.GameMoney-=price;
			Money.SaveMoney();
			Money.HeaderMoney(IM.Manager.money);
			IM.ShowPopUp(PopUpBasic.PredefMessage.Congratulations);
			string[] IMGName = CustomPart.PresentItem.name.Split('_');
			// Marks the item owned under the second name token, the same key used to load its
			// image.
			GhostPrefs.SetInt(IMGName[1],1);
			int GetCollected;
			GetCollected = GhostPrefs.GetInt("Collected",9);
			GetCollected++;
			GhostPrefs.SetInt("Collected", GetCollected);
			// The customizer achievement is reported only when the stored wheels, chassis and
			// exhaust all differ from the "-001" values.
			if(GhostPrefs.GetString("MyWheels",null)!="WHL-001"&&GhostPrefs.GetString("MyChasis",null)!="CHS-001"&&GhostPrefs.GetString("MyEscape",null)!="ESC-001")
			{ GooglePlayAchievements.ReportAchievement("YOUR_CUSTOMIZER_ACHIEVEMENT_ID",100);}
			if(GhostPrefs.GetInt("Collected",9)==96)
			{ GooglePlayAchievements.ReportAchievement("YOUR_COLLECTOR_ACHIEVEMENT_ID",100);}
			// Re-enables the item's collider and hides its price box so the bought item can be
			// selected directly.
			CustomPart.PresentItem.collider.enabled = true;
			CustomPart.PresentItem.FindChild("PriceBoxItems").gameObject.SetActive(false);
			// BuyAction runs after 1 s, and IM.BuyIten receives the item key right away.
			Invoke("BuyAction",1f);
			if(IM.BuyIten!=null)IM.BuyIten(IMGName[1]);
			switch(CustomPart.PartType)
			{
			case CustomPart.TypeOf.Chasis:
				{
					GA.API.Design.NewEvent("Torneo:Customizar:Chasis:"+partName+":Compro");
					if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Chasis:"+partName+":Compro");}
					break;
				}
			case CustomPart.TypeOf.Escape:
				{
					GA.API.Design.NewEvent("Torneo:Customizar:Mofles:"+partName+":Compro");
					if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Mofles:"+partName+":Compro");}
					break;
				}
			case CustomPart.TypeOf.Wheels:
				{
					GA.API.Design.NewEvent("Torneo:Customizar:Ruedas:"+partName+":Compro");
					if(GoogleAnalytics.instance!=null){GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Ruedas:"+partName+":Compro");}
					break;
				}
			}
		}else
		{
			// IM.BuyIten gets null here as well, just as when the popup is closed.
			IM.ShowPopUp(PopUpBasic.PredefMessage.NoMoney);
			if(IM.BuyIten!=null)IM.BuyIten(null);
		}
	}
	private void CatchTransactionValue(GooglePurchase Transaction)
	{
		int LabelValue = 0;
		string money = string.Empty;
		// LabelValue feeds only the analytics events; an unmatched product leaves it at 0 and
		// money empty.
		switch(Transaction.productId)
		{
			case "com.elrador.cnrace.cnpk001":
			{
				money = "Coins";
				LabelValue=5000; 
				break;
			}case "com.elrador.cnrace.cnpk002":
			{
				money = "Coins";
				LabelValue=12000;
				break;
			}case "com.elrador.cnrace.cnpk003":
			{
				money = "Coins";
				LabelValue=25000;
				break;}
			case "com.elrador.cnrace.dmpk0001":
			{
				money = "Diamonds";
				LabelValue =1000;
				break;
			}case "com.elrador.cnrace.dmpk002":
			{
				money = "Diamonds";
				LabelValue =2000;
				break;
			}case "com.elrador.cnrace.dmpk003":
			{
				money = "Diamonds";
				LabelValue=3000;
				break;
			}
		}
		CanInteractuate = false;
		Money.AddQuantity(Transaction.productId);
		switch(CustomPart.PartType)
		{
		case CustomPart.TypeOf.Chasis:
			{
				GA.API.Design.NewEvent("Torneo:Customizar:Chasis:"+partName+":Store",LabelValue);
				GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Chasis:"+partName+":Store:"+money);
				break;
			}
		case CustomPart.TypeOf.Escape:
			{
				GA.API.Design.NewEvent("Torneo:Customizar:Mofles:"+partName+":Store",LabelValue);
				GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Mofles:"+partName+":Store:"+money);
				break;
			}
		case CustomPart.TypeOf.Wheels:
			{
				GA.API.Design.NewEvent("Torneo:Customizar:Ruedas:"+partName+":Store",LabelValue);
				GoogleAnalytics.instance.LogScreen("Torneo:Customizar:Ruedas:"+partName+":Store:"+money);
				break;
			}
		}
		Money.HeaderMoney(IM.Manager.money);
		Money.HeaderDiamonds(IM.Manager.diamonds);
		// The success popup is shown for every product, matched or not.
		IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
	}
	/// <summary>
	/// In a buy phase the part is applied to the vehicle's first child and recorded as the current
	/// part, the price box fades and loses its collider, and the popup fades without being
	/// deactivated here. Any other phase also fades the item back in and deactivates the popup
	/// after 0.25 s.
	/// </summary>
	public void BuyAction()
	{
		if(CameraBehaviour.State==CameraBehaviour.Phase.BuyChasis)
		{
			CustomizeVehicle.Chasis(CameraBehaviour.Vehicle.GetChild(0),CustomPart.CustomizedPart,true,false);
			CustomizeVehicle.CatchOldChasis(CameraBehaviour.Vehicle.GetChild(0));
			GameObject box = CustomPart.PresentItem.FindChild("PriceBoxItems").gameObject;
			box.collider.enabled = false;
			iTween.ColorTo(box,iTween.Hash(
				"a",0,
				"time",0.25f));

			box.collider.enabled = false;
			CanInteractuate = false;
			iTween.ColorTo(gameObject,iTween.Hash(
				"a",0,
				"time",0.25f));
		}else if(CameraBehaviour.State==CameraBehaviour.Phase.BuyWheels)
		{
			CustomizeVehicle.Wheels(CameraBehaviour.Vehicle.GetChild(0),CustomPart.CustomizedPart,true);
			CustomizeVehicle.CatchOldWheels(CameraBehaviour.Vehicle.GetChild(0));
			GameObject box = CustomPart.PresentItem.FindChild("PriceBoxItems").gameObject;
			box.collider.enabled = false;
			iTween.ColorTo(box,iTween.Hash(
				"a",0,
				"time",0.25f));

			box.collider.enabled = false;
			CanInteractuate = false;
			iTween.ColorTo(gameObject,iTween.Hash(
				"a",0,
				"time",0.25f));
		}else if(CameraBehaviour.State==CameraBehaviour.Phase.BuyEscape)
		{
			CustomizeVehicle.Escape(CameraBehaviour.Vehicle.GetChild(0),CustomPart.CustomizedPart,true);
			CustomizeVehicle.CatchOldEscape(CameraBehaviour.Vehicle.GetChild(0));
			GameObject box = CustomPart.PresentItem.FindChild("PriceBoxItems").gameObject;
			box.collider.enabled = false;
			iTween.ColorTo(box,iTween.Hash(
				"a",0,
				"time",0.25f));

			box.collider.enabled = false;
			CanInteractuate = false;
			iTween.ColorTo(gameObject,iTween.Hash(
				"a",0,
				"time",0.25f));
		}else
		{
			GameObject box = CustomPart.PresentItem.FindChild("PriceBoxItems").gameObject;
			box.collider.enabled = false;
			iTween.ColorTo(box,iTween.Hash(
				"a",0,
				"time",0.25f));
			box.collider.enabled = false;
			iTween.ColorTo(CustomPart.PresentItem.gameObject,iTween.Hash(
				"a",1,
				"time",0.25f));
			CanInteractuate = false;
			iTween.ColorTo(gameObject,iTween.Hash(
				"a",0,
				"time",0.25f));
			Invoke("Unactivate",0.25f);
		}
	}
	private void Unactivate()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// True only when Mouse reports this collider hit first and Mouse.GetTouch.distPosMag is below
	/// 30; each hit also punches the button's scale and plays the button sound.
	/// </summary>
	private bool RayImpact (Collider _Col)
	{
		if(Mouse.hasCollidedFirst(_Col)&&Mouse.GetTouch.distPosMag<30)
		{
			iTween.PunchScale(_Col.gameObject,iTween.Hash("x",0.5f,"y",0.5f,"islocal",true));
			PlaySound.Play("ButtonGeneric");
			return true;
		}
		return false;
	}
}
