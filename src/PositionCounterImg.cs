/*
 * Sets this renderer's texture to the GM.positionImages entry for the main car's position and
 * punches its scale on each change.
 */
using UnityEngine;

public class PositionCounterImg : MonoBehaviour
{
	private Texture[] pos;

	private string positions;

	private int lastPos = -1;

	private Vector3 oScale;

	void Start()
	{
		pos = GM.positionImages;
		oScale = transform.localScale;
	}

	void Update()
	{
		int p = GM.GetPosition(GM.mainCar);
		if (lastPos != p)
		{
			// Clamping keeps the index inside the array, so position 7 with 4 images uses index 3.
			int grad = Mathf.Clamp(lastPos = p, 0, pos.Length - 1);
			renderer.material.mainTexture = pos[grad];

			// Reset scale
			iTween.Stop(gameObject);
			// The running tween is stopped and the scale restored so that repeated punches do not
			// add up.
			transform.localScale = oScale;
			iTween.PunchScale(gameObject, V3.one * 0.5f, 1f);
		}
	}
}
