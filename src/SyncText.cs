/*
 * Copies toSync's text into this TextMesh every LateUpdate, and removes itself in Awake when
 * toSync is unassigned.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class SyncText : MonoBehaviour
{
	public TextMesh toSync;
	private TextMesh text;

	private void Awake()
	{
		if (toSync == null)
		{
			Destroy(this);
			return;
		}

		text = GetComponent<TextMesh>();
	}

	private void LateUpdate()
	{
		text.text = toSync.text;
	}
}
