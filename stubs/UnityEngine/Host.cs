// Stand-in for the Unity player loop (headless): the host's world, frame loop, messages, scenes, Time, Application, QualitySettings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static partial class Host {
	internal static List<GameObject> s_objects = new List<GameObject>();
	internal static List<GameObject> s_pending = new List<GameObject>();
	internal static List<Coroutine> s_coroutines = new List<Coroutine>();
	internal static List<Object> s_toDestroy = new List<Object>();
	internal static int s_noWake;
	internal static double s_time, s_realtime, s_fixedTime;
	static List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
	static int s_loadIndex = -1;
	static AsyncOperation s_loadOp;
	static Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
	static string s_prefsPath;

	// Other stand-ins clear their static state here.
	internal static Action OnReset;
	public static TextWriter Log { get; set; } = Console.Out;
	public static string CurrentScene { get; private set; }
	public static bool QuitRequested { get; internal set; }

	public static void Reset() {
		foreach (GameObject go in s_objects) {
			go.m_dead = true;
			foreach (Component c in go.m_comps) c.m_dead = true;
		}
		s_objects.Clear(); s_pending.Clear(); s_coroutines.Clear(); s_toDestroy.Clear(); s_scenes.Clear();
		s_noWake = 0; s_loadIndex = -1; s_loadOp = null;
		s_time = s_realtime = s_fixedTime = 0;
		Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
		Input.Clear(); Input.s_next.Clear(); Input.s_nextKeys.Clear(); Input.s_axes.Clear();
		SetScreen(1280, 720);
		s_prefsPath = null;
		PlayerPrefs.s_values.Clear();
		Resources.s_assets.Clear();
		QualitySettings.s_level = 0;
		Application.targetFrameRate = -1;
		Random.Reseed(12345);
		CurrentScene = null;
		QuitRequested = false;
		Physics.Reset();
		if (OnReset != null) OnReset();
	}

	public static string PrefsPath {
		get { return s_prefsPath; }
		set { s_prefsPath = value; PlayerPrefs.Load(); }
	}

	public static void RegisterScene(string name, Action build) { s_scenes.Add(new KeyValuePair<string, Action>(name, build)); }
	public static void RegisterResource(string path, Object asset) { Resources.s_assets[path] = asset; }

	internal static int SceneIndex(string name) {
		int i = s_scenes.FindIndex(s => s.Key == name);
		if (i < 0) Log.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		return i;
	}
	internal static void RequestLoad(int index, AsyncOperation op) {
		if (index < 0) return;
		s_loadIndex = index;
		s_loadOp = op;
	}

	public static void LoadScene(string name) {
		int i = SceneIndex(name);
		if (i >= 0) Switch(i);
	}

	static void Switch(int index) {
		foreach (GameObject go in s_objects.ToArray())
			if (go.transform.m_parent == null && !go.m_prefab && !go.m_persistent) DestroyNow(go);
		s_objects.RemoveAll(g => g.m_dead);
		CurrentScene = s_scenes[index].Key;
		s_noWake++;
		s_scenes[index].Value();
		s_noWake--;
		Flush();
	}

	public static void Frame() {
		// Every frame advances a fixed 1/30 s of real time, scaled by timeScale for game time;
		// Unity uses the measured length of each frame instead.
		float dt = 1f / 30f;
		Time.deltaTime = dt * Time.timeScale;
		s_time += Time.deltaTime;
		s_realtime += dt;
		Time.frameCount++;
		Input.Advance();
		foreach (MonoBehaviour mb in Scripts())
			if (!mb.m_started && mb.m_live) { mb.m_started = true; Send(mb, "Start"); }
		while (s_fixedTime + Time.fixedDeltaTime <= s_time + 1e-6) {
			s_fixedTime += Time.fixedDeltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			Message("FixedUpdate");
			Rigidbody.Step();
		}
		Time.deltaTime = dt * Time.timeScale;
		Message("Update");
		foreach (Coroutine c in s_coroutines.ToArray()) {
			if (c.m_done) continue;
			if (c.m_owner.m_dead || !c.m_owner.m_go.activeInHierarchy) c.m_done = true;
			else if (c.Ready) c.Step();
		}
		s_coroutines.RemoveAll(c => c.m_done);
		Message("LateUpdate");
		Object[] due = s_toDestroy.ToArray();
		s_toDestroy.Clear();
		foreach (Object o in due) DestroyNow(o);
		s_objects.RemoveAll(g => g.m_dead);
		if (s_loadIndex >= 0) {
			int index = s_loadIndex;
			AsyncOperation op = s_loadOp;
			s_loadIndex = -1;
			s_loadOp = null;
			Switch(index);
			if (op != null) op.m_done = true;
			Broadcast("OnLevelWasLoaded", index);
		}
		Input.Clear();
	}

	public static void Run(float seconds) {
		for (int n = (int)Math.Ceiling(seconds * 30f - 1e-4); n > 0; n--) Frame();
	}

	public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

	public static GameObject FindAny(string nameOrPath) {
		foreach (GameObject go in LiveObjects) if (Matches(go, nameOrPath)) return go;
		return null;
	}
	public static IEnumerable<GameObject> SceneObjects { get { return LiveObjects.ToArray(); } }

	public static GameObject MakePrefab(GameObject root) {
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) {
			t.gameObject.m_prefab = true;
			s_pending.Remove(t.gameObject);
		}
		return root;
	}
	// Builds a prefab without waking its scripts, also outside a scene builder.
	public static GameObject MakePrefab(Func<GameObject> build) {
		s_noWake++;
		GameObject root = build();
		MakePrefab(root);
		s_noWake--;
		Flush();
		return root;
	}

	// Live scene and DontDestroyOnLoad objects (not prefabs, not destroyed), active or not, in creation order.
	internal static IEnumerable<GameObject> LiveObjects {
		get { foreach (GameObject go in s_objects) if (!go.m_dead && !go.m_prefab) yield return go; }
	}

	internal static bool Matches(GameObject go, string path) {
		string[] parts = path.Split('/');
		Transform t = go.transform;
		for (int i = parts.Length - 1; i >= 0; i--) {
			if (parts[i] == "" && i == 0) return t == null;
			if (t == null || t.gameObject.name != parts[i]) return false;
			t = t.m_parent;
		}
		return true;
	}

	internal static void Register(GameObject go) {
		s_objects.Add(go);
		if (s_noWake > 0) s_pending.Add(go);
	}

	internal static void Flush() {
		if (s_noWake > 0) return;
		GameObject[] pending = s_pending.ToArray();
		s_pending.Clear();
		foreach (GameObject go in pending)
			if (!go.m_dead && !go.m_prefab && go.activeInHierarchy) WakeObject(go);
	}

	internal static void WakeObject(GameObject go) {
		foreach (Component c in go.m_comps.ToArray()) {
			if (!(c is MonoBehaviour mb) || mb.m_dead || !go.activeInHierarchy) continue;
			if (!mb.m_awake) { mb.m_awake = true; Send(mb, "Awake"); }
			if (mb.m_enabled && !mb.m_live && !mb.m_dead && go.activeInHierarchy) { mb.m_live = true; Send(mb, "OnEnable"); }
		}
	}

	static void WakeTree(GameObject go) {
		if (!go.activeInHierarchy) return;
		WakeObject(go);
		foreach (Transform child in go.transform.m_children.ToArray()) WakeTree(child.gameObject);
	}

	static void Disable(GameObject go, bool stop) {
		foreach (Component c in go.m_comps.ToArray())
			if (c is MonoBehaviour mb) {
				if (stop) StopCoroutines(mb);
				if (mb.m_live) { mb.m_live = false; Send(mb, "OnDisable"); }
			}
		foreach (Transform child in go.transform.m_children.ToArray())
			if (child.gameObject.m_active) Disable(child.gameObject, stop);
	}

	internal static void ActiveChanged(GameObject go, bool was) {
		bool now = go.activeInHierarchy;
		if (go.m_prefab || was == now) return;
		if (!now) Disable(go, true);
		else if (s_noWake == 0) WakeTree(go);
	}

	internal static void EnabledChanged(MonoBehaviour mb) {
		if (mb.m_enabled && mb.m_awake && !mb.m_live && mb.m_go.activeInHierarchy && !mb.m_go.m_prefab) { mb.m_live = true; Send(mb, "OnEnable"); }
		else if (!mb.m_enabled && mb.m_live) { mb.m_live = false; Send(mb, "OnDisable"); }
	}

	internal static void StopCoroutines(MonoBehaviour mb) {
		foreach (Coroutine c in s_coroutines) if (c.m_owner == mb) c.m_done = true;
	}

	internal static void DestroyNow(Object o) {
		if (o == null) return;
		if (o is GameObject go) {
			Transform[] tree = go.GetComponentsInChildren<Transform>(true);
			if (go.activeInHierarchy) Disable(go, true);
			foreach (Transform t in tree)
				foreach (Component c in t.gameObject.m_comps.ToArray())
					if (c is MonoBehaviour mb) { StopCoroutines(mb); if (mb.m_awake && !mb.m_dead) Send(mb, "OnDestroy"); }
			foreach (Transform t in tree) {
				t.gameObject.m_dead = true;
				foreach (Component c in t.gameObject.m_comps) c.m_dead = true;
			}
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
		} else if (o is Component c && !(c is Transform)) {
			if (c is MonoBehaviour mb) {
				StopCoroutines(mb);
				if (mb.m_live) { mb.m_live = false; Send(mb, "OnDisable"); }
				if (mb.m_awake) Send(mb, "OnDestroy");
			}
			c.m_go.m_comps.Remove(c);
			c.m_dead = true;
		} else if (!(o is Component)) o.m_dead = true;
	}

	// Enabled scripts of active scene and DontDestroyOnLoad objects, in creation order.
	internal static IEnumerable<MonoBehaviour> Scripts() {
		var list = new List<MonoBehaviour>();
		foreach (GameObject go in LiveObjects)
			if (go.activeInHierarchy)
				foreach (Component c in go.m_comps) if (c is MonoBehaviour mb && mb.m_live) list.Add(mb);
		return list;
	}

	internal static void Message(string name, params object[] args) {
		foreach (MonoBehaviour mb in Scripts())
			if (mb.m_live && mb.m_started) Send(mb, name, args);
	}

	internal static void Broadcast(string name, params object[] args) {
		foreach (MonoBehaviour mb in Scripts()) if (mb.m_live) Send(mb, name, args);
	}

	internal static MethodInfo FindMethod(Type type, string name, int argc) {
		var key = (type, name, argc);
		if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && (found == null || m.GetParameters().Length == argc)) found = m;
		return s_methods[key] = found;
	}

	// Calls a message on a script if it has it; a returned IEnumerator runs as a coroutine.
	internal static bool Send(MonoBehaviour mb, string name, params object[] args) {
		MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
		if (m == null) return false;
		object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		if (r is IEnumerator e) mb.StartCoroutine(e);
		return true;
	}
}

