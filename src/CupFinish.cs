/*
 * Shows a queue of tournament reward popups one at a time and pays each reward out in diamonds
 * once a server claim succeeds. Setup must run first, because it stores this instance in the
 * static CF that Show uses, fits the panel width to the screen and wires the claim button. Show
 * resets the queue index and calls OnShow. A tap on the claim button starts a web request, and its
 * success or final failure ends in OnHide, which shrinks the panel and then shows the next reward
 * or deactivates the object after the last one.
 */
using UnityEngine;

public class CupFinish : MonoBehaviour
{
	public static CupFinish CF;

	[SerializeField] private Sprite[] cups = new Sprite[6];

	private System.Collections.Generic.List<Reward> Rewards;
	private Reward currentReward;

	[SerializeField] private BasicButton reclaimButton;

	[SerializeField] private Transform center;
	[SerializeField] private Transform bg;
	[SerializeField] private SpriteRenderer cupSprite;
	[SerializeField] private TextMesh wonDescription;

	private Vector3 scale;

	private int indexRewards;
	private int tries;

	public class Reward
	{
		public string id;
		public int serie;
		public int position;
	}

	public void Setup()
	{
		CF = this;

		scale = center.transform.localScale;

		// Only the x scale is stretched. A 1920x1080 landscape screen gives 1080/1920 = 0.5625, so
		// x is multiplied by 0.5625 / 0.667 ≈ 0.84. A 1080x1920 portrait screen multiplies it by
		// 0.75 / 0.5625 ≈ 1.33.
		if (Screen.height < Screen.width) //horizontal
		{
			float aspectoOriginal = 2f / 3f;
			float relacionActual = (float)Screen.height / (float)Screen.width;

			scale.x *= relacionActual / aspectoOriginal;
		}
		else //vertical
		{
			float aspectoOriginal = 3f / 4f;
			float relacionActual = (float)Screen.width / (float)Screen.height;

			scale.x *= aspectoOriginal / relacionActual;
		}

		center.transform.localScale = scale;

		reclaimButton.onClick += delegate {
			// Blocking the button stops repeated taps from starting more claims while one is
			// pending. It is unblocked once the claim succeeds or the retries run out.
			reclaimButton.block = true;

			Web.ReclaimRewardSuccess += ReportRewardSucces;
			Web.ReclaimRewardFail += ReportRewardFail;
			Web.ReclaimReward(currentReward.id);
		};
	}

	private void ReportRewardSucces(string success)
	{
		// Assigning null drops every subscriber to both static events, so the next claim does not
		// run these handlers twice.
		Web.ReclaimRewardSuccess = null;
		Web.ReclaimRewardFail = null;

		tries = 0;


		// Places 1 to 10 earn 100 minus 10 per place below first, so place 1 gives 100 and place 4
		// gives 70. Place 10 and any later place give 10.
		int diamonds = currentReward.position <= 10 ? 100 - 10 * (currentReward.position - 1 ) : 10;

		Money.GameDiamonds += diamonds;
		Money.SaveDiamonds();
		Money.HeaderDiamonds(IM.Manager.diamonds);
		HidePopUp.Show(diamonds.ToString(), HidePopUp.Type.Diamonds);

		reclaimButton.block = false;
		OnHide();

		Debug.Log("Reclaim reward " + currentReward.id + " success! " + success);
	}

	private void ReportRewardFail(string error)
	{
		// The claim is sent again while tries is 0 to 3, so up to four retries follow the first
		// failure. The fifth failure clears the handlers and closes the popup without paying.
		if (tries < 4)
		{
			Web.ReclaimReward(currentReward.id);
			tries++;
		}
		else
		{
			Web.ReclaimRewardSuccess = null;
			Web.ReclaimRewardFail = null;
			tries = 0;

			reclaimButton.block = false;

			OnHide();
		}

		Debug.Log("Reclaim reward " + currentReward.id + " fail! " + error);
	}

	//FUNCTIONS
	public static void Show(System.Collections.Generic.List<Reward> myRewards)
	{
		CF.Rewards = myRewards;
		CF.indexRewards = 0;

		CF.OnShow();
	}

	private void OnShow()
	{
		center.transform.localScale = Vector3.zero;
		bg.renderer.material.color = new Color(0, 0, 0, 0);

		PlaySound.Play("CREAR-thanks-purchase");
		currentReward = Rewards[indexRewards];

		string desc = string.Empty;

		// Winners get their series' own cup at index serie - 1, so series 1 to 5 use entries 0 to
		// 4. Every other place shares the sixth sprite.
		if (currentReward.position == 1)
		{
			cupSprite.sprite = cups[currentReward.serie - 1];
			cupSprite.transform.localScale = currentReward.serie == 5 ? Vector3.one * 0.62f : Vector3.one * 0.276f;

			switch (currentReward.serie)
			{
				case 1:
					desc = "WonTAWOGWklyTourn";
					break;
				case 2:
					desc = "WonB10WklyTourn";
					break;
				case 3:
					desc = "WonRSWklyTourn";
					break;
				case 4:
					desc = "WonATWklyTourn";
					break;
				case 5:
					desc = "WonRetroWklyTourn";
					break;
			}
		}
		else
		{
			cupSprite.sprite = cups[5];
			cupSprite.transform.localScale = Vector3.one * 0.62f;

			switch (currentReward.serie)
			{
				case 1:
					desc = "RWTAWOGWklyTourn";
					break;
				case 2:
					desc = "RWB10WklyTourn";
					break;
				case 3:
					desc = "RWRSWklyTourn";
					break;
				case 4:
					desc = "RWATWklyTourn";
					break;
				case 5:
					desc = "RWRetroWklyTourn";
					break;
			}
		}

		LocationText locText = new LocationText();
		locText = LocalizationManager.GetText(desc);

		if (locText != null && !string.IsNullOrEmpty(locText.font))
		{
			Font locFont = FontStore.GetFont(locText.font);

			if (locFont != default(Font))
			{
				wonDescription.font = locFont;
				wonDescription.renderer.material = locFont.material;
			}
		}

		// When no localized entry is found, the raw key is shown as the text.
		wonDescription.text = StringHelper.StringBreaker(locText == null ? desc : locText.text, 25, Application.systemLanguage == SystemLanguage.Arabic);

		gameObject.SetActive(true);

		LeanTween.scale(center.gameObject, scale, 0.25f).setEase(LeanTweenType.easeSpring);
		iTween.ColorTo(bg.gameObject, iTween.Hash("a", 0.75f, "time", 0.25f));
	}

	private void OnHide()
	{
		iTween.ColorTo(bg.gameObject, iTween.Hash("a", 0, "time", 0.25f));
		// The index only advances after the shrink finishes, so the next reward's content is not
		// swapped in while the previous one is still on screen.
		LeanTween.scale(center.gameObject, Vector3.zero, 0.25f).setOnComplete(delegate {
			indexRewards++;

			if (indexRewards == Rewards.Count)
			{
				CF.gameObject.SetActive(false);
			}
			else
			{
				OnShow();
			}
		});
	}
}
