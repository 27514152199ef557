// Stand-in for iTween (headless), written from this project's callers: each tween is a component on its target, run over simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component to its target. The component waits out its delay, and on its
/// first Update it finishes any running tween of the same group on that object and records the
/// start values. Every Update then eases progress from the time elapsed. Without a loop, once the
/// full time has passed the end value is set, the component destroys itself and any oncomplete
/// message is sent. The camera fade is only the shared number s_fadeAmount, animated by a Fade
/// tween on one plain object.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce, easeInBack, easeOutBack, easeInOutBack, elastic, punch }
	/// <summary>
	/// Only none and pingPong exist here; iTween's LoopType also has loop.
	/// </summary>
	public enum LoopType { none, pingPong }
	enum Kind { Move, MoveBy, Scale, Rotate, RotateBy, Color, Alpha, Punch, Fade }

	// Read by the host: camera fade, 0 = clear, 1 = black (0 while there is no fade object).
	public static float CameraFadeAmount { get { return s_fade != null ? s_fadeAmount : 0f; } }
	static GameObject s_fade;
	static float s_fadeAmount;

	Kind m_kind;
	Hashtable m_args;
	float m_t0, m_time, m_delay;
	EaseType m_ease;
	LoopType m_loop;
	bool m_real, m_local, m_begun, m_over;
	Vector3 m_from, m_to, m_applied;
	List<ColorSlot> m_slots;

	internal class ColorSlot { public Func<Color> Get; public Action<Color> Set; public Color From, To; }

	internal static List<ColorSlot> ColorSlots(GameObject go, List<ColorSlot> list = null) {
		list = list ?? new List<ColorSlot>();
		var tm = go.GetComponent<tk2dTextMesh>();
		var sp = go.GetComponent<tk2dBaseSprite>();
		var r = go.GetComponent<Renderer>();
		if (tm != null) list.Add(new ColorSlot { Get = () => tm.color, Set = c => tm.color = c });
		else if (sp != null) list.Add(new ColorSlot { Get = () => sp.color, Set = c => sp.color = c });
		else if (r != null) list.Add(new ColorSlot { Get = () => r.material.color, Set = c => r.material.color = c });
		// Children are always included here; iTween honours an "includechildren" argument, which
		// this stub ignores.
		foreach (Transform child in go.transform) ColorSlots(child.gameObject, list);
		return list;
	}

	internal static Color Mix(Color a, Color b, float t) { return t == 1f ? b : new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable();
		// An odd trailing argument is silently dropped here, while iTween's Hash reports an error
		// on an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Alpha, args); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void PunchPosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, Hash("amount", amount, "time", time, "easetype", EaseType.linear)); }

	// Fades from the given alpha (set now) back to the current one.
	public static void FadeFrom(GameObject target, Hashtable args) {
		args = Lower(args);
		float from = Alpha(args);
		var slots = ColorSlots(target);
		foreach (var s in slots) { s.To = s.Get(); Color c = s.To; c.a = from; s.Set(c); }
		args["slots"] = slots;
		Launch(target, Kind.Alpha, args);
	}
	public static void FadeFrom(GameObject target, float alpha, float time) { FadeFrom(target, Hash("alpha", alpha, "time", time)); }

	// Per-frame step of every colour's alpha towards "alpha" over "time".
	public static void FadeUpdate(GameObject target, Hashtable args) {
		args = Lower(args);
		float to = Alpha(args), time = Num(args, "time", 1f);
		float k = time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
		foreach (var s in ColorSlots(target)) { Color c = s.Get(); c.a += (to - c.a) * k; s.Set(c); }
	}

	public static float FloatUpdate(float currentValue, float targetValue, float speed) {
		return currentValue + (targetValue - currentValue) * Mathf.Clamp01(Time.deltaTime * speed);
	}

	public static void Stop(GameObject target) {
		foreach (var t in target.GetComponents<iTween>()) t.Finish();
	}

	public static GameObject CameraFadeAdd() {
		// Unlike iTween's CameraFadeAdd, which builds a full-screen texture object, this makes an
		// empty GameObject; nothing is drawn, and the host reads CameraFadeAmount instead.
		if (s_fade == null) { s_fade = new GameObject("iTween Camera Fade"); s_fadeAmount = 0f; }
		return s_fade;
	}
	public static void CameraFadeTo(float amount, float time) { CameraFadeTo(Hash("amount", amount, "time", time)); }
	public static void CameraFadeTo(Hashtable args) { Launch(CameraFadeAdd(), Kind.Fade, args); }
	public static void CameraFadeFrom(float amount, float time) {
		float back = CameraFadeAmount;
		CameraFadeAdd();
		s_fadeAmount = amount;
		CameraFadeTo(back, time);
	}

	static Hashtable Lower(Hashtable args) {
		var h = new Hashtable();
		foreach (DictionaryEntry e in args) h[((string)e.Key).ToLowerInvariant()] = e.Value;
		return h;
	}

	static float Num(Hashtable h, string key, float def) { return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : def; }
	static float Alpha(Hashtable h) { return Num(h, h.ContainsKey("alpha") ? "alpha" : "amount", 0f); }

	static T Pick<T>(Hashtable h, string key, T def) where T : struct {
		if (!h.ContainsKey(key)) return def;
		object v = h[key];
		return v is string s ? (T)System.Enum.Parse(typeof(T), s, true) : (T)v;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		var t = target.AddComponent<iTween>();
		t.Init(kind, Lower(args));
	}

	void Init(Kind kind, Hashtable args) {
		m_kind = kind;
		m_args = args;
		m_time = Num(args, "time", 1f);
		m_delay = Num(args, "delay", 0f);
		m_ease = Pick(args, "easetype", EaseType.easeOutExpo);
		m_loop = Pick(args, "looptype", LoopType.none);
		m_real = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		m_local = args.ContainsKey("islocal") && (bool)args["islocal"];
		m_t0 = Now();
	}

	float Now() { return m_real ? Time.realtimeSinceStartup : Time.time; }

	void Begin() {
		m_begun = true;
		foreach (var other in gameObject.GetComponents<iTween>())
			if (other != this && other.m_begun && !other.m_over && Group(other.m_kind) == Group(m_kind)) other.Finish();
		Transform tr = transform;
		switch (m_kind) {
		case Kind.Move: m_from = m_local ? tr.localPosition : tr.position; m_to = (Vector3)m_args["position"]; break;
		case Kind.MoveBy: case Kind.RotateBy: m_to = (Vector3)m_args["amount"]; break;
		case Kind.Scale: m_from = tr.localScale; m_to = (Vector3)m_args["scale"]; break;
		case Kind.Rotate:
			m_from = m_local ? tr.localEulerAngles : tr.eulerAngles;
			m_to = (Vector3)m_args["rotation"];
			for (int i = 0; i < 3; i++) m_to[i] = m_from[i] + ((m_to[i] - m_from[i]) % 360f + 540f) % 360f - 180f;
			break;
		case Kind.Punch: m_from = tr.localPosition; m_to = (Vector3)m_args["amount"]; break;
		case Kind.Color: case Kind.Alpha:
			m_slots = m_args.ContainsKey("slots") ? (List<ColorSlot>)m_args["slots"] : ColorSlots(gameObject);
			foreach (var s in m_slots) {
				s.From = s.Get();
				if (m_kind == Kind.Color) s.To = (Color)m_args["color"];
				else if (!m_args.ContainsKey("slots")) { s.To = s.From; s.To.a = Alpha(m_args); }
			}
			break;
		case Kind.Fade: m_from.x = s_fadeAmount; m_to.x = Num(m_args, "amount", 0f); break;
		}
	}

	static int Group(Kind k) { return k == Kind.Move || k == Kind.MoveBy || k == Kind.Punch ? 0 : k == Kind.Rotate || k == Kind.RotateBy ? 1 : k == Kind.Color || k == Kind.Alpha ? 2 : 10 + (int)k; }

	void Update() {
		if (m_over) return;
		float elapsed = Now() - m_t0 - m_delay;
		if (elapsed < 0f) return;
		if (!m_begun) Begin();
		float p = m_time > 0f ? elapsed / m_time : 1f;
		if (m_loop == LoopType.none) {
			if (p >= 1f) { Apply(1f); Complete(); } else Apply(Ease(m_ease, p));
			return;
		}
		int cycle = (int)p;
		p -= cycle;
		if (m_loop == LoopType.pingPong && cycle % 2 == 1) p = 1f - p;
		Apply(Ease(m_ease, p));
	}

	void Apply(float e) {
		Transform tr = transform;
		Vector3 v = e == 1f ? m_to : m_from + (m_to - m_from) * e;
		switch (m_kind) {
		case Kind.Move: if (m_local) tr.localPosition = v; else tr.position = v; break;
		case Kind.Scale: tr.localScale = v; break;
		case Kind.Rotate: if (m_local) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
		case Kind.MoveBy: case Kind.RotateBy:
			Space space = m_args.ContainsKey("space") ? (Space)m_args["space"] : Space.Self;
			Vector3 step = m_to * e - m_applied;
			m_applied = m_to * e;
			if (m_kind == Kind.MoveBy) tr.Translate(step, space); else tr.Rotate(step * 360f, space);
			break;
		case Kind.Punch: tr.localPosition = m_from + m_to * (e >= 1f ? 0f : Ease(EaseType.punch, e)); break;
		case Kind.Color: case Kind.Alpha:
			foreach (var s in m_slots) s.Set(Mix(s.From, s.To, e));
			break;
		case Kind.Fade: s_fadeAmount = v.x; break;
		}
	}

	void Complete() {
		Finish();
		if (!m_args.ContainsKey("oncomplete")) return;
		var target = m_args.ContainsKey("oncompletetarget") ? (GameObject)m_args["oncompletetarget"] : gameObject;
		target.SendMessage((string)m_args["oncomplete"], m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	void Finish() {
		m_over = true;
		Destroy(this);
	}

	// Ease curves: t in 0..1 to progress (0 at the start, 1 at the end; punch returns to 0).
	internal static float Ease(EaseType e, float t) {
		int i = (int)e;
		if (i < 12) {
			int n = i / 3 + 2;
			switch (i % 3) {
			case 0: return Mathf.Pow(t, n);
			case 1: return 1f - Mathf.Pow(1f - t, n);
			default: return t < 0.5f ? Mathf.Pow(2f, n - 1) * Mathf.Pow(t, n) : 1f - Mathf.Pow(2f, n - 1) * Mathf.Pow(1f - t, n);
			}
		}
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (e) {
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInOutExpo: return t <= 0f || t >= 1f ? t : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : 1f - Mathf.Pow(2f, 10f - 20f * t) / 2f;
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
		case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
		case EaseType.easeInOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (1f + Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f))) / 2f;
		case EaseType.spring: return 1f - Mathf.Cos(t * Mathf.PI * 4.5f) * Mathf.Pow(2f, -6f * t) * (1f - t);
		case EaseType.bounce:
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: t -= 1f; return 1f + t * t * ((s + 1f) * t + s);
		case EaseType.easeInOutBack: return t < 0.5f ? 2f * t * t * ((s2 + 1f) * 2f * t - s2) : 1f + 2f * (t - 1f) * (t - 1f) * ((s2 + 1f) * 2f * (t - 1f) + s2);
		case EaseType.elastic: return t <= 0f || t >= 1f ? t : 1f + Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * Mathf.PI / 3f);
		case EaseType.punch: return Mathf.Sin(t * Mathf.PI * 3f) * (1f - t);
		default: return t;
		}
	}
}
