// Stands in for DetectTouchMovement, the touch gesture helper: Calculate measures how much two
// touches moved apart (positive) or together (negative) since the last frame.
using UnityEngine;

public static class DetectTouchMovement
{
	public static float pinchDistanceDelta;

	public static void Calculate()
	{
		pinchDistanceDelta = 0f;
		if (Input.touchCount != 2) return;
		Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
		float now = (a.position - b.position).magnitude;
		float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
		pinchDistanceDelta = now - before;
	}
}
