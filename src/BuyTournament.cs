/*
 * Runs a pop-up that sells entry to a tournament cup for in-game diamonds and offers diamond packs
 * when the player is short. Setup must run once to set the shared inst and the aspect-corrected
 * scale before the static Show stores the cup, activates the object and animates it in. Button and
 * billing handlers are attached in OnEnable and removed in OnDisable, so they are live only while
 * the pop-up is active. Hide animates it out and Die deactivates it after 0.25 s.
 */
using UnityEngine;

public class BuyTournament : MonoBehaviour {
	
	/// <summary>
	/// Shared instance used by the static Show; null until Setup runs.
	/// </summary>
	private static BuyTournament inst;
	private CupFrame CurrentCup;

    public BasicButton btnClose;
	public BasicButton btnDiamonds1, btnDiamonds2, btnDiamonds3, btnBuy;
	public Renderer imageTournament;

	public TextMesh value;

	public Transform center, bg;

	Vector3 scale;

	bool Showing;

	int price;

	public void Setup()
	{
		inst = this;
		inst.scale = inst.center.transform.localScale;
		
		// Same width correction as the store pop-up: portrait screens target 3:4 and other screens
		// 2:3.
		if(Screen.height > Screen.width){
			float aspect = (3f/4f);
			float currentRatio = (float) Screen.width/(float) Screen.height;
			inst.scale.x*=(aspect/currentRatio);
		}
		else{
			float aspect = (2f/3f);
			float currentRatio = (float) Screen.height/(float) Screen.width;
			inst.scale.x*=(currentRatio/aspect);
		}
		
		center.transform.localScale = scale;
	}

	void OnEnable()
	{
		btnBuy.onClick += BuyNewTournament;
		btnDiamonds1.onClick += BuyDiamonds1;
		btnDiamonds2.onClick += BuyDiamonds2;
		btnDiamonds3.onClick += BuyDiamonds3;
		btnClose.onClick += Hide;

		// Blocks the store button while this pop-up is open; OnDisable releases it.
		IM.Manager.OpenStore.block = true;

		GoogleIABManager.purchaseSucceededEvent += CatchTransactionValue;
		GoogleIABManager.purchaseFailedEvent += Fail;
	}

	void OnDisable()
	{
		btnBuy.onClick -= BuyNewTournament;
		btnDiamonds1.onClick -= BuyDiamonds1;
		btnDiamonds2.onClick -= BuyDiamonds2;
		btnDiamonds3.onClick -= BuyDiamonds3;
		btnClose.onClick -= Hide;

		IM.Manager.OpenStore.block = false;

		GoogleIABManager.purchaseSucceededEvent -= CatchTransactionValue;
		GoogleIABManager.purchaseFailedEvent -= Fail;
	}

	public static void Show(CupFrame NewCup, Texture image)
	{
		inst.CurrentCup = NewCup;
		inst.gameObject.SetActive(true);
		inst.Showing = false;

		inst.center.transform.localScale = Vector3.zero;
		inst.bg.renderer.material.color = new Color(0f,0f,0f,0f);
		inst.imageTournament.material.mainTexture = image;
		// Sizes the image at 125 pixels per unit, so a 250x125 texture gives a 2 by 1 quad.
		inst.imageTournament.transform.localScale = new Vector3 (image.width / 125f, image.height / 125f, 1f);

		iTween.ScaleTo(inst.center.gameObject,iTween.Hash("scale",inst.scale,"time",0.5f,"easetype",iTween.EaseType.easeOutBounce,"islocal",true));
		iTween.ColorTo(inst.bg.gameObject,iTween.Hash("a",0.5f,"time",0.5f));

		SwipeCupControl.BlockSwipe = true;
	}

	void BuyNewTournament()
	{
		// The cost is read from the label, so the label must hold a plain integer or int.Parse
		// throws. With 40 diamonds and a cost of 30, 10 remain and the cup id plus "-Unlocked" is
		// stored as 1. Hide then waits 1.5 s.
		price = int.Parse(inst.value.text);

		if(Money.GameDiamonds >= price){
			Money.GameDiamonds -= price;
			Money.SaveDiamonds();

			Money.HeaderDiamonds(IM.Manager.diamonds);
            GhostPrefs.SetInt(inst.CurrentCup.Data.id + "-Unlocked", 1);
            Showing = true;

            IM.ShowPopUp(PopUpBasic.PredefMessage.Congratulations);

			Invoke ("Hide", 1.5f);
		}
		else{

            IM.ShowPopUp(PopUpBasic.PredefMessage.NoDiamonds);
		}
	}

	/// <summary>
	/// These go straight to ParentalControl.Show because OnEnable has already attached the billing
	/// handlers.
	/// </summary>
	void BuyDiamonds1(){ ParentalControl.Show ("com.elrador.cnrace.dmpk0001"); }
	void BuyDiamonds2(){ ParentalControl.Show ("com.elrador.cnrace.dmpk002"); }
	void BuyDiamonds3(){ ParentalControl.Show ("com.elrador.cnrace.dmpk003"); }

	void Hide()
	{
		iTween.ScaleTo(center.gameObject,iTween.Hash("scale",Vector3.zero,"time",0.25f,"easetype",iTween.EaseType.easeOutBounce,"islocal",true));
		iTween.ColorTo(bg.gameObject,iTween.Hash("a",0,"time",0.25f));

		// The IsInvoking check stops double taps from scheduling Die twice.
		if(!IsInvoking("Die"))
			Invoke ("Die", 0.25f);
	}

	void Die(){

		SwipeCupControl.BlockSwipe = false;
		inst.gameObject.SetActive(false);
	}

	void Fail(string error, int fire = 0)
	{
        IM.ShowPopUp(PopUpBasic.PredefMessage.BuyFailed);
	}

	void CatchTransactionValue(GooglePurchase Transaction){
		
		// Price is only the analytics value for the product, not diamonds charged. An unlisted id
		// leaves Type empty and Price 0 but is still credited.
		int Price = 0;
		string Type = string.Empty;
		switch (Transaction.productId)
		{	
		case "com.elrador.cnrace.cnpk001": Type = "Coins";	Price = 5000; break;
		case "com.elrador.cnrace.cnpk002": Type = "Coins";	Price = 12000; break;
		case "com.elrador.cnrace.cnpk003": Type = "Coins"; Price = 25000; break;
		case "com.elrador.cnrace.dmpk0001": Type = "Diamonds"; Price = 1000; break;
		case "com.elrador.cnrace.dmpk002": Type = "Diamonds"; Price = 2000; break;
		case "com.elrador.cnrace.dmpk003": Type = "Diamonds"; Price = 3000; break;
		}
		
		Money.AddQuantity (Transaction.productId);

		// Both analytics names include the stored selected character, with a default name when
		// none is saved.
		GA.API.Design.NewEvent ("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar", "Jake")+":Store", Price);
		
		GoogleAnalytics.instance.LogScreen ("Torneo:Personajes:"+GhostPrefs.GetString("SelectedChar", "Jake")+":Store:"+Type);

		Money.HeaderMoney(IM.Manager.money);
		Money.HeaderDiamonds(IM.Manager.diamonds);
        IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
	}
}
