/// <summary>
/// Volume of the music, 0 (off) to 1 (on). ConfigManager's toggle sets it, and Save keeps it in the
/// prefs for the next runs.
/// </summary>
public static class MusicStatic
{
	private const string Key = "MusicVolume";

	public static float Volume = 1f;

	/// <summary>
	/// Reads the saved volume; music is on when none was saved yet.
	/// </summary>
	public static void Load()
	{
		Volume = GhostPrefs.GetFloat(Key, 1f);
	}

	public static void Save()
	{
		GhostPrefs.SetFloat(Key, Volume);
	}
}
