// Stands in for iTween, the tweening library: the members the game calls. Each tween waits out its
// "delay", then moves its value from where it is to the target over "time" (game time, or real time
// with "ignoretimescale"), eased by "easetype" and repeated by "looptype", and at the end sends
// "oncomplete" by name to "oncompletetarget" (or the tweened object). As with a tween component on
// the object, a tween runs only while its object is active and ends with it; a tween that starts
// replaces the running one of the same kind on the same object. One hidden object drives them all.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutCubic, easeInCirc, easeOutCirc,
		easeOutExpo, easeOutBack, easeOutElastic, easeOutBounce, spring }

	public enum LoopType { none, loop, pingPong }

	class Tween
	{
		public GameObject target;
		public string kind;
		public Hashtable args;
		public Func<Action<float>> begin;   // reads the start values, gives the setter for an eased 0..1
		public Action<float> apply;         // null until the delay is over
		public float delay, time, elapsed;
		public bool realTime, backward, stopped;
		public EaseType ease;
		public LoopType loop;
	}

	class Runner : MonoBehaviour
	{
		float lastReal = -1f;

		void Update()
		{
			float real = Time.realtimeSinceStartup;
			float realDelta = lastReal < 0f ? 0f : real - lastReal;
			lastReal = real;
			foreach (Tween tw in tweens.ToArray())
				if (!tw.stopped) Step(tw, tw.realTime ? realDelta : Time.deltaTime);
		}
	}

	static readonly List<Tween> tweens = new List<Tween>();
	static GameObject runner;
	static GameObject cameraFade;
	static float cameraFadeAmount;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Prepares nothing: tweens need no warming up here.</summary>
	public static void Init(GameObject target) { }

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = Flag(args, "islocal");
		Add(target, "move", args, () => {
			Vector3 from = local ? tr.localPosition : tr.position;
			Vector3 to = Target(args, "position", from);
			return t => SetPosition(tr, local, Lerp(from, to, t));
		});
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = Flag(args, "islocal");
		Vector3 to = local ? tr.localPosition : tr.position;
		SetPosition(tr, local, Target(args, "position", to));
		Add(target, "move", args, () => {
			Vector3 from = local ? tr.localPosition : tr.position;
			return t => SetPosition(tr, local, Lerp(from, to, t));
		});
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Add(target, "scale", args, () => {
			Vector3 from = tr.localScale;
			Vector3 to = Target(args, "scale", from);
			return t => tr.localScale = Lerp(from, to, t);
		});
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Vector3 to = tr.localScale;
		tr.localScale = Target(args, "scale", to);
		Add(target, "scale", args, () => {
			Vector3 from = tr.localScale;
			return t => tr.localScale = Lerp(from, to, t);
		});
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = Flag(args, "islocal");
		Add(target, "rotate", args, () => {
			Vector3 from = local ? tr.localEulerAngles : tr.eulerAngles;
			Vector3 to = Target(args, "rotation", from);
			// Each angle turns the short way round.
			to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
			return t => {
				if (local) tr.localEulerAngles = Lerp(from, to, t);
				else tr.eulerAngles = Lerp(from, to, t);
			};
		});
	}

	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Renderer[] renderers = Renderers(target, args);
		Add(target, "color", args, () => {
			Color[] from = new Color[renderers.Length], to = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++)
			{
				from[i] = renderers[i].material.color;
				to[i] = TargetColor(args, from[i]);
			}
			return t => { for (int i = 0; i < renderers.Length; i++) renderers[i].material.color = Lerp(from[i], to[i], t); };
		});
	}

	public static void ColorFrom(GameObject target, Hashtable args)
	{
		Renderer[] renderers = Renderers(target, args);
		Color[] to = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			to[i] = renderers[i].material.color;
			renderers[i].material.color = TargetColor(args, to[i]);
		}
		Add(target, "color", args, () => {
			Color[] from = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) from[i] = renderers[i].material.color;
			return t => { for (int i = 0; i < renderers.Length; i++) renderers[i].material.color = Lerp(from[i], to[i], t); };
		});
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }

	/// <summary>Shakes the scale by "amount" (or "x"/"y"/"z"), dying away, and ends at the scale it started from.</summary>
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Add(target, "punchscale", args, () => {
			Vector3 from = tr.localScale;
			Vector3 amount = Target(args, "amount", new Vector3(0f, 0f, 0f));
			return t => tr.localScale = from + amount * (float)(Math.Sin(t * Math.PI * 3) * (1 - t));
		});
	}

	/// <summary>Turns the object a step toward "looktarget" (a point or a Transform), closing the gap over about "time".</summary>
	public static void LookUpdate(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		object look = args["looktarget"];
		Vector3 point = look is Transform ? ((Transform)look).position : (Vector3)look;
		Vector3 dir = point - tr.position;
		if (dir.magnitude < 1e-6f) return;
		float step = Time.deltaTime / (args.ContainsKey("time") ? Number(args["time"]) : 1f);
		tr.rotation = Quaternion.Lerp(tr.rotation, Quaternion.LookRotation(dir), Math.Min(1f, step));
	}

	/// <summary>Sets up the screen fade (nothing is drawn): a clear fade on a hidden object that lives until the scene changes.</summary>
	public static void CameraFadeAdd()
	{
		if (cameraFade != null) return;
		cameraFade = new GameObject("iTween Camera Fade");
		cameraFadeAmount = 0f;
	}

	public static void CameraFadeTo(float amount, float time) { CameraFadeTo(Hash("amount", amount, "time", time)); }

	/// <summary>Fades the screen to "amount" (0 clear, 1 black); does nothing before CameraFadeAdd.</summary>
	public static void CameraFadeTo(Hashtable args)
	{
		if (cameraFade == null) return;
		Add(cameraFade, "camerafade", args, () => {
			float from = cameraFadeAmount, to = Number(args["amount"]);
			return t => cameraFadeAmount = from + (to - from) * t;
		});
	}

	public static void Stop()
	{
		foreach (Tween tw in tweens) tw.stopped = true;
		tweens.Clear();
	}

	public static void Stop(GameObject target)
	{
		foreach (Tween tw in tweens.FindAll(x => x.target == target)) Remove(tw);
	}

	static void Add(GameObject target, string kind, Hashtable args, Func<Action<float>> begin)
	{
		if (runner == null)
		{
			tweens.Clear();   // a new runner means the engine was reset: the old tweens went with their objects
			runner = new GameObject("iTween", typeof(Runner));
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		object ease = args["easetype"];
		tweens.Add(new Tween {
			target = target, kind = kind, args = args, begin = begin,
			delay = args.ContainsKey("delay") ? Number(args["delay"]) : 0f,
			time = args.ContainsKey("time") ? Number(args["time"]) : 1f,
			realTime = Flag(args, "ignoretimescale"),
			ease = kind == "punchscale" ? EaseType.linear : ease == null ? EaseType.easeOutExpo : ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true) : (EaseType)ease,
			loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none
		});
	}

	static void Remove(Tween tw)
	{
		tw.stopped = true;
		tweens.Remove(tw);
	}

	static void Step(Tween tw, float delta)
	{
		if (tw.target == null) { Remove(tw); return; }
		if (!tw.target.activeInHierarchy) return;
		if (tw.apply == null)
		{
			tw.delay -= delta;
			if (tw.delay > 0f) return;
			foreach (Tween other in tweens.FindAll(x => x != tw && x.apply != null && x.target == tw.target && x.kind == tw.kind)) Remove(other);
			tw.apply = tw.begin();
			delta = -tw.delay;
		}
		tw.elapsed += delta;
		bool done = tw.time <= 0f || tw.elapsed >= tw.time;
		float t = done ? 1f : tw.elapsed / tw.time;
		tw.apply(Ease(tw.ease, tw.backward ? 1f - t : t));
		if (!done) return;
		if (tw.loop != LoopType.none)
		{
			tw.elapsed = tw.time > 0f ? tw.elapsed - tw.time : 0f;
			if (tw.loop == LoopType.pingPong) tw.backward = !tw.backward;
			return;
		}
		Remove(tw);
		string message = tw.args["oncomplete"] as string;
		if (message == null) return;
		GameObject to = tw.args.ContainsKey("oncompletetarget") ? (GameObject)tw.args["oncompletetarget"] : tw.target;
		if (to != null) to.transform.SendMessage(message, null);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1f - (1f - t) * (1f - t));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case EaseType.easeOutBack: return 1f + 2.70158f * (t - 1f) * (t - 1f) * (t - 1f) + 1.70158f * (t - 1f) * (t - 1f);
			case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * 2 * Math.PI / 3) + 1);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			case EaseType.spring: return 1f - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Pow(1 - t, 3));
			default: return t;
		}
	}

	// The value named key (a Vector3, or a Transform standing for its position), then any "x", "y", "z" over it.
	static Vector3 Target(Hashtable args, string key, Vector3 current)
	{
		object v = args[key];
		Vector3 r = v is Transform ? ((Transform)v).position : v is Vector3 ? (Vector3)v : current;
		if (args.ContainsKey("x")) r.x = Number(args["x"]);
		if (args.ContainsKey("y")) r.y = Number(args["y"]);
		if (args.ContainsKey("z")) r.z = Number(args["z"]);
		return r;
	}

	static Color TargetColor(Hashtable args, Color current)
	{
		Color c = args.ContainsKey("color") ? (Color)args["color"] : current;
		if (args.ContainsKey("a")) c.a = Number(args["a"]);
		return c;
	}

	static Renderer[] Renderers(GameObject target, Hashtable args)
	{
		if (!args.ContainsKey("includechildren") || Flag(args, "includechildren"))
			return target.transform.GetComponentsInChildren<Renderer>(true);
		return target.renderer != null ? new Renderer[] { target.renderer } : new Renderer[0];
	}

	static void SetPosition(Transform tr, bool local, Vector3 p)
	{
		if (local) tr.localPosition = p;
		else tr.position = p;
	}

	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

	static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

	static bool Flag(Hashtable args, string key) { return args.ContainsKey(key) && (bool)args[key]; }

	static float Number(object v) { return Convert.ToSingle(v); }
}
