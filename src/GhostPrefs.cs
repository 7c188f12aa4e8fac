/*
 * A static pass-through that sends every get, set and key check to CryptoPlayerPrefs with the same
 * keys and defaults. It adds no caching or logic of its own.
 */
using UnityEngine;

public class GhostPrefs : MonoBehaviour {
	
	/// <summary>
	/// Omitted defaults are null for strings and zero for numbers, and they are passed on
	/// unchanged.
	/// </summary>
	public static string GetString(string key, string defaultValue = null){
		return CryptoPlayerPrefs.GetString(key,defaultValue);
	}
	public static void SetString(string key, string value)
	{
		CryptoPlayerPrefs.SetString(key,value);
	}
	public static float GetFloat(string key, float defaultValue = 0f){
		return CryptoPlayerPrefs.GetFloat(key,defaultValue);
	}
	public static void SetFloat(string key, float value)
	{
		CryptoPlayerPrefs.SetFloat(key,value);
	}
	public static int GetInt(string key, int defaultValue = 0){
		return CryptoPlayerPrefs.GetInt(key,defaultValue);
	}
	public static void SetInt(string key, int value)
	{
		CryptoPlayerPrefs.SetInt(key,value);
	}
	public static bool HasKey(string key)
	{
		return CryptoPlayerPrefs.HasKey(key);	
	}
}
