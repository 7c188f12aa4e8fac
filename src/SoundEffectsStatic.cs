/// <summary>
/// Volume of the sound effects, 0 (off) to 1 (on). ConfigManager's toggle sets it, and Save keeps
/// it in the prefs for the next runs.
/// </summary>
public static class SoundEffectsStatic
{
	private const string Key = "SoundEffectsVolume";

	public static float Volume = 1f;

	/// <summary>
	/// Reads the saved volume; sound is on when none was saved yet.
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
