using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fits chassis, exhaust and wheels to a bike. Every part a bike can carry is an object somewhere
/// under it named after the part id ("CHS-001", "ESC-004", "WHL-002"...); fitting a part activates
/// the objects named after its id and deactivates the other objects of that kind, so wheels may sit
/// under both wheel pivots. The player's parts are saved in the MyChasis, MyEscape and MyWheels
/// prefs, which LogosManager repairs.
/// </summary>
public static class CustomizeVehicle
{
	public const string ChasisKind = "CHS-";
	public const string EscapeKind = "ESC-";
	public const string WheelsKind = "WHL-";

	/// <summary>
	/// Parts shown before a try-out (CatchOld*), put back by Return*.
	/// </summary>
	private static string oldChasis, oldEscape, oldWheels;

	/// <summary>
	/// Local position of each part object, by its path under the bike, so it also fits the bike of a
	/// later scene.
	/// </summary>
	private static Dictionary<string, Vector3> originalPos = new Dictionary<string, Vector3>();

	public static string MyChasis
	{
		get { return GhostPrefs.GetString("MyChasis", "CHS-001"); }
		set { GhostPrefs.SetString("MyChasis", value); }
	}

	public static string MyEscape
	{
		get { return GhostPrefs.GetString("MyEscape", "ESC-001"); }
		set { GhostPrefs.SetString("MyEscape", value); }
	}

	public static string MyWheels
	{
		get { return GhostPrefs.GetString("MyWheels", "WHL-001"); }
		set { GhostPrefs.SetString("MyWheels", value); }
	}

	/// <summary>
	/// Fits the chassis part to moto; save makes it the player's chassis. night turns on the lights
	/// of the fitted chassis (its children named "Light") and off otherwise.
	/// </summary>
	public static void Chasis(Transform moto, string part, bool save, bool night)
	{
		Fit(moto, ChasisKind, part, night);
		if (save)
			MyChasis = part;
	}

	public static void Escape(Transform moto, string part, bool save)
	{
		Fit(moto, EscapeKind, part, false);
		if (save)
			MyEscape = part;
	}

	public static void Wheels(Transform moto, string part, bool save)
	{
		Fit(moto, WheelsKind, part, false);
		if (save)
			MyWheels = part;
	}

	/// <summary>
	/// Fits the saved parts to moto, with the chassis lights on for a night circuit. They are saved
	/// again, so on the first run the starting parts become the saved ones that the garage columns
	/// mark as fitted.
	/// </summary>
	public static void LoadCustom(Transform moto, bool night)
	{
		Chasis(moto, MyChasis, true, night);
		Escape(moto, MyEscape, true);
		Wheels(moto, MyWheels, true);
	}

	public static void CatchOldChasis(Transform moto)
	{
		oldChasis = Current(moto, ChasisKind) ?? MyChasis;
	}

	public static void CatchOldEscape(Transform moto)
	{
		oldEscape = Current(moto, EscapeKind) ?? MyEscape;
	}

	public static void CatchOldWheels(Transform moto)
	{
		oldWheels = Current(moto, WheelsKind) ?? MyWheels;
	}

	/// <summary>
	/// Puts back the chassis caught last, or the saved one when none was caught.
	/// </summary>
	public static void ReturnChasis(Transform moto)
	{
		Chasis(moto, oldChasis ?? MyChasis, false, false);
	}

	public static void ReturnEscape(Transform moto)
	{
		Escape(moto, oldEscape ?? MyEscape, false);
	}

	public static void ReturnWheels(Transform moto)
	{
		Wheels(moto, oldWheels ?? MyWheels, false);
	}

	/// <summary>
	/// Stores the local position of every part object under moto.
	/// </summary>
	public static void GetPartsOriginalPos(Transform moto)
	{
		originalPos.Clear();
		StorePos(moto, string.Empty);
	}

	/// <summary>
	/// Moves every part object under moto back to the position stored for it.
	/// </summary>
	public static void SetPartsOriginalPos(Transform moto)
	{
		RestorePos(moto, string.Empty);
	}

	/// <summary>
	/// The id of the first active part of that kind under moto, or null when none is active.
	/// </summary>
	public static string Current(Transform moto, string kind)
	{
		foreach (Transform child in moto)
		{
			if (child.name.StartsWith(kind))
			{
				if (child.gameObject.activeSelf)
					return child.name;
			}
			else
			{
				string found = Current(child, kind);
				if (found != null)
					return found;
			}
		}
		return null;
	}

	private static void Fit(Transform moto, string kind, string part, bool night)
	{
		foreach (Transform child in moto)
		{
			if (child.name.StartsWith(kind))
			{
				bool fitted = child.name == part;
				child.gameObject.SetActive(fitted);
				if (fitted && kind == ChasisKind)
				{
					foreach (Transform light in child)
					{
						if (light.name == "Light")
							light.gameObject.SetActive(night);
					}
				}
			}
			else
			{
				Fit(child, kind, part, night);
			}
		}
	}

	private static bool IsPart(string name)
	{
		return name.StartsWith(ChasisKind) || name.StartsWith(EscapeKind) || name.StartsWith(WheelsKind);
	}

	private static void StorePos(Transform parent, string path)
	{
		foreach (Transform child in parent)
		{
			string childPath = path + "/" + child.name;
			if (IsPart(child.name))
				originalPos[childPath] = child.localPosition;
			else
				StorePos(child, childPath);
		}
	}

	private static void RestorePos(Transform parent, string path)
	{
		foreach (Transform child in parent)
		{
			string childPath = path + "/" + child.name;
			Vector3 pos;
			if (!IsPart(child.name))
				RestorePos(child, childPath);
			else if (originalPos.TryGetValue(childPath, out pos))
				child.localPosition = pos;
		}
	}
}
