/*
 * Animates a modal popup. Setup widens or narrows the center panel's x scale to fit the screen's
 * aspect ratio, stores that as the target scale, and hooks the close button to Hide. Show starts
 * from zero scale and a clear background, then tweens open. Hide plays the reverse. Setup must run
 * before Show, because Show tweens toward the stored scale.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {

	[SerializeField]
	public BasicButton btnClose;
	
	
	[SerializeField]
	private GameObject center;
	[SerializeField]
	private GameObject bg;
	
	private Vector3 scale;

	
    public void Setup() {
		scale = center.transform.localScale;
				
		if (Screen.height < Screen.width) {
			float ratio = 8f / 12f;
			float windowRatio = (float)Screen.height / (float)Screen.width;
			// Landscape example: at 1920x1080 the window ratio is 0.5625 against 0.667, so x is
			// multiplied by about 0.84.
			scale.x *= windowRatio / ratio;
		} else {
			float ratio = 9f / 12f;
			float windowRatio = (float)Screen.width / (float)Screen.height;
			// Portrait example: at 1080x1920, 0.75 / 0.5625 multiplies x by about 1.33.
			scale.x *= ratio / windowRatio;
		}
		
		center.transform.localScale = scale;
		
		btnClose.onClick += Hide;
    }
    
    public void Show() {
		center.transform.localScale = Vector3.zero;
		bg.renderer.material.color = new Color(0f, 0f, 0f, 0f);
		
		gameObject.SetActive(true);
		
		LeanTween.scale(center, scale, 0.25f).setEase(LeanTweenType.easeSpring);
		iTween.ColorTo(bg, iTween.Hash("a", 0.75f, "time", 0.25f));
    }
    
    public void Hide() {
		iTween.ColorTo(bg, iTween.Hash("a", 0, "time", 0.25f));
		// The object is deactivated only after the shrink tween completes, so the closing
		// animation stays visible.
		LeanTween.scale(center, Vector3.zero, 0.25f).setOnComplete(delegate() {
			gameObject.SetActive(false);
		});
	}
}
