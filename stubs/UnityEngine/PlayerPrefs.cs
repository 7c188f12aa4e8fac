// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Each value is kept with its kind: "i:5", "f:0.5", "s:text".
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return values;
			}
		}

		internal static void Reload() { values = null; }

		static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		static string Get(string key, char kind)
		{
			return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
		}

		static void Set(string key, char kind, string value)
		{
			Values[key] = kind + ":" + value;
			// Each change is written to the file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or the application quits.
			Save();
		}

		public static int GetInt(string key)
		{
			string v = Get(key, 'i');
			return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		internal static string GetStringInternal(string key, string def) { return Get(key, 's') ?? def; }
		internal static void SetStringInternal(string key, string value) { Set(key, 's', value); }

		internal static float GetFloatInternal(string key, float def)
		{
			string v = Get(key, 'f');
			return v == null ? def : float.Parse(v, CultureInfo.InvariantCulture);
		}

		internal static void SetFloatInternal(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }

		internal static void DeleteKeyInternal(string key)
		{
			if (Values.Remove(key)) Save();
		}
	}
}
