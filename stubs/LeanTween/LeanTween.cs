// Stand-in for LeanTween (headless), written from this project's callers: tweens run by a hidden manager over simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub knows only these four ease types; LeanTween itself offers many more, such as cubic,
/// elastic and bounce easings.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInOutQuad }

public class LTDescr {
	internal enum Kind { Value, MoveLocal, MoveLocalY, MoveY, Alpha }
	internal Kind kind;
	internal GameObject target;
	internal Vector3 from, to;
	internal float t0, time, delay;
	internal LeanTweenType ease;
	internal Action<float> onValue;
	internal bool started;
	internal List<iTween.ColorSlot> slots;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }

	internal void Begin() {
		started = true;
		Transform tr = target.transform;
		if (kind == Kind.MoveLocal) from = tr.localPosition;
		if (kind == Kind.MoveLocalY) from.x = tr.localPosition.y;
		if (kind == Kind.MoveY) from.x = tr.position.y;
		if (kind == Kind.Alpha) { slots = iTween.ColorSlots(target); foreach (var s in slots) s.From = s.Get(); }
	}

	internal void Apply(float p) {
		float e = iTween.Ease((iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), ease.ToString()), p);
		Vector3 v = e == 1f ? to : from + (to - from) * e;
		Transform tr = target.transform;
		switch (kind) {
		case Kind.Value: onValue(v.x); break;
		case Kind.MoveLocal: tr.localPosition = v; break;
		case Kind.MoveLocalY: { Vector3 l = tr.localPosition; l.y = v.x; tr.localPosition = l; break; }
		case Kind.MoveY: { Vector3 w = tr.position; w.y = v.x; tr.position = w; break; }
		case Kind.Alpha: foreach (var s in slots) { Color c = s.From; c.a = e == 1f ? to.x : s.From.a + (to.x - s.From.a) * e; s.Set(c); } break;
		}
	}
}

public static class LeanTween {
	static readonly List<LTDescr> s_tweens = new List<LTDescr>();
	static LeanTweenRunner s_runner;

	internal class LeanTweenRunner : MonoBehaviour {
		void Update() { Step(); }
	}

	static LTDescr Add(LTDescr.Kind kind, GameObject target, Vector3 from, Vector3 to, float time) {
		if (s_runner == null) {
			s_tweens.Clear();
			var go = new GameObject("LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_runner = go.AddComponent<LeanTweenRunner>();
		}
		var d = new LTDescr { kind = kind, target = target, from = from, to = to, time = time, t0 = Time.time };
		s_tweens.Add(d);
		return d;
	}

	static Vector3 X(float f) { return new Vector3(f, 0f, 0f); }

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) {
		var d = Add(LTDescr.Kind.Value, gameObject, X(from), X(to), time);
		d.onValue = callOnUpdate;
		return d;
	}
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.MoveLocal, gameObject, Vector3.zero, to, time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.MoveLocalY, gameObject, Vector3.zero, X(to), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.MoveY, gameObject, Vector3.zero, X(to), time); }
	public static LTDescr alpha(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.Alpha, gameObject, Vector3.zero, X(to), time); }

	public static void cancel(GameObject gameObject) { s_tweens.RemoveAll(d => d.target == gameObject); }

	static void Step() {
		foreach (var d in s_tweens.ToArray()) {
			if (!s_tweens.Contains(d)) continue;
			if (d.target == null) { s_tweens.Remove(d); continue; }
			float elapsed = Time.time - d.t0 - d.delay;
			if (elapsed < 0f) continue;
			if (!d.started) d.Begin();
			float p = d.time > 0f ? elapsed / d.time : 1f;
			if (p >= 1f) s_tweens.Remove(d);
			d.Apply(Mathf.Min(p, 1f));
		}
	}
}
