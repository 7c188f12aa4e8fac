using UnityEngine;

/// <summary>
/// The signed-in player.
/// </summary>
public static class UserInfo
{
	/// <summary>
	/// Called once sign-in has succeeded (LogosManager): records the player's platform and device
	/// language with analytics.
	/// </summary>
	public static void SetUserPropieties()
	{
		GA.API.Design.NewEvent("User:" + Application.platform + ":" + Application.systemLanguage);
	}
}
