using UnityEngine;

/// <summary>
/// The row of page dots under a carousel: one child with a SpriteRenderer per page.
/// </summary>
public class SliderIndex : MonoBehaviour
{
	public Sprite selected;
	public Sprite unselected;

	/// <summary>
	/// The dot of page index gets the selected sprite and every other dot the unselected one.
	/// </summary>
	public void SetSelected(int index)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = (i == index) ? selected : unselected;
		}
	}
}
