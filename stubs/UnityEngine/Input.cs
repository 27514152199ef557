// Stand-in for UnityEngine (headless): Input (touches, keys, axes set by the host), Touch, TouchPhase, KeyCode, Screen.
using System.Collections.Generic;

namespace UnityEngine {

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public enum KeyCode { Escape }

public struct Touch {
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int tapCount;
	public TouchPhase phase;
}

public static class Input {
	internal static List<Touch> s_next = new List<Touch>();
	internal static HashSet<KeyCode> s_nextKeys = new HashSet<KeyCode>();
	internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
	static Touch[] s_touches = new Touch[0];
	static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

	public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
	public static int touchCount { get { return s_touches.Length; } }
	public static Touch GetTouch(int index) { return s_touches[index]; }
	public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
	/// <summary>
	/// An axis the host never set reads 0 here. Unity throws an ArgumentException for an axis that
	/// is not set up in its Input Manager.
	/// </summary>
	public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }

	internal static void Advance() {
		s_touches = s_next.ToArray();
		s_next.Clear();
		s_keys = new HashSet<KeyCode>(s_nextKeys);
		s_nextKeys.Clear();
	}
	internal static void Clear() {
		s_touches = new Touch[0];
		s_keys.Clear();
	}
}

public static class Screen {
	public static int width { get; internal set; } = 1280;
	public static int height { get; internal set; } = 720;
}

public static partial class Host {
	public static void SetTouches(params Touch[] touches) { Input.s_next.Clear(); Input.s_next.AddRange(touches); }
	public static void PressKey(KeyCode key) { Input.s_nextKeys.Add(key); }
	public static void SetAxis(string axis, float value) { Input.s_axes[axis] = value; }
	public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
}

}
