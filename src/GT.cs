using System.Collections.Generic;

/// <summary>
/// The kind of game being played, chosen by the main menu and read by the menus and the race.
/// </summary>
public static class GT
{
	public enum TypeGame
	{
		Adventure,
		Cups,
		/// <summary>The adventure under the name that OptionsController and VehicleManager read.</summary>
		Soccer = Adventure
	}

	/// <summary>
	/// Static, so the race scenes know the mode the menu started. Adventure until a menu sets it.
	/// </summary>
	public static TypeGame Game;

	/// <summary>
	/// Unlocked tournaments by index in TournamentMode.tournaments, with their names. TournamentMode
	/// adds each one it finds unlocked, and TournamentControl the ones bought.
	/// </summary>
	public static Dictionary<int, string> Tournaments = new Dictionary<int, string>();
}
