/*
 * Shows the main car's position as "place/total". For example, index 0 among 6 cars reads "1/6".
 * The text is rewritten only when the position changes.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class PositionCounter : MonoBehaviour
{
	private TextMesh text;
	private string positions;

	private int lastPos = -1;

	void Start()
	{
		text = GetComponent<TextMesh>();
		positions = "/" + GM.cars.Length.ToString();
	}

	void Update()
	{
		int p = GM.GetPosition(GM.mainCar);
		if (lastPos != p)
		{
			text.text = ((lastPos = p) + 1).ToString() + positions;
		}
	}
}
