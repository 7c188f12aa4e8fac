using UnityEngine;

/// <summary>
/// This script attaches the shadow to the player car
/// </summary>
public class BlobShadow : MonoBehaviour {
	void Start ()
	{
		// Parents the shadow to the main car, so GM.mainCar must exist before Start.
		transform.parent=GM.mainCar.transform;
		transform.localPosition=Vector3.zero;
	}
}
