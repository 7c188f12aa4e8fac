// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}

		// Unity's fake null: a destroyed object compares equal to null.
		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is null ? IsNull(this) : ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Runtime.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Runtime.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Runtime.Instantiate(original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, keep, isAsset;
		readonly Transform transformValue;

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transformValue = new Transform();
			transformValue.go = this;
			this.components.Add(transformValue);
			Runtime.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>
		/// Any string is taken here; Unity throws when the tag is not defined in the project's tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset || !activeSelfValue) return false;
				Transform p = transformValue.parent;
				return p is null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Runtime.RefreshTree(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(transformValue, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T x) list.Add(x);
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, list);
		}

		internal Component AddComponent(Type type) { return Runtime.AddComponent(this, type); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// Unity's Find: an active object by name; "a/b" walks from a root object named a.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Runtime.objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				if (parts.Length == 1) return go;
				if (go.transform.parent is null)
				{
					Transform t = go.transform.FindChild(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>
		/// A name that no script on the object answers is ignored silently; Unity's SendMessage
		/// logs an error for a missing receiver by default.
		/// </summary>
		public void SendMessage(string methodName, object value) { Runtime.SendMessage(go, methodName, value); }

		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }
		public HingeJoint hingeJoint { get { return go.GetComponent<HingeJoint>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb) Runtime.Refresh(mb);
				else if (this is Animator a && value) { a.clip = null; a.played = 0; } // enabled again, it plays its default clip
			}
		}
	}
}
