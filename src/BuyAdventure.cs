/*
 * Runs a pop-up that spends diamonds to unlock a tournament and offers three diamond packs behind
 * a parental check. Setup must run first, because the static Show uses the instance it stores and
 * the scale it computes. Show animates the panel in. Hide animates it out and schedules Die, which
 * deactivates it. While enabled, the panel blocks the store opener, wires its buttons and listens
 * for billing results, and OnDisable undoes all of this.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyAdventure : MonoBehaviour {

    //Singleton
    static BuyAdventure inst;

    public TournamentControl tournControl;
    public BasicButton btnClose;
    public BasicButton btnDiamonds1;
    public BasicButton btnDiamonds2;
    public BasicButton btnDiamonds3;
    public BasicButton btnBuy;
    public TextMesh value;
    public Transform center;
    public Transform bg;
    /// <summary>
    /// Target scale for the center panel, with the same screen-ratio correction as AspectInverse.
    /// Show tweens up to it from zero.
    /// </summary>
    Vector3 scale;

    /// <summary>
    /// True once a tournament is bought, so that Die plays the unlock animation instead of
    /// re-enabling swipes.
    /// </summary>
    bool Showing;

	int price;

	static Dictionary<string, int> ib;

    public void Setup()
    {
        inst = this;
        inst.scale = inst.center.transform.localScale;

         if (Screen.height > Screen.width)
        {
            float originalRatio = (3f/4f);
            float currentRatio = (float)Screen.width / (float)Screen.height;

            inst.scale.x *= originalRatio / currentRatio;
        }
        else
        {
            float originalRatio = (2f / 3f);
            float currentRatio = (float)Screen.height / (float)Screen.width;

			inst.scale.x *= currentRatio / originalRatio;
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
	
	

    public static void Show(int price)
    {
		inst.gameObject.SetActive(true);
		
		// A new showing starts as not bought, so a plain close frees swiping again.
		inst.Showing = false;
        inst.center.transform.localScale = Vector3.zero;
        inst.bg.renderer.material.color = new Color(0, 0, 0, 0);

        inst.value.text = price.ToString();

        iTween.ScaleTo(inst.center.gameObject, iTween.Hash("scale", inst.scale, "time", .5f, "easetype", iTween.EaseType.spring,"islocal",true));
        iTween.ColorTo(inst.bg.gameObject, iTween.Hash("a",.5f ,"time",.5f));
        // Die lifts this block only when nothing was bought.
        Swipe.BlockSwipe = true;
	}

	void BuyNewTournament()
	{
		// The price is read back from the text that Show wrote, not kept as a number.
		price = int.Parse(inst.value.text);
		if(Money.GameDiamonds >= price)
		{
			Money.GameDiamonds-=price;
			Money.SaveDiamonds();
			Money.HeaderDiamonds(IM.Manager.diamonds);
			tournControl.UnlockAction();
			Showing = true;

            IM.ShowPopUp(PopUpBasic.PredefMessage.Congratulations);

            // Leaves the congratulation pop-up visible for 1.5 s before closing.
            Invoke("Hide", 1.5f);
		}
		else
		{
            IM.ShowPopUp(PopUpBasic.PredefMessage.NoDiamonds);
        }
	}
	

	void BuyDiamonds1()
	{
		ParentalControl.Show("com.elrador.cnrace.dmpk0001");
	}
	void BuyDiamonds2()
	{
        ParentalControl.Show("com.elrador.cnrace.dmpk002");
    }
	void BuyDiamonds3()
	{
        ParentalControl.Show("com.elrador.cnrace.dmpk003");
    }
	
	
	void Hide()
	{
        iTween.ScaleTo(center.gameObject, iTween.Hash("scale", Vector3.zero, "time", .25f, "easetype", iTween.EaseType.spring, "islocal", true));
		iTween.ColorTo(bg.gameObject,iTween.Hash("a",0 ,"time",.25f));
        // The guard stops a second Hide, such as a close tap during the delayed Hide, from queuing
        // Die twice.
        if (!IsInvoking("Die")) Invoke("Die", 0.25f);
	}
	
	
	void Die()
	{
		if(inst.Showing)
		{
			// After a purchase, the tournament control gets its unlock animation 0.1 s later
			// instead of the swipe release.
			tournControl.Invoke("UnlockAnimation",.1f);
		}
		else
		{
			Swipe.BlockSwipe = false;
		}
		inst.gameObject.SetActive(false);
	}
	
	void Fail(string error,int fire = 0)
	{
        IM.ShowPopUp(PopUpBasic.PredefMessage.BuyFailed);
    }
	
	/// <summary>
	/// Maps the bought product to a currency label and an amount, which are used only in the
	/// analytics calls below. The product ID itself goes to Money.AddQuantity. An unknown product
	/// keeps the amount at 0 and the label empty.
	/// </summary>
	void CatchTransactionValue( GooglePurchase Transaction ){
		
		int grant = 0;
		string messageType = string.Empty;
		
		switch (Transaction.productId) {
		case "com.elrador.cnrace.cnpk001":
			
			messageType = "Coins";
			grant = 5000;
			
			break;
			
		case "com.elrador.cnrace.cnpk002":
			
			messageType = "Coins";
			grant = 12000;
			
			break;
			
		case "com.elrador.cnrace.cnpk003":
			
			messageType = "Coins";
			grant = 25000;
			
			break;
			
		case "com.elrador.cnrace.dmpk0001":

            messageType = "Diamonds";
			grant = 1000;
			
			break;
			
		case "com.elrador.cnrace.dmpk002":
			
			messageType = "Diamonds";
			grant = 2000;
			
			break;
			
		case "com.elrador.cnrace.dmpk003":
			
			messageType = "Diamonds";
			grant = 3000;
			
			break;
			
		default:
			break;
		}
		
		Money.AddQuantity(Transaction.productId);
		
		// Analytics keys include the selected character and fall back to Jake when none is stored.
		GA.API.Design.NewEvent("Torneo:Personajes:" + GhostPrefs.GetString("SelectedChar","Jake") + ":Store",grant);
		
		GoogleAnalytics.instance.LogScreen("Torneo:Personajes:" + GhostPrefs.GetString("SelectedChar","Jake") + ":Store:" + messageType);
		
		// Both header counters are refreshed, since the product may be coins or diamonds.
		Money.HeaderMoney(IM.Manager.money);
        Money.HeaderDiamonds(IM.Manager.diamonds);

        IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);

    }
	

}
