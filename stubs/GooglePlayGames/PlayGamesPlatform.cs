// Stands in for GooglePlayGames.PlayGamesPlatform, the sign-in service's platform: Activate only
// makes it the platform behind UnityEngine.Social, whose sign-in (in the engine stand-in) answers not
// signed in.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		public static void Activate()
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform activated");
		}
	}
}
