// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources/ folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExt = { ".txt", ".xml", ".json", ".bytes" }, imageExt = { ".png", ".jpg" }, soundExt = { ".wav", ".ogg", ".mp3" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Text gives a TextAsset, an image a blank Texture2D (or Sprite), a sound a silent AudioClip, any other file
		// a blank prefab (a unit box, with the children the file names); nothing found, or a kind that does not fit the type asked, gives null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (loaded.TryGetValue(key, out Object cached) && !cached.destroyed) return cached;
			string file = Find(path);
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (Array.IndexOf(textExt, ext) >= 0) asset = new TextAsset { text = File.ReadAllText(file) };
			else if (Array.IndexOf(imageExt, ext) >= 0) asset = systemTypeInstance == typeof(Sprite) ? (Object)new Sprite() : new Texture2D();
			else if (Array.IndexOf(soundExt, ext) >= 0) asset = new AudioClip();
			else asset = Prefab(name, file);
			if (!systemTypeInstance.IsInstanceOfType(asset)) return null;
			asset.name = name;
			loaded[key] = asset;
			return asset;
		}

		static string Find(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return f;
			return null;
		}

		// The prefab file names the children that the scripts look up (FindChild), one a line.
		static GameObject Prefab(string name, string file)
		{
			Runtime.creatingAsset = true;
			try
			{
				var go = new GameObject(name, typeof(Renderer), typeof(Collider));
				foreach (string line in File.ReadAllLines(file))
					if (line.Trim().Length > 0) new GameObject(line.Trim()).transform.parent = go.transform;
				return go;
			}
			finally { Runtime.creatingAsset = false; }
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}
}
