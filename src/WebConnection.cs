using UnityEngine;

/// <summary>
/// The dialog shown when the server cannot be reached. Its one button retries: the dialog closes
/// and runs Action, to which the failed request added itself before Show. Setup must run before
/// Show.
/// </summary>
public class WebConnection : MonoBehaviour
{
	private static WebConnection inst;

	/// <summary>
	/// Run once by the retry button and then cleared, so each new failure adds its request again.
	/// </summary>
	public static System.Action Action;

	public BasicButton btnRetry;
	public Transform center;
	public Transform bg;

	private Vector3 scale;

	public void Setup()
	{
		inst = this;
		scale = center.localScale;
		btnRetry.onClick += Retry;
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		btnRetry.onClick -= Retry;
		// Action holds handlers of this scene's menus.
		Action = null;
	}

	public static void Show()
	{
		// A retry that fails again at once shows the dialog before the last close has finished.
		inst.CancelInvoke("Die");
		inst.gameObject.SetActive(true);
		inst.center.localScale = Vector3.zero;
		inst.bg.renderer.material.color = new Color(0f, 0f, 0f, 0f);
		iTween.ScaleTo(inst.center.gameObject, iTween.Hash("scale", inst.scale, "time", 0.5f, "easetype", iTween.EaseType.spring, "islocal", true));
		iTween.ColorTo(inst.bg.gameObject, iTween.Hash("a", 0.5f, "time", 0.5f));
	}

	void Retry()
	{
		iTween.ScaleTo(center.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.25f, "islocal", true));
		iTween.ColorTo(bg.gameObject, iTween.Hash("a", 0, "time", 0.25f));
		Invoke("Die", 0.25f);

		System.Action retry = Action;
		Action = null;
		if (retry != null)
			retry();
	}

	void Die()
	{
		gameObject.SetActive(false);
	}
}
