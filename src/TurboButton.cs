/*
 * Runs the main car's turbo button as a small state machine. Use spends a charge, blocks the
 * buttons, fires power-up 0 and tweens the shader _Level from 1 to 0 over the car's turboTime;
 * when that ends, Used either tweens it back to 1 so CompleteCharge can unblock, or marks the
 * button depleted. Buying with diamonds adds a charge and restarts charging if depleted. Start
 * wires buttons and GM events and leaves the component disabled until GM.Start; LateUpdate then
 * keeps the button on the side of the last touch.
 */
using UnityEngine;

public class TurboButton : MonoBehaviour
{
    public enum States
    {
        Normal,
        Using,
        Charging,
		Depleated
    }

    States state = States.Normal;


    [SerializeField]
    private BasicButton[] button;

    [SerializeField]
    private Renderer[] animatedButtons;

    [SerializeField]
    BasicButton[] buttonBuy;

    [SerializeField]
    ShowAndHideAnim[] buypopup;

    [RangeAttribute(1, 30)]
    [SerializeField]
    int price = 1;

    [SerializeField]
    private TextMesh[] count;

    [SerializeField]
    private TextMesh[] priceText;

    [SerializeField]
    private ShowAndHideAnim anchorLeft, anchorRight;

    /// <summary>
    /// Starts with one use; more come only from Buy.
    /// </summary>
    int charges = 1;

	[RangeAttribute(0,30)]
    [SerializeField]
    private float rechargeTime = 5;

    bool lastSide;

	void Start ()
    {
        anchorLeft.HideImd();
        anchorRight.HideImd();
        // Unblocks the buttons so the first use needs no charging.
        CompleteCharge();
        foreach (BasicButton b in button)
        {
            b.onClick += Use;
        }
        for (int i = 0; i < buypopup.Length; i++ )
        {
            buypopup[i].HideImd();
        }
        foreach (BasicButton b in buttonBuy)
        {
            b.onClick += Buy;
        }
        GM.mainCar.gotSecondaryCoin += (nn, o) =>
        {
            // Picking up a diamond while depleted offers the buy popup again, which only shows if
            // enough diamonds are held.
            if (state == States.Depleated) ShowBuy();
            return;
        };
        GM.Start += () =>
        {
            enabled = true;
            lastSide = GM.lastTouchSide;
            if (lastSide)
            {
                anchorLeft.Show();
                anchorRight.Hide();
            }
            else
            {
                anchorLeft.Hide();
                anchorRight.Show();
            }
        };
        GM.EndRace += () =>
        {
            enabled = false;
            anchorLeft.Hide();
            anchorRight.Hide();
        };
		string price = this.price.ToString ();
        foreach (TextMesh t in priceText) t.text = price;
        state = States.Normal;
        // Stays disabled so LateUpdate does not move the anchors before the race starts.
        enabled = false;
	}

    void LateUpdate()
    {
        // Switches sides only while no touch is over a collider.
        if (Mouse.GetTouch.currentColl == null && GM.lastTouchSide != lastSide)
        {
            lastSide = GM.lastTouchSide;
            if (lastSide)
            {
                anchorLeft.Show();
                anchorRight.Hide();
            }
            else
            {
                anchorLeft.Hide();
                anchorRight.Show();
            }
        }
    }

    void Use()
    {
        charges--;
        // Spending the last charge offers the buy popup at once, while the turbo is still running.
        if (charges < 1)
        {
            ShowBuy();
        }
        for (int i = 0; i < button.Length; i++ )
        {
            button[i].block = true;
        }
        state = States.Using;
        LeanTween.value(gameObject, (val) => {
            for (int i = 0; i < animatedButtons.Length; i++)
            {
                animatedButtons[i].material.SetFloat("_Level", val);
            }
        }, 1, 0, GM.mainCar.properties.turboTime).setOnComplete(Used);
        GM.mainCar.CreateAndUsepowerUp(0);
    }

    void Used()
    {
        if (charges > 0)
        {
            Charge();
        }
        else
        {
            state = States.Depleated;
        }
    }

    void Charge()
    {
        state = States.Charging;
        LeanTween.value(gameObject, (val) =>
        {
            for (int i = 0; i < animatedButtons.Length; i++)
            {
                animatedButtons[i].material.SetFloat("_Level", val);
            }
        }, 0, 1, GM.mainCar.properties.turboTime).setOnComplete(CompleteCharge);
    }

    void CompleteCharge()
    {
        state = States.Normal;
        for (int i = 0; i < button.Length; i++)
        {
            button[i].block = false;
        }
    }

    void ShowBuy()
    {
        if (Money.GameDiamonds >= price)
        for (int i = 0; i < buypopup.Length; i++)
        {
            buypopup[i].Show();
        }
    }

    void Buy()
    {
        if (Money.GameDiamonds >= price)
        {
            Money.GameDiamonds -= price;
            Money.SaveDiamonds();
            charges++;
            // A depleted button starts recharging right away; otherwise the extra charge is simply
            // kept for later uses.
            if (state == States.Depleated)
            {
                Used();
            }
            HideBuy();
        }
    }

    void HideBuy()
    {
        for (int i = 0; i < buypopup.Length; i++) buypopup[i].Hide();
    }
}
