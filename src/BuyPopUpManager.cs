/*
 * Runs the in-game store pop-up, which has three tabs (coins, diamonds, packs) and connects button
 * clicks to tab switches, purchase requests and a restore action. SetUp must run first: it fits
 * the panel width to the screen, registers BPM as the shared instance, hooks the buttons and hides
 * the object, and IM.ShowBuyPopUp then reopens it through OnShow. A purchase click passes a
 * product id to ParentalControl.Show after PutEvents attaches billing success and failure
 * handlers, and QuitEvents detaches them again once a result arrives. The PuttedEvents flag keeps
 * those handlers from being attached twice.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BuyPopUpManager : MonoBehaviour {

	/// <summary>
	/// Shared instance, assigned in SetUp; OnShow and OnHide toggle its game object.
	/// </summary>
	public static BuyPopUpManager BPM;

    /// <summary>
    /// Its currentValue picks which entry of CameraButtons the press button fires.
    /// </summary>
    public SwipeCupControl packsSwipe;

	public GameObject AreaDiamonds, AreaCoins, AreaPacks;

    public GameObject CamPacks;
    public Camera PacksCam;

    /// <summary>
    /// Indexes 0 to 3 are the four pack purchase buttons and index 4 is restore; SetUp and Awake
    /// both rely on this order.
    /// </summary>
    public List<BasicButton> CameraButtons = new List<BasicButton>();

    public BasicButton buttonClose;

	public BasicButton btnDiamonds, btnCoins, btnPacks;

	public BasicButton Coins01, Coins02, Coins03;
	public BasicButton Diamonds01, Diamonds02, Diamonds03;

    public BasicButton btnPressPacks;

	/// <summary>
	/// Selected tab; SetUp sets it to Coins after enlarging the coins button, so the tab methods
	/// treat Coins as already selected.
	/// </summary>
	Area StoreArea = Area.Diamonds;
	/// <summary>
	/// Original local scales of the tab buttons, read before any enlargement, plus the
	/// aspect-corrected panel scale that OnShow tweens to.
	/// </summary>
	Vector3 oDiamonds, oCoins, oPacks, scale;

	/// <summary>
	/// True while the billing handlers are attached; checked before each PutEvents call.
	/// </summary>
	bool PuttedEvents=false;

	public Transform center, bg;

	enum Area
	{
		Coins,
		Diamonds,
		Packs
	}

	public void SetUp () {

		scale = center.transform.localScale;
		
		// Only the panel width changes. Portrait targets 3:4, so at 1080x1920 the ratio is 0.5625
		// and x grows by 0.75/0.5625 = 1.33. Landscape and square screens target 2:3 on
		// height/width, so at 1920x1080 x shrinks by 0.5625/0.667 = 0.84, and a square screen
		// gives 1/0.667 = 1.5.
		if(Screen.height > Screen.width){
			float aspect = (3f/4f);
			float currentRatio = (float) Screen.width/(float) Screen.height;
			scale.x*=(aspect/currentRatio);
		}
		else{
			float aspect = (2f/3f);
			float currentRatio = (float) Screen.height/(float) Screen.width;
			scale.x*=(currentRatio/aspect);
		}
		
		center.transform.localScale = scale;
		
		BPM = this;

		// OnShow is only reached through this event, because SetUp ends by deactivating the
		// object.
		IM.ShowBuyPopUp += OnShow;
		buttonClose.onClick += OnClickClose;
		btnCoins.onClick += CoinsMenu;
		btnDiamonds.onClick += DiamondsMenu;
        btnPacks.onClick += PacksMenu;

		Coins01.onClick += OnClickPK01;
		Coins02.onClick += OnClickPK02;
		Coins03.onClick += OnClickPK03;

		Diamonds01.onClick += OnClickDM01;
		Diamonds02.onClick += OnClickDM02;
		Diamonds03.onClick += OnClickDM03;
        
        //Packs

        #region PackPurchaseButtons
        // Pack de Gumball
        CameraButtons[0].onClick += delegate {
            // A stored nonzero flag means the pack is owned, so the click does nothing;
            // Convert.ToBoolean maps any nonzero int to true.
            if (Convert.ToBoolean(GhostPrefs.GetInt("GumballPackStore"))) { return; }

            if (!PuttedEvents) { PutEvents(); }
            ParentalControl.Show("com.elrador.cnrace.gumballpack");
        };

        // Pack de Hora de Aventuras
        CameraButtons[1].onClick += delegate {
            if (Convert.ToBoolean(GhostPrefs.GetInt("AdventureTimePackStore"))) { return; }

            if (!PuttedEvents) { PutEvents(); }
            ParentalControl.Show("com.elrador.cnrace.adventuretimepack");
        };

        // Pack de Muy Muy Toby
        CameraButtons[2].onClick += delegate {
            if (Convert.ToBoolean(GhostPrefs.GetInt("RegularShowPackStore"))) { return; }

            if (!PuttedEvents) { PutEvents(); }
            ParentalControl.Show("com.elrador.cnrace.regularshowpack");
        };

        // Pack de Ben 10
        CameraButtons[3].onClick += delegate {
            if (Convert.ToBoolean(GhostPrefs.GetInt("Ben10PackStore"))) { return; }

            if (!PuttedEvents) { PutEvents(); }
            ParentalControl.Show("com.elrador.cnrace.ben10pack");
        };

        // Pack de Restauracion
        CameraButtons[4].onClick += delegate {
            
            // Restore does nothing, not even a popup, when ExistingPurchases is empty. Each known
            // key either re-sets its stored double flag or calls the matching Money pack method,
            // whose bool result only decides whether to log. Unknown keys are skipped.
            if (Money.ExistingPurchases.Count > 0) {

                foreach (KeyValuePair<string, string> purchase in Money.ExistingPurchases) {
                    switch (purchase.Key) {

                        case "com.elrador.cnrace.doublecoin":
                            GhostPrefs.SetInt("DoubleCoins", 1);
                            Money.DoubleCoins = true;
                            break;

                        case "com.elrador.cnrace.doublediamond":
                            GhostPrefs.SetInt("DoubleDiamonds", 1);
                            Money.DoubleDiamonds = true;
                            break;

                        
                            // PACKS
                        case "com.elrador.cnrace.adventuretimepack":
                            if (Money.AdventureTimePackStore()) { Debug.Log("Adventure Time Pack Restored"); }
                            break;

                        case "com.elrador.cnrace.ben10pack":
                            if (Money.Ben10PackStore()) { Debug.Log("Ben 10 Pack Restored"); }
                            break;

                        case "com.elrador.cnrace.gumballpack":
                            if (Money.GumballPackStore()) { Debug.Log("Gumball Pack Restored"); }
                            break;

                        case "com.elrador.cnrace.regularshowpack":
                            if (Money.RegularShowPackStore()) { Debug.Log("Regular Show Pack Restored"); }
                            break;
                    }
                }
                // The part and character refresh and the header update run only when IM.Manager is
                // set, but the success popup is shown either way.
                if (IM.Manager != null) {
                    
                    foreach (CustomPart part in IM.Manager.partsManager) { part.UnchaseItems(); }
                    
                    IM.Manager.charsManager.UnchaseCharacters();

                    Money.HeaderMoney(IM.Manager.money);
                    Money.HeaderDiamonds(IM.Manager.diamonds);
                }

                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
            }
        };
        #endregion

        // Boton de pulsación del Sorteo de Packs
        btnPressPacks.onClick += delegate {
            // Fires whichever camera button the swipe currently shows, so landing on index 4 runs
            // restore instead of a purchase.
            CameraButtons[packsSwipe.currentValue].onClick();
        };

        // Obtener los factores de escala de los botones
        oDiamonds = btnDiamonds.transform.localScale;
		oCoins = btnCoins.transform.localScale;
		oPacks = btnPacks.transform.localScale;

		btnCoins.transform.localScale*=1.25f;
		StoreArea = Area.Coins;

		// Stays hidden until OnShow.
		BPM.gameObject.SetActive (false);
	}
	
	void Awake()
	{
		// Copies store price strings onto each button's txPrice label by product id. Ids not
		// listed leave their label unchanged, and nothing changes when InAppPrices is empty. Awake
		// runs once per object, so this reflects InAppPrices as it is at that moment.
		if (Money.InAppPrices.Count > 0) {
			
			foreach (KeyValuePair<string, string> price in Money.InAppPrices) {
				switch (price.Key) {	
				case "com.elrador.cnrace.cnpk001":
					Coins01.transform.FindChild ("txPrice").GetComponent<TextMesh> ().text = price.Value;
					break;
				case "com.elrador.cnrace.cnpk002":
					Coins02.transform.FindChild ("txPrice").GetComponent<TextMesh> ().text = price.Value;
					break;
				case "com.elrador.cnrace.cnpk003":
					Coins03.transform.FindChild ("txPrice").GetComponent<TextMesh> ().text = price.Value;
					break;
                    
				case "com.elrador.cnrace.dmpk0001":
					Diamonds01.transform.FindChild ("txPrice").GetComponent<TextMesh> ().text = price.Value;
					break;
				case "com.elrador.cnrace.dmpk002":
					Diamonds02.transform.FindChild ("txPrice").GetComponent<TextMesh> ().text = price.Value;
					break;
				case "com.elrador.cnrace.dmpk003":
					Diamonds03.transform.FindChild ("txPrice").GetComponent<TextMesh> ().text = price.Value;
					break;

                    // PACKS
                case "com.elrador.cnrace.gumballpack":
                    CameraButtons[0].transform.FindChild("txPrice").GetComponent<TextMesh>().text = price.Value;
                    break;

                case "com.elrador.cnrace.adventuretimepack":
                    CameraButtons[1].transform.FindChild("txPrice").GetComponent<TextMesh>().text = price.Value;
                    break;

                case "com.elrador.cnrace.regularshowpack":
                    CameraButtons[2].transform.FindChild("txPrice").GetComponent<TextMesh>().text = price.Value;
                    break;

                case "com.elrador.cnrace.ben10pack":
                    CameraButtons[3].transform.FindChild("txPrice").GetComponent<TextMesh>().text = price.Value;
                    break;
                }
			}
		}
	}

	void OnDestroy()
	{
		buttonClose.onClick -= OnClickClose;
		btnCoins.onClick -= CoinsMenu;
		btnDiamonds.onClick -= DiamondsMenu;
        btnPacks.onClick -= PacksMenu;
        
        Coins01.onClick -= OnClickPK01;
		Coins02.onClick -= OnClickPK02;
		Coins03.onClick -= OnClickPK03;
        
		Diamonds01.onClick -= OnClickDM01;
		Diamonds02.onClick -= OnClickDM02;
		Diamonds03.onClick -= OnClickDM03;

        CameraButtons.Clear();
        // Also detaches billing handlers still attached from an unfinished purchase.
        QuitEvents();
    }

	void OnEnable()
	{
		// Refreshes the coin and diamond headers each time the pop-up becomes active.
		Money.HeaderMoney (IM.Manager.money);
		Money.HeaderDiamonds (IM.Manager.diamonds);
	}

	/// <summary>
	/// Each tab method returns early if its tab is already selected. Otherwise it shows only its
	/// own area, keeps CamPacks active only for packs, and tweens the chosen tab button to 1.25
	/// times its original scale and the others back to their original scale over 0.25 s.
	/// </summary>
	void CoinsMenu()
	{
		if (StoreArea.Equals (Area.Coins))
			return;

		if(!AreaCoins.activeSelf)
			AreaCoins.SetActive(true);
		
		if(AreaDiamonds.activeSelf)
			AreaDiamonds.SetActive (false);

        if (AreaPacks.activeSelf)
            AreaPacks.SetActive(false);

        if (CamPacks.activeSelf)
			CamPacks.SetActive (false);
        
		iTween.ScaleTo(btnCoins.gameObject,iTween.Hash("scale",oCoins*1.25f,"islocal",true,"time",0.25f));
		iTween.ScaleTo(btnDiamonds.gameObject,iTween.Hash("scale",oDiamonds,"islocal",true,"time",0.25f));
		iTween.ScaleTo(btnPacks.gameObject,iTween.Hash("scale",oPacks,"islocal",true,"time",0.25f));
		StoreArea = Area.Coins;
	}

	void DiamondsMenu()
	{
		if (StoreArea.Equals (Area.Diamonds))
			return;
		
		if(AreaCoins.activeSelf)
			AreaCoins.SetActive(false);
		
		if(!AreaDiamonds.activeSelf)
			AreaDiamonds.SetActive (true);

        if (AreaPacks.activeSelf)
            AreaPacks.SetActive(false);

        if (CamPacks.activeSelf)
			CamPacks.SetActive (false);
        
        iTween.ScaleTo(btnCoins.gameObject,iTween.Hash("scale",oCoins,"islocal",true,"time",0.25f));
		iTween.ScaleTo(btnDiamonds.gameObject,iTween.Hash("scale",oDiamonds*1.25f,"islocal",true,"time",0.25f));
		iTween.ScaleTo(btnPacks.gameObject,iTween.Hash("scale",oPacks,"islocal",true,"time",0.25f));
		StoreArea = Area.Diamonds;
	}

    void PacksMenu()
    {
        if (StoreArea.Equals(Area.Packs))
            return;
        
        if (AreaCoins.activeSelf)
            AreaCoins.SetActive(false);

        if (AreaDiamonds.activeSelf)
            AreaDiamonds.SetActive(false);
        
        if (!AreaPacks.activeSelf)
            AreaPacks.SetActive(true);

        if (!CamPacks.activeSelf)
            CamPacks.SetActive(true);
        
        iTween.ScaleTo(btnCoins.gameObject, iTween.Hash("scale", oCoins, "islocal", true, "time", 0.25f));
        iTween.ScaleTo(btnDiamonds.gameObject, iTween.Hash("scale", oDiamonds, "islocal", true, "time", 0.25f));
        iTween.ScaleTo(btnPacks.gameObject, iTween.Hash("scale", oPacks*1.25f, "islocal", true, "time", 0.25f));
        StoreArea = Area.Packs;
    }

	void PutEvents()
	{
		// Also makes ParentalControl.OnHiding call QuitEvents, so the billing handlers are dropped
		// when the parental screen hides as well as when a result arrives.
		PuttedEvents = true;
		GoogleIABManager.purchaseSucceededEvent += CatchTransactionValue;
		GoogleIABManager.purchaseFailedEvent += Fail;
		ParentalControl.OnHiding += QuitEvents;
	}
	
	void QuitEvents()
	{
		PuttedEvents = false;
		GoogleIABManager.purchaseSucceededEvent -= CatchTransactionValue;
		GoogleIABManager.purchaseFailedEvent -= Fail;
	}

	void OnShow()
	{
        BPM.gameObject.SetActive(true);
        
		// Starts from zero scale and a transparent background, so the bounce-in and the fade to
		// half alpha both run from nothing over 0.5 s.
		center.transform.localScale = Vector3.zero;
		bg.renderer.material.color = new Color(0f,0f,0f,0f);
		
		iTween.ScaleTo(center.gameObject,iTween.Hash("scale",scale,"time",0.5f,"easetype",iTween.EaseType.easeOutBounce,"islocal",true));
		iTween.ColorTo(bg.gameObject,iTween.Hash("a",0.5f,"time",0.5f));

		// Blocks swiping while the pop-up is open; OnHide unblocks it.
		SwipeCupControl.BlockSwipe = true;
	}

	void OnHide()
	{
        BPM.gameObject.SetActive(false);
        
		SwipeCupControl.BlockSwipe = false;
	}

	void OnClickClose()
	{
		// Clicks are ignored while ParentalControl.interactuate is set.
		if(ParentalControl.interactuate)
			return;

		iTween.ScaleTo(center.gameObject,iTween.Hash("scale",Vector3.zero,"time",0.25f,"easetype",iTween.EaseType.easeOutBounce,"islocal",true));
		iTween.ColorTo(bg.gameObject,iTween.Hash("a",0,"time",0.25f));

		// OnHide runs after 0.25 s to match the shrink tween, and the IsInvoking check keeps
		// repeated taps from scheduling it twice.
		if(!IsInvoking("OnHide"))
			Invoke ("OnHide", 0.25f);
	}

    #region OnClickCoinsAndDiamonds
    /// <summary>
    /// Each coin and diamond button ignores clicks while ParentalControl.interactuate is set,
    /// attaches the billing handlers if needed, and then passes its product id to
    /// ParentalControl.Show.
    /// </summary>
    void OnClickPK01()
	{
		if(ParentalControl.interactuate)
			return;

		if(!PuttedEvents) PutEvents ();
		ParentalControl.Show ("com.elrador.cnrace.cnpk001");
	}

	void OnClickPK02()
	{
		if(ParentalControl.interactuate)
			return;
		
		if(!PuttedEvents) PutEvents ();
		ParentalControl.Show ("com.elrador.cnrace.cnpk002");
	}

	void OnClickPK03()
	{
		if(ParentalControl.interactuate)
			return;
		
		if(!PuttedEvents) PutEvents ();
		ParentalControl.Show ("com.elrador.cnrace.cnpk003");
	}

	void OnClickDM01()
	{
		if(ParentalControl.interactuate)
			return;
		
		if(!PuttedEvents) PutEvents ();
		ParentalControl.Show ("com.elrador.cnrace.dmpk0001");
	}

	void OnClickDM02()
	{
		if(ParentalControl.interactuate)
			return;
		
		if(!PuttedEvents) PutEvents ();
		ParentalControl.Show ("com.elrador.cnrace.dmpk002");
	}

	void OnClickDM03()
	{
		if(ParentalControl.interactuate)
			return;
		
		if(!PuttedEvents) PutEvents ();
		ParentalControl.Show ("com.elrador.cnrace.dmpk003");
	}
    #endregion

    void SokiFire(bool FireStyle)
	{
		// Only the six coin and diamond buttons and the close button are set; the pack buttons are
		// left as they are.
		Coins01.block = FireStyle;
		Coins02.block = FireStyle;
		Coins03.block = FireStyle;
		Diamonds01.block = FireStyle;
		Diamonds02.block = FireStyle;
		Diamonds03.block = FireStyle;
		buttonClose.block = FireStyle;
	}

	void CatchTransactionValue(GooglePurchase Transaction){

		// Handlers are detached before crediting, so a single purchase result is handled here
		// once.
		QuitEvents ();
		Money.AddQuantity (Transaction.productId);

        Money.HeaderMoney(IM.Manager.money);
        Money.HeaderDiamonds(IM.Manager.diamonds);
    }

	void Fail(string error, int fire = 0){

		// Clearing the attached state means the next purchase click attaches the handlers again
		// before asking.
		QuitEvents ();
        IM.ShowPopUp(PopUpBasic.PredefMessage.BuyFailed);
	}
}
