/*
 * Once GM.Start enables it, keeps local pitch and roll within 50 degrees either way, writing
 * angles back only when one was clamped.
 */
using UnityEngine;

public class ConservationOfAngularMomentum : MonoBehaviour
{
	void Awake()
	{
		GM.Start += StartRace;
		enabled = false;
	}

	void OnDestroy()
	{
		GM.Start -= StartRace;
	}

	void StartRace()
	{
		enabled = true;
	}

	void FixedUpdate()
	{
		Vector3 euler = transform.localEulerAngles;
		bool clamped = false;
		// Euler angles read as 0 to 360, so 310 means -50.
		if (euler.x < 180) {
			if (euler.x > 50) {
				euler.x = 50;
				clamped = true;
			}
		} else if (euler.x < 310) {
			euler.x = 310;
			clamped = true;
		}
		if (euler.z < 180) {
			if (euler.z > 50) {
				euler.z = 50;
				clamped = true;
			}
		} else if (euler.z < 310) {
			euler.z = 310;
			clamped = true;
		}
		if (clamped) {
			transform.localEulerAngles = euler;
		}
	}
}
