using UnityEngine;

/// <summary>
/// A notice that shows itself and hides again: the diamonds a reward paid, or the end of the week's
/// tournament. Setup must run before the static Show.
/// </summary>
public class HidePopUp : MonoBehaviour
{
	public enum Type
	{
		Diamonds,
		FinishTournament
	}

	private static HidePopUp inst;

	public TextMesh message;
	public GameObject iconDiamonds;
	public GameObject iconTournament;
	public Transform center;
	/// <summary>
	/// Seconds the notice stays before it hides.
	/// </summary>
	public float showTime = 2.5f;

	private Vector3 scale;

	public void Setup()
	{
		inst = this;
		scale = center.localScale;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows textOrKey, localized when it is a text key (a number of diamonds shows as given), with
	/// the icon of type.
	/// </summary>
	public static void Show(string textOrKey, Type type)
	{
		LocationText lt = LocalizationManager.GetText(textOrKey);
		inst.message.text = (lt == null) ? textOrKey : lt.text;
		if (lt != null && !string.IsNullOrEmpty(lt.font))
		{
			Font f = FontStore.GetFont(lt.font);
			if (f != null)
			{
				inst.message.font = f;
				inst.message.renderer.material = f.material;
			}
		}

		inst.iconDiamonds.SetActive(type == Type.Diamonds);
		inst.iconTournament.SetActive(type == Type.FinishTournament);

		// A notice shown while another is up replaces it and starts its own wait.
		inst.CancelInvoke("Hide");
		inst.CancelInvoke("Die");
		inst.gameObject.SetActive(true);
		inst.center.localScale = Vector3.zero;
		iTween.ScaleTo(inst.center.gameObject, iTween.Hash("scale", inst.scale, "time", 0.5f, "easetype", iTween.EaseType.spring, "islocal", true));
		inst.Invoke("Hide", inst.showTime);
	}

	void Hide()
	{
		iTween.ScaleTo(center.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.25f, "islocal", true));
		Invoke("Die", 0.25f);
	}

	void Die()
	{
		gameObject.SetActive(false);
	}
}
