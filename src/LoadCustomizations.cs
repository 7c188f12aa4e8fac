/*
 * At start, applies saved vehicle customization and the chosen character to the car.
 */
using UnityEngine;

public class LoadCustomizations : MonoBehaviour
{

	public Transform car;

	// Use this for initialization
	void Start () {
		CustomizeVehicle.LoadCustom(car.transform, false);
		RaceCharracterSelection.LoadCharracter(car.transform, null);
	}
}
