using UnityEngine;

/// <summary>
/// Slides a piece of the interface between its shown and hidden local positions. Activating and
/// deactivating the object is left to the callers.
/// </summary>
public class ShowAndHideAnim : MonoBehaviour
{
	/// <summary>
	/// Hidden local position, where Hide and HideImd put the object.
	/// </summary>
	public Vector3 oPos;
	/// <summary>
	/// Shown local position, where Show brings the object.
	/// </summary>
	public Vector3 dest;

	public float showTime = 0.5f;
	/// <summary>
	/// Seconds the hide slide takes; callers wait this long before deactivating the object.
	/// </summary>
	public float hideTime = 0.5f;

	public void Show()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", dest, "time", showTime, "easetype", iTween.EaseType.easeOutQuad, "islocal", true));
	}

	public void Hide()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", oPos, "time", hideTime, "easetype", iTween.EaseType.easeInQuad, "islocal", true));
	}

	/// <summary>
	/// Puts the object at once on its hidden position, stopping a slide still running.
	/// </summary>
	public void HideImd()
	{
		iTween.Stop(gameObject);
		transform.localPosition = oPos;
	}
}