public static class Time {
	/// <summary>
	/// This stub returns the frame's time even inside FixedUpdate, whereas Unity returns the fixed
	/// time step's time there.
	/// </summary>
	public static float time { get { return (float)Host.s_time; } }
	public static float deltaTime { get; internal set; }
	public static float fixedDeltaTime { get; set; } = 0.02f;
	public static float timeScale { get; set; } = 1f;
	public static float realtimeSinceStartup { get { return (float)Host.s_realtime; } }
	/// <summary>
	/// An internal field in this stub, so game code cannot read it; in Unity frameCount is a public
	/// read-only property.
	/// </summary>
	internal static int frameCount;
}

public static class Application {
	public static bool isPlaying { get { return true; } }
	public static int targetFrameRate { get; set; } = -1;
	public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name), null); }
	public static AsyncOperation LoadLevelAsync(string name) {
		AsyncOperation op = new AsyncOperation();
		Host.RequestLoad(Host.SceneIndex(name), op);
		return op;
	}
	/// <summary>
	/// Only writes the URL to the log; Unity opens it in the system browser.
	/// </summary>
	public static void OpenURL(string url) { Host.Log.WriteLine("OpenURL " + url); }
	/// <summary>
	/// Sets a flag, sends OnApplicationQuit and logs, but frames keep running; a Unity player
	/// closes the application after OnApplicationQuit.
	/// </summary>
	public static void Quit() {
		Host.QuitRequested = true;
		Host.Broadcast("OnApplicationQuit");
		Host.Log.WriteLine("Application.Quit");
	}
}

public static class QualitySettings {
	internal static int s_level;
	/// <summary>
	/// Stores the index and applies no settings, unlike Unity, which switches to that level's
	/// quality settings.
	/// </summary>
	public static void SetQualityLevel(int index) { s_level = index; }
	public static int GetQualityLevel() { return s_level; }
}

}

namespace UnityEngine.SceneManagement {
// The game only imports this namespace; the scene switching itself is Application.LoadLevel.
public static class SceneManager {}
}
