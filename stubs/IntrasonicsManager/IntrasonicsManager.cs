// Stands in for IntrasonicsManager, the SDK that listens for audio codes through the microphone:
// nothing is heard here, so decode is raised only by a call to Decode, which neither the host nor the tests make.
using System;
using UnityEngine;

public static class IntrasonicsManager
{
	public enum DecodeEvent { AdventureTime, Ben10, Gumball, RegularShow, SpecialTournament }

	public static event Action<DecodeEvent> decode;

	/// <summary>Raises decode as if the audio code for e had been heard.</summary>
	public static void Decode(DecodeEvent e)
	{
		Debug.Log("Intrasonics decoded " + e);
		if (decode != null) decode(e);
	}
}
