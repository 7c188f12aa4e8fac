// Stands in for CryptoPlayerPrefs, the encrypted preferences library: the values are kept, as they
// are, through UnityEngine.PlayerPrefs.
using UnityEngine;

/// <summary>
/// Each call goes straight to PlayerPrefs; GetInt checks HasKey first, so a missing key gives
/// defaultValue.
/// </summary>
public static class CryptoPlayerPrefs
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

	public static void DeleteKey(string key) { PlayerPrefs.DeleteKeyInternal(key); }

	public static void DeleteAll() { PlayerPrefs.DeleteAll(); }

	public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue; }

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloatInternal(key, defaultValue); }

	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloatInternal(key, value); }

	public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetStringInternal(key, defaultValue); }

	public static void SetString(string key, string value) { PlayerPrefs.SetStringInternal(key, value); }
}
