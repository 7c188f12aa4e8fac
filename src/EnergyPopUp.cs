/*
 * Drives a battery-status popup for a HealthMoto instance. Setup must run before Show, because it
 * stores the instance in the static field that Show and Die use. Setup also fits the panel to the
 * screen, fills the battery sprites, places the arrow and wires both buttons. OnEnable animates
 * the panel in, and Hide animates it out.
 */
using UnityEngine;

public class EnergyPopUp : MonoBehaviour {

	private static EnergyPopUp energy;

	private HealthMoto hMoto;

	public BasicButton btnRepair;
	public BasicButton btnClose;

	public GameObject center;
	public GameObject bg;
	public TextMesh remainingTime;
	public TextMesh repairPrice;

	private SpriteRenderer _batery;

	public Transform bateriesContainer;
	public Transform arrow;
	private Vector3 scale;

	private int price;
	
	public void Setup(HealthMoto hm) {
		energy = this;
		energy.hMoto = hm;

		scale = this.center.transform.localScale;
		// Only the x scale is adjusted toward the reference ratio. For landscape 1920x1080 it is
		// multiplied by 0.5625/0.6667 ≈ 0.84. For portrait 768x1024 it is multiplied by 0.75/0.75,
		// which leaves it unchanged.
		if(Screen.height<Screen.width) {
			float originalWidth = 2f/3f; // desired ratio
			float currentWidth = (float)Screen.height/(float)Screen.width; // current ratio
			scale.x *= (currentWidth/originalWidth);
		} 
		else {
			float originalWidth = 768f/1024f; // desired ratio
			float currentWidth = (float)Screen.width/(float)Screen.height; // current ratio
			scale.x *= (originalWidth/currentWidth);
		}
		
		center.transform.localScale = scale;

		// At full health the sprites and arrow keep their current state. Otherwise the first
		// health children get the filled sprite, and the arrow moves to child index health.
		if(HealthMoto.health<HealthMoto.MaxHealth)
		{
			for(int i=0;i<HealthMoto.health;i++) {
				_batery = this.bateriesContainer.GetChild(i).GetComponent<SpriteRenderer>();
				_batery.sprite = hMoto.FillBatery;
			}
			Vector3 tV3 = this.arrow.position;
			tV3.x = this.bateriesContainer.GetChild(HealthMoto.health).transform.position.x;
			this.arrow.position =  tV3;
		}
		price = hMoto.PriceDiamonds;
		this.repairPrice.text = price.ToString();


		this.btnClose.onClick += Hide;

		this.btnRepair.onClick += delegate() {
			// Repair goes through only when the diamond balance covers the price, which Setup
			// reads once.
			if(Money.GameDiamonds >= price) {
				Money.GameDiamonds -= price;
				Money.SaveDiamonds();
				Money.HeaderDiamonds (IM.Manager.diamonds);
				IM.ShowPopUp(PopUpBasic.PredefMessage.Congratulations);

				hMoto.FullHealth();

			} else {
				IM.ShowPopUp(PopUpBasic.PredefMessage.NoDiamonds);
			}

		};
	}

	void Update () {
		this.remainingTime.text = hMoto.txTime.text;
	}
	
	public static void Show() {
		energy.gameObject.SetActive(true);
	}

	void OnEnable() {
		// The panel starts collapsed and transparent so the tweens grow it back to the scale
		// computed in Setup.
		this.center.transform.localScale = Vector3.zero;
		this.bg.renderer.material.color= new Color(0f, 0f, 0f, 0f);

		iTween.ColorTo(this.bg, iTween.Hash("a", 0.75f, "time", 0.25f));
		iTween.ScaleTo(this.center, iTween.Hash("scale", scale,"islocal", true, "easetype", iTween.EaseType.spring, "time", 0.25f));

	}

	public void Hide() {
		iTween.ScaleTo(this.center, iTween.Hash("scale", Vector3.zero,"islocal", true, "time", 0.25f));
		iTween.ColorTo(this.bg, iTween.Hash("a", 0, "time", 0.25f));
		// Deactivation waits the same 0.25 seconds that both tweens take.
		Invoke("Die", 0.25f);
	}

	private void Die() {
		energy.gameObject.SetActive(false);
	}
}
