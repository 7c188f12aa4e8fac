/*
 * Pop-up that asks the player to hold a button for timeLimit seconds before Money.BuyMoreCoins
 * runs with the code passed to Show. Update tracks the touch: a press on the button starts a
 * once-per-second countdown, and moving off the button or releasing it cancels and resets the
 * count. The close button fires OnHiding once and then hides the pop-up, which animates out and
 * deactivates itself after 0.25 s.
 */
using UnityEngine;

public class ParentalControl : MonoBehaviour
{
	//Información del control parental
	public static ParentalControl restriction;
	public BasicButton myCloseButton;
	public Collider myButton;
	public static bool interactuate;
	/// <summary>
	/// Copy of the starting timeLimit, used to reset the countdown after it finishes or is
	/// cancelled.
	/// </summary>
	int saveTime;
	public int timeLimit = 3;
	public delegate void HideAction();
	public static event HideAction OnHiding;

	//=== Textos
	public TextMesh title;
	public TextMesh warning;
	public TextMesh CounText;

	//===== Aspectos del pop-up
	public GameObject BG;
	public GameObject Aspect;
	public GameObject Counter;
	bool Colliding;

	/// <summary>
	/// Static, so it is set by Show before the instance is enabled and later passed to
	/// Money.BuyMoreCoins.
	/// </summary>
	private static string Code = string.Empty;

	// Use this for initialization
	void Start() 
	{
		saveTime = timeLimit;
		title.text 						= StringHelper.StringBreaker(title.text, 15, LocalizationManager.UseLanguage == SystemLanguage.Spanish);
		warning.text 						= StringHelper.StringBreaker(warning.text, 25, LocalizationManager.UseLanguage == SystemLanguage.Spanish);
		// OnHiding is cleared after it fires, so each subscriber is called at most once per
		// subscription.
		myCloseButton.onClick += delegate 
		{
			if(OnHiding != null)
			{
				OnHiding();
				OnHiding = null;
			}
			OnHide();
		};
	}

	void Update()
	{
		if(Mouse.GetTouch.state == TouchPhase.Began)
		{
			if(Mouse.hasCollidedFirst(myButton))
			{
				iTween.ColorTo(myButton.gameObject, iTween.Hash("a", .75f, "time", .25f));
				Colliding = true;
				StartCounting();
			}
		}
		else if(Mouse.GetTouch.state == TouchPhase.Moved || Mouse.GetTouch.state == TouchPhase.Stationary)
		{
			if(Mouse.GetTouch.currentColl != myButton)
			{
				StopCounting();
			}
		}
		else if(Mouse.GetTouch.state == TouchPhase.Ended)
		{
			StopCounting();
		}
	}

	void StartCounting()
	{
		// With timeLimit 3, the display shows 3, 2 and 1 at one-second steps, and the call after
		// that finds 0, resets the count, buys and hides.
		if(timeLimit <= 0)
		{
			Counter.SetActive(false);
			timeLimit = saveTime;
			Money.BuyMoreCoins(Code);
			OnHide();
		}
		else
		{
			Counter.SetActive(true);
			CounText.text = timeLimit.ToString();
			timeLimit--;
			Invoke("StartCounting", 1); 
		}
	}
	void StopCounting()
	{
		// Does nothing unless a press began on the button; this keeps touches that started
		// elsewhere from resetting anything.
		if(Colliding)
		{
			Colliding = false;
			Counter.SetActive(false);
			timeLimit = saveTime;
			if(IsInvoking("StartCounting"))
				CancelInvoke("StartCounting");
			iTween.ColorTo(myButton.gameObject, iTween.Hash("a", 1, "time", .25f));
		}
	}

	public static void Show(string code)
	{
		// restriction must already reference the pop-up instance, since only Show's use of it is
		// shown here.
		Code = code;
		restriction.gameObject.SetActive(true);
	}
	void OnEnable()
	{
		Aspect.transform.localScale			= Vector3.zero;
		BG.renderer.material.color 			= new Color(0, 0, 0, 0);
		
		iTween.ScaleTo(Aspect, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutCubic));
		iTween.ColorTo(BG, iTween.Hash("a", .5f, "time", .5f));
		
		interactuate = true;
	}
	void OnHide()
	{
		interactuate = false;
		
		iTween.ScaleTo(Aspect, iTween.Hash("scale", Vector3.zero, "time", .25f, "easetype", iTween.EaseType.easeOutCubic));
		iTween.ColorTo(BG, iTween.Hash("a", 0, "time", .25f));
		iTween.ColorTo(myButton.gameObject, iTween.Hash("a", 1, "time", .25f));
		// On this path OnHiding is cleared without being called, so a completed hold drops its
		// subscribers unnotified.
		if(OnHiding != null)
			OnHiding = null;
		Invoke("disableMe", .25f);
	}
	void disableMe()
	{
		this.gameObject.SetActive(false);
	}
}
