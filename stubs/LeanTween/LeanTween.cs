// Stands in for LeanTween, the tweening library: scale and value tweens on game time, eased by
// setEase, calling setOnComplete's action at the end. A tween ends with its object. One hidden
// object drives them all. (LTEvent is the game's own, in AndroidOmniture.cs.)
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeOutElastic, easeSpring }

public class LTDescr
{
	internal GameObject target;
	internal Action<float> apply;   // sets the value for an eased 0..1
	internal float time, elapsed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}
}

public static class LeanTween
{
	class Runner : MonoBehaviour
	{
		void Update()
		{
			foreach (LTDescr d in tweens.ToArray()) Step(d, Time.deltaTime);
		}
	}

	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject runner;

	public static LTDescr scale(GameObject target, Vector3 to, float time)
	{
		Transform tr = target.transform;
		Vector3 from = tr.localScale;
		return Add(target, time, t => tr.localScale = from + (to - from) * t);
	}

	public static LTDescr value(GameObject target, Action<float> onUpdate, float from, float to, float time)
	{
		return Add(target, time, t => onUpdate(from + (to - from) * t));
	}

	static LTDescr Add(GameObject target, float time, Action<float> apply)
	{
		if (runner == null)
		{
			tweens.Clear();   // a new runner means the engine was reset: the old tweens went with their objects
			runner = new GameObject("LeanTween", typeof(Runner));
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		LTDescr d = new LTDescr { target = target, time = time, apply = apply };
		tweens.Add(d);
		return d;
	}

	static void Step(LTDescr d, float delta)
	{
		if (d.target == null) { tweens.Remove(d); return; }
		d.elapsed += delta;
		bool done = d.time <= 0f || d.elapsed >= d.time;
		d.apply(Ease(d.ease, done ? 1f : d.elapsed / d.time));
		if (!done) return;
		tweens.Remove(d);
		if (d.onComplete != null) d.onComplete();
	}

	static float Ease(LeanTweenType ease, float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutQuad: return t * (2f - t);
			case LeanTweenType.easeOutElastic: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * 2 * Math.PI / 3) + 1);
			case LeanTweenType.easeSpring: return 1f - (float)(Math.Cos(t * Math.PI * 2.5) * Math.Pow(1 - t, 3));
			default: return t;
		}
	}
}
