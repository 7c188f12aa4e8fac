/// <summary>
/// The game types an object belongs to (GameTypeActivate); one bit each, so several can be set.
/// </summary>
[System.Flags]
public enum GameTypeFilter
{
	Cup = 1,
	Adventure = 2
}
