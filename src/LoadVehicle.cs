using UnityEngine;

/// <summary>
/// Fits given parts to a rival's bike, the way CustomizeVehicle.LoadCustom fits the player's saved
/// ones. Nothing is saved.
/// </summary>
public static class LoadVehicle
{
	public static void LoadCustom(Transform moto, string chasis, string escape, string wheels, bool night)
	{
		CustomizeVehicle.Chasis(moto, chasis, false, night);
		CustomizeVehicle.Escape(moto, escape, false);
		CustomizeVehicle.Wheels(moto, wheels, false);
	}
}
