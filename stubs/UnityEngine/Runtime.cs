// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, Time, and the frame loop that sends
// the script messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started; // live: OnEnable sent and OnDisable not yet

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
		public bool IsInvoking(string methodName) { return Runtime.invokes.Exists(e => e.target == (object)this && e.name == methodName); }
		public void CancelInvoke(string methodName) { Runtime.invokes.RemoveAll(e => e.target == (object)this && e.name == methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Runtime.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double waitUntil;
		internal bool endOfFrame, done;
		internal Coroutine waitFor;
		internal int lastFrame;
	}

	public static class Time
	{
		internal static double now, real, fixedNow; // fixedNow: game time of the last fixed step
		internal static bool inFixedUpdate;

		public static float time { get { return (float)now; } }
		/// <summary>
		/// Every frame lasts 0.02 seconds of game time scaled by timeScale; in Unity, deltaTime
		/// follows the real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : 0.02f * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeScale { get; set; } = 1f;
	}

	internal static class Runtime
	{
		internal class InvokeEntry { internal MonoBehaviour target; internal string name; internal double time; internal float rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();   // live scene objects, creation order
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> delayedDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static List<GameObject> built;  // not null while a scene builder runs: no Awake/OnEnable yet
		internal static bool creatingAsset;       // Resources.Load is making an asset object (not in the scene)
		internal static int frame;
		const double Epsilon = 1e-6;

		internal static void Register(GameObject go)
		{
			if (creatingAsset) { go.isAsset = true; return; }
			objects.Add(go);
			built?.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && !go.components.Exists(c => t.IsInstanceOfType(c))) AddComponent(go, t);
			if (type == typeof(Transform)) return go.transform;
			var comp = (Component)Activator.CreateInstance(type, true);
			comp.go = go;
			go.components.Add(comp);
			if (comp is MonoBehaviour mb)
			{
				if (!go.isAsset) scripts.Add(mb);
				Refresh(mb);
			}
			return comp;
		}

		// Brings a script in line with its object's state: Awake once active, OnEnable/OnDisable as it goes live or not.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (built != null || mb.destroyed || mb.go.isAsset) return;
			if (mb.go.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool shouldLive = !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;
			if (shouldLive && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
			else if (!shouldLive && mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
			if (!mb.destroyed && !mb.go.activeInHierarchy) StopCoroutines(mb); // as Unity, on deactivation
		}

		internal static void RefreshTree(GameObject go)
		{
			if (built != null) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Refresh(mb);
			foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
		}

		internal static void RefreshAll()
		{
			foreach (MonoBehaviour mb in scripts.ToArray()) Refresh(mb);
		}

		// ---- messages ----

		// The method of that name with one parameter when an argument is given (else none), or failing that the other.
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = withArg ? name + "/1" : name;
			if (methods.TryGetValue((type, key), out MethodInfo found)) return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				int count = withArg == (pass == 0) ? 1 : 0;
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == count) { found = m; break; }
			}
			methods[(type, key)] = found;
			return found;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, false) != null; }

		// Calls a message by name (private ones too); an exception is printed as Unity's console does, and kept.
		internal static object Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, arg != null);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Console.WriteLine(text);
			EngineHost.errors.Add(text);
		}

		internal static void SendMessage(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, arg);
		}

		static void ForEachLive(string message)
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.live && mb.started && !mb.destroyed && HasMethod(mb, message)) Call(mb, message);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
			{
				if (!mb.live || mb.started || mb.destroyed) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
			}
		}

		// ---- invokes and coroutines ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			invokes.Add(new InvokeEntry { target = mb, name = name, time = Time.now + time, rate = rate });
		}

		static void RunInvokes()
		{
			var due = invokes.FindAll(e => e.time <= Time.now + Epsilon);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (InvokeEntry e in due)
			{
				if (!invokes.Contains(e)) continue; // cancelled meanwhile
				if (e.rate > 0) e.time += e.rate; else invokes.Remove(e);
				Call(e.target, e.name);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var co = new Coroutine { owner = mb };
			if (routine == null) { co.done = true; return co; }
			if (!mb.go.activeInHierarchy)
			{
				// Unity reports this message as an error; here it only goes to the console through
				// LogWarning.
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)mb) co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		// Runs a coroutine up to its next yield; a yielded IEnumerator runs as a sub-coroutine.
		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			co.endOfFrame = false;
			co.waitFor = null;
			IEnumerator pushed = null;
			while (!co.done && co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; break; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (top == pushed && co.stack.Count > 0) return; // a sub-coroutine that never yielded: resume next frame
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator sub) { co.stack.Push(pushed = sub); continue; }
				if (y is WaitForSeconds w) co.waitUntil = Time.now + w.seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
			co.done = true;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.endOfFrame != endOfFrame || co.owner.destroyed || !co.owner.go.activeInHierarchy) continue;
				if (!endOfFrame && (co.lastFrame == frame || co.waitUntil > Time.now + Epsilon)) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---- the frame ----

		internal static void Frame()
		{
			frame++;
			Time.now += 0.02 * Time.timeScale;
			// Real time also moves by a fixed 0.02 a frame, not by the wall clock that Unity's
			// realtimeSinceStartup follows.
			Time.real += 0.02;
			Input.NewFrame();
			RunStarts();
			// Fixed steps follow game time, so a slowed-down game (timeScale under 1) steps its physics less often.
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + Epsilon)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixedUpdate = true;
				try
				{
					ForEachLive("FixedUpdate");
					Physics.Integrate();
				}
				finally { Time.inFixedUpdate = false; }
			}
			RunStarts();
			ForEachLive("Update");
			Animator.Play();
			RunInvokes();
			StepCoroutines(false);
			ForEachLive("LateUpdate");
			StepCoroutines(true);
			foreach (var d in delayedDestroy.FindAll(d => d.Value <= Time.now + Epsilon))
			{
				delayedDestroy.Remove(d);
				pendingDestroy.Add(d.Key);
			}
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (Scene.pendingLevel != null)
			{
				string level = Scene.pendingLevel;
				Scene.pendingLevel = null;
				Scene.Load(level);
			}
		}

		// ---- destroy and instantiate ----

		internal static void Destroy(Object obj, float delay)
		{
			if (obj is null || obj.destroyed) return;
			if (delay > 0) delayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			// Destroying a Transform only prints a warning here and leaves it in place, where
			// Unity logs that refusal as an error.
			if (o is GameObject go) DestroyObject(go);
			else if (o is Transform) Debug.LogWarning("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				Kill(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children) Subtree(child.gameObject, list);
		}

		// Destroys an object with its children: OnDisable, then OnDestroy, then gone.
		internal static void DestroyObject(GameObject go)
		{
			var all = new List<GameObject>();
			Subtree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) Kill(c);
				g.destroyed = true;
				objects.Remove(g);
			}
			go.transform.parent?.children.Remove(go.transform);
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				scripts.Remove(mb);
				StopCoroutines(mb);
				invokes.RemoveAll(e => e.target == (object)mb);
			}
		}

		// Unity's Instantiate: a copy of the object (or the component's object) with its children and components;
		// references into the original hierarchy point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Copy(src, map, pairs);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs)
				if (p.Value is Renderer r) r.ownMaterial = false; // the copy shares the material until it asks for its own
			RefreshTree(root);
			return map[original];
		}

		static GameObject Copy(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = c is MonoBehaviour
					? (Component)Activator.CreateInstance(c.GetType(), true)
					: (Component)c.ShallowCopy();
				copy.go = go;
				copy.destroyed = false;
				if (copy is Behaviour b) b.enabledValue = ((Behaviour)c).enabledValue;
				go.components.Add(copy);
				if (copy is MonoBehaviour mb) scripts.Add(mb);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children)
				Copy(child.gameObject, map, pairs).transform.AttachLocal(go.transform);
			return go;
		}

		// Scripts get their serialized fields (as Unity copies them); engine components all their fields.
		static void CopyFields(Component src, Component copy, Dictionary<Object, Object> map)
		{
			bool script = src is MonoBehaviour;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!script || Scene.IsSerialized(f))
						f.SetValue(copy, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a && a.Rank == 1)
			{
				var arr = (Array)a.Clone();
				for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
				return arr;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return v;
		}

		// EngineHost.Reset: every object gone without messages, clocks and queues cleared.
		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			scripts.Clear();
			invokes.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			delayedDestroy.Clear();
			built = null;
			frame = 0;
			Time.now = Time.real = Time.fixedNow = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Scene.pendingLevel = null;
			Scene.loadedLevelName = "";
		}
	}
}
