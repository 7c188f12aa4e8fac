/*
 * Shows one-time tutorial hints in one shared overlay. Setup must run before ShowBadge. It stores
 * the instance in the static mngr, hides the panel, hooks the close button, makes the background
 * transparent and deactivates the object. ShowBadge shows a flag's hint only if its saved
 * "Tutorial" + flag value is 0, then marks it as shown. It picks the localized text and font, and
 * fades the background to half alpha. Hide fades it out and schedules Die to deactivate the object
 * after the hide animation.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public enum Flag
	{
		Store,
		Custom,
		Stats,
		Chars,
		TournamentBuy,
		TournamentRanking
	}
	
	/// <summary>
	/// Set by Setup. ShowBadge does nothing while it is null.
	/// </summary>
	static TutorialManager mngr;
	
	ShowAndHideAnim anim;
	
	public BasicButton btnClose;
	
	public TextMesh text;
	public Transform arrow;
	public Transform center;
	public Transform bg;
	
	public Transform coinsPos;
	public Transform statsPos;
	public Transform customPos;
	
	/// <summary>
	/// The arrow's starting position, recorded in Setup.
	/// </summary>
	Vector3 oArrowPos;
	
	Vector3 galickPos;
	
	public void Setup()
	{
		mngr = this;
		anim = mngr.center.GetComponent<ShowAndHideAnim>();
		
		mngr.anim.HideImd();
		
		mngr.btnClose.onClick += Hide;
		
		// The background starts fully transparent so that ShowBadge can fade it up to alpha 0.5.
		mngr.bg.renderer.material.color = new Color(0,0,0,0);
		
		oArrowPos = mngr.arrow.position;
		
		mngr.gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		mngr.btnClose.onClick -= Hide;
	}
	
	public static void ShowBadge(Flag flag)
	{
		if(mngr == null)
			return;
		
		// The key is built from the enum name, for example "TutorialStore". A nonzero value means
		// the hint was already shown.
		if(GhostPrefs.GetInt("Tutorial" + flag, 0) != 0)
			return;
		
		LocationText t = new LocationText();
		
		mngr.gameObject.SetActive(true);
		
		switch(flag)
		{
			case Flag.Store:
				t = LocalizationManager.GetText("Tutorial06");
			break;
			
			case Flag.Custom:
				t = LocalizationManager.GetText("Tutorial03");
			break;
			
			case Flag.Stats:
				t = LocalizationManager.GetText("Tutorial04");
			break;
			
			case Flag.Chars:
				t = LocalizationManager.GetText("Tutorial05");
			break;
			
			case Flag.TournamentBuy:
				t = LocalizationManager.GetText("Tutorial01");
			break;
			
			case Flag.TournamentRanking:
				t = LocalizationManager.GetText("Tutorial02");
			break;
		}
		
		if(t != null && !string.IsNullOrEmpty( t.font) )
		{
		 	var font = FontStore.GetFont(t.font);
			
			if(font != null)
			{
				mngr.text.font = font;
				mngr.text.renderer.material = font.material;
			}
		}
		
		// These languages get a smaller character size.
		if(Application.systemLanguage == SystemLanguage.Arabic || Application.systemLanguage == SystemLanguage.Russian || 
				Application.systemLanguage == SystemLanguage.Turkish)
			{
				mngr.text.characterSize = 0.7f;
			}
		
		// Uses fallback text when no localized entry exists. StringBreaker gets 35 and a flag that
		// is true only for Arabic.
		mngr.text.text = (t == null ? "No halla texto" : t.text).StringBreaker( 35, Application.systemLanguage == SystemLanguage.Arabic);
		
		mngr.anim.Show();
		
		iTween.ColorTo(mngr.bg.gameObject, iTween.Hash("a",0.5f, "time", 0.5f));
		
		// Marked only after showing, so each flag appears at most once as long as the saved prefs
		// are kept.
		GhostPrefs.SetInt("Tutorial" + flag, 1);
	}
	
	void Hide()
	{
		// Cancels an earlier scheduled Die so that only one is pending.
		if(IsInvoking("Die"))
			CancelInvoke("Die");
		
		mngr.Invoke("Die",mngr.anim.hideTime);
		
		iTween.ColorTo(mngr.bg.gameObject, iTween.Hash("a",0, "time", 0.5f));
		
		mngr.anim.Hide();
	}
	
	/// <summary>
	/// Runs after the hide animation has finished and deactivates the whole overlay.
	/// </summary>
	void Die()
	{
		mngr.gameObject.SetActive(false);
	}

}
