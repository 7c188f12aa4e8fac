// Stand-in for the Unity engine (UnityEngine): assets, rendering, audio, animation, attributes, Debug, Gizmos,
// Social and AndroidJavaObject. Plain state only: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// ---- assets ----

	public class Shader : Object { internal Shader() { } }

	public class Texture : Object
	{
		internal Texture() { }
		/// <summary>
		/// Every texture reports 128 by 128 here; in Unity, width and height are the size of the
		/// loaded image.
		/// </summary>
		public int width { get; internal set; } = 128;
		public int height { get; internal set; } = 128;
	}

	public class Texture2D : Texture { internal Texture2D() { } }

	public class Sprite : Object { internal Sprite() { } }

	public class TextAsset : Object
	{
		internal TextAsset() { }
		public string text { get; internal set; } = "";
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get { return 1f; } } // a silent clip of one second
	}

	public class AnimationClip : Object { internal AnimationClip() { } }

	public class Font : Object
	{
		internal Font() { }
		public Material material { get; set; } = new Material();
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }

		internal Material Copy()
		{
			var m = new Material { name = name + " (Instance)", color = color, mainTexture = mainTexture, shader = shader };
			foreach (var p in floats) m.floats[p.Key] = p.Value;
			foreach (var p in offsets) m.offsets[p.Key] = p.Value;
			return m;
		}

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; } = new Shader();
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		/// <summary>
		/// Does nothing in this stub; Unity recomputes the mesh's bounding volume from its
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	// ---- rendering ----

	public class Renderer : Component
	{
		internal Material materialValue = new Material();
		internal bool ownMaterial = true; // false on a copy until it asks for its own material, as Unity's .material

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Here only enabled and the active state count; in Unity this is true only while some
		/// camera renders it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					materialValue = materialValue == null ? new Material() : materialValue.Copy();
					ownMaterial = true;
				}
				return materialValue;
			}
			set { materialValue = value; ownMaterial = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class MeshFilter : Component
	{
		Mesh meshValue;
		public Mesh mesh { get { return meshValue ?? (meshValue = new Mesh()); } set { meshValue = value; } }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public float characterSize { get; set; } = 1f;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	// ---- audio ----

	public class AudioSource : Behaviour
	{
		internal bool isPlaying;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }

		public void Play() { isPlaying = clip != null; time = 0; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Plays nothing and leaves isPlaying as it was; Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		/// <summary>
		/// Makes no object here; Unity creates a temporary object with an audio source that plays
		/// the clip and then destroys it.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	// ---- particles and animation ----

	public class ParticleSystem : Component
	{
		internal bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum QueueMode { CompleteOthers, PlayNow }

	// Every clip name is there (a blank clip); the last clip asked for is the one "playing".
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		internal string playing;
		internal readonly List<string> queued = new List<string>();

		public AnimationClip GetClip(string name)
		{
			// Unity returns null for a name the component has no clip for; this stub makes and
			// keeps a blank clip of that name.
			if (!clips.TryGetValue(name, out AnimationClip clip)) clips[name] = clip = new AnimationClip { name = name };
			return clip;
		}

		public void CrossFade(string animation) { playing = animation; queued.Clear(); }
		public void PlayQueued(string animation, QueueMode queue) { queued.Add(animation); }
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { clip = name; played = 0; }

		// The events of the controller's clips, as the scene's animation asset held them (the host gives them):
		// the clip of a trigger plays from SetTrigger, the default one (null) from enabling, and each event's
		// method is sent to the object at its time, while the clip plays.
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		internal readonly List<string> eventClips = new List<string>();
		internal string clip;
		internal float played;

		internal static void Play()
		{
			foreach (GameObject go in Runtime.objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Animator a && a.events.Count > 0 && a.enabled && !a.destroyed && go.activeInHierarchy)
					{
						float before = a.played;
						a.played += Time.deltaTime;
						for (int i = 0; i < a.events.Count; i++)
							if (a.eventClips[i] == a.clip && a.events[i].Key >= before && a.events[i].Key < a.played && a.enabled)
								Runtime.SendMessage(go, a.events[i].Value, null);
					}
		}
	}

	// ---- attributes ----

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }

	public sealed class RangeAttribute : PropertyAttribute
	{
		/// <summary>
		/// Both limits are dropped here; Unity's attribute keeps them in its min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height) { }
	}

	// ---- logging, gizmos ----

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		/// <summary>
		/// Printed exactly as Log is; Unity marks it as a warning in its console.
		/// </summary>
		public static void LogWarning(object message) { Console.WriteLine(message ?? "Null"); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	// ---- platform services ----

	// The sign-in service answers: not signed in.
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
			public bool authenticated { get { return false; } }
		}

		static readonly ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
	}

	// No Java runtime here: does nothing.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine.Internal
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExcludeFromDocsAttribute : Attribute { }
}
