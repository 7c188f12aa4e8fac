// Stand-in for the Unity engine (UnityEngine): EngineHost is NOT part of Unity's surface. It is the one addition,
// the handle through which the host program and the tests do the engine's part: register scene builders, load a
// scene, step frames, set input, language and data folder, and read the errors caught in script messages.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static bool quitRequested;
		internal static readonly List<string> errors = new List<string>();
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

		public static void RegisterScene(string name, Action builder)
		{
			if (!Scene.builders.ContainsKey(name)) Scene.order.Add(name);
			Scene.builders[name] = builder;
		}

		public static void LoadScene(string name) { Scene.Load(name); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Runtime.Frame();
		}

		// At least one frame; stops early on Application.Quit; while timeScale is 0 it counts real time.
		public static void StepSeconds(float seconds)
		{
			double start = Time.now, realStart = Time.real;
			do Runtime.Frame();
			while (!quitRequested && Time.now - start < seconds - 1e-6
				&& !(Time.timeScale == 0 && Time.real - realStart >= seconds - 1e-6));
		}

		public static bool QuitRequested { get { return quitRequested; } }

		public static void Reset()
		{
			Runtime.Reset();
			Input.Reset();
			quitRequested = false;
			errors.Clear();
		}

		public static string DataPath
		{
			get { return dataPath; }
			set { dataPath = value; PlayerPrefs.Reload(); }
		}

		public static SystemLanguage Language { get; set; } = SystemLanguage.English;

		public static event Action<string> SceneLoaded;
		internal static void RaiseSceneLoaded(string name) { SceneLoaded?.Invoke(name); }

		public static List<string> Errors { get { return errors; } }

		// A blank texture asset with the name that a scene's material or texture list would have referred to.
		public static Texture2D Texture(string name) { return new Texture2D { name = name }; }

		public static void SetMouse(Vector3 position, bool button0)
		{
			Input.mouse = position;
			Input.buttons[0] = button0;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.keys.Add(key); else Input.keys.Remove(key);
		}

		public static void SetTouches(params Touch[] touches) { Input.touchList = (Touch[])touches.Clone(); }

		public static Touch MakeTouch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			return new Touch { fingerIdValue = fingerId, positionValue = position, deltaPositionValue = deltaPosition, phaseValue = phase, deltaTimeValue = Time.deltaTime };
		}

		// Every live component of T, inactive objects included (Unity's Resources.FindObjectsOfTypeAll).
		public static T[] All<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject go in Runtime.objects)
				foreach (Component c in go.components)
					if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		// An event of one of the animator's clips (the trigger's, or null: the one it plays when enabled): the
		// method is sent to its object at that time after the clip starts.
		public static void AddAnimationEvent(Animator animator, string trigger, float time, string method)
		{
			animator.events.Add(new KeyValuePair<float, string>(time, method));
			animator.eventClips.Add(trigger);
		}

		public static void SendCollision(GameObject target, string message, object arg) { Runtime.SendMessage(target, message, arg); }

		public static Collision MakeCollision(GameObject other, Vector3 relativeVelocity, Vector3 point, Vector3 normal)
		{
			return new Collision
			{
				other = other,
				relativeVelocityValue = relativeVelocity,
				contactsValue = new[] { new ContactPoint { pointValue = point, normalValue = normal } }
			};
		}
	}
}
