// Stand-in for the Unity engine (UnityEngine): Application and scene loading through the host's builders,
// with the scene references filled as a scene file would have filled them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Scene loading destroys the root objects that are not kept and runs the level's registered
	/// builder. It then fills each new script's serialized fields that are still null with shared
	/// root scripts, scripts up the chain or generated blank objects, and finally sends
	/// OnLevelWasLoaded and the host's scene-loaded event. Unity instead reads these references
	/// from the saved scene.
	/// </summary>
	public enum RuntimePlatform { IPhonePlayer, Android, BB10Player, WindowsPlayer }

	public enum SystemLanguage { Arabic, English, German, Portuguese, Russian, Spanish, Turkish }

	public static class Application
	{
		public static void LoadLevel(string name) { Scene.pendingLevel = name; }
		public static void Quit() { EngineHost.quitRequested = true; }
		public static string loadedLevelName { get { return Scene.loadedLevelName; } }
		public static string persistentDataPath { get { return EngineHost.DataPath; } }
		/// <summary>
		/// Always WindowsPlayer in this stub, whatever the host; Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
	}

	internal static class Scene
	{
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<string> order = new List<string>();
		internal static string pendingLevel;
		internal static string loadedLevelName = "";

		internal static void Load(string name)
		{
			if (!builders.TryGetValue(name, out Action builder))
			{
				Debug.LogWarning("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in Runtime.objects.ToArray())
				if (!go.destroyed && go.transform.parent is null && !go.keep) Runtime.DestroyObject(go);
			loadedLevelName = name;
			Runtime.built = new List<GameObject>();
			try
			{
				builder();
				// Every script the builder made is filled; a script on a root object (a scene manager) is shared.
				var made = new List<MonoBehaviour>();
				var managers = new List<MonoBehaviour>();
				foreach (GameObject go in Runtime.built.ToArray())
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb)
						{
							made.Add(mb);
							if (go.transform.parent is null) managers.Add(mb);
						}
				foreach (MonoBehaviour mb in made) Fill(mb, managers, new List<MonoBehaviour>());
			}
			catch (Exception e) { Runtime.Report(e); }
			finally { Runtime.built = null; }
			Runtime.RefreshAll();
			foreach (MonoBehaviour mb in Runtime.scripts.ToArray())
				if (mb.live) Runtime.Call(mb, "OnLevelWasLoaded", order.IndexOf(name));
			EngineHost.RaiseSceneLoaded(name);
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		// Fills the serialized fields still null: a scene manager, a script up the chain, or a blank object.
		static void Fill(MonoBehaviour s, List<MonoBehaviour> made, List<MonoBehaviour> chain)
		{
			chain.Add(s);
			for (Type t = s.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(s) != null) continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0); // Unity keeps no multi-dimensional array
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (ft == typeof(string)) value = "";
					else if (typeof(MonoBehaviour).IsAssignableFrom(ft))
						value = made.Find(ft.IsInstanceOfType) ?? chain.Find(ft.IsInstanceOfType) ?? (ft.IsAbstract ? null : Blank(f.Name, s, ft, made, chain));
					else if ((typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) || ft == typeof(GameObject)) value = Blank(f.Name, s, ft, made, chain);
					else if (ft == typeof(Texture)) value = new Texture2D { name = f.Name };
					else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object) && !ft.IsAbstract)
					{
						var asset = (Object)Activator.CreateInstance(ft, true);
						asset.name = f.Name;
						value = asset;
					}
					else if (ft.IsClass && ft.Assembly != typeof(object).Assembly && ft.IsDefined(typeof(SerializableAttribute), false)
						&& !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
						value = Activator.CreateInstance(ft);
					if (value != null) f.SetValue(s, value);
				}
			chain.Remove(s);
		}

		// A unit box (renderer with its own material, box collider) under the script's object, with the component asked for.
		static object Blank(string name, MonoBehaviour owner, Type type, List<MonoBehaviour> made, List<MonoBehaviour> chain)
		{
			var go = new GameObject(name);
			go.transform.AttachLocal(owner.transform);
			if (!typeof(Renderer).IsAssignableFrom(type)) go.AddComponent(typeof(Renderer));
			if (!typeof(Collider).IsAssignableFrom(type)) go.AddComponent(typeof(Collider));
			if (type == typeof(GameObject)) return go;
			Component comp = go.components.Find(type.IsInstanceOfType) ?? go.AddComponent(type);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Fill(mb, made, chain);
			return comp;
		}
	}
}
