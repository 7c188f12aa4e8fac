using UnityEngine;

/// <summary>
/// The lock shown in the garage over a part the player does not own. Each flag tells whether the
/// part of that kind now fitted to the garage bike (CameraBehaviour.Vehicle's first child) is
/// bought.
/// </summary>
public class Locker : MonoBehaviour
{
	public bool ChasisBought
	{
		get { return Bought(CustomizeVehicle.ChasisKind); }
	}

	public bool EscapeBought
	{
		get { return Bought(CustomizeVehicle.EscapeKind); }
	}

	public bool WheelsBought
	{
		get { return Bought(CustomizeVehicle.WheelsKind); }
	}

	private static bool Bought(string kind)
	{
		string part = CustomizeVehicle.Current(CameraBehaviour.Vehicle.GetChild(0), kind);
		return part != null && GhostPrefs.GetInt(part, 0) == 1;
	}
}
