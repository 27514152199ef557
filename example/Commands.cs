/*
 * Runs the game by text commands. Start registers the scenes, loads the first one and prints its
 * name, so it must be called before Execute. Execute splits each line into words, checks how many
 * the command needs, and passes the action to Host, to buttons through their UIButton fields, or
 * to the output writer. m_scene remembers the last scene printed, so a scene change is reported
 * once. m_lastTouch carries the previous finger position from one touch command to the next, which
 * gives each touch its movement since the last one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;

// The player's side of the start: reads one command a line and plays Unity's part (see README).
public class Commands
{
	private readonly TextWriter m_out;
	private Vector2? m_lastTouch;
	private string m_scene;

	public Commands(TextWriter output)
	{
		m_out = output;
	}

	public void Start()
	{
		Scenes.RegisterAll();
		Host.LoadScene(Scenes.First);
		ReportScene();
	}

	public bool Execute(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the empty
		// parts that runs of spaces would leave.
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#"))
			return true;
		// need counts the command word itself. For example, "touch began 100 200" has 4 words and
		// "move Ball 1 2 3" has 5. A command not listed here needs only its own word.
		int need = " wait tap key prefs alert pause ".Contains(" " + a[0] + " ") ? 2 : " hold screen hit enter exit ".Contains(" " + a[0] + " ") ? 3 : a[0] == "touch" ? 4 : a[0] == "move" ? 5 : 1;
		if (a.Length < need)
			throw new ArgumentException(a[0] + " needs " + (need - 1) + " argument(s)");
		switch (a[0])
		{
		case "wait": Host.Run(F(a[1])); break;
		case "tap": Send(a[1], b => b.m_click); break;
		case "hold":
			// The order is down, run the given time, then up. The receiver sees the button held
			// for that long.
			Send(a[1], b => b.m_down);
			Host.Run(F(a[2]));
			Send(a[1], b => b.m_up);
			break;
		case "touch": Touch(a); break;
		case "key":
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
			Host.Frame();
			break;
		case "screen": Host.SetScreen(int.Parse(a[1]), int.Parse(a[2])); break;
		case "hit": Contact(a, Host.Hit(Find(a[1]), Find(a[2]))); break;
		case "enter": Contact(a, Host.Enter(Find(a[1]), Find(a[2]))); break;
		case "exit": Contact(a, Host.Exit(Find(a[1]), Find(a[2]))); break;
		case "move": Find(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); break;
		case "pause": Host.ApplicationPause(bool.Parse(a[1])); break;
		case "alert": EtceteraAndroidManager.AnswerAlert(a[1]); break;
		// The words after "look" are joined with single spaces, so "look Main Light" finds the
		// object named "Main Light".
		case "look": if (a.Length > 1) LookAt(string.Join(" ", a, 1, a.Length - 1)); else Look(); break;
		case "prefs": m_out.WriteLine(a[1] + " = " + Pref(a[1])); break;
		// Returns before ReportScene, so quitting prints nothing more.
		case "quit": return false;
		default: m_out.WriteLine("unknown command: " + a[0]); break;
		}
		ReportScene();
		// A false result tells the caller to stop reading lines once the game has asked to quit.
		return !Host.QuitRequested;
	}

	private static float F(string s)
	{
		// Uses the invariant culture, so "0.5" parses the same way whatever the machine's locale
		// is.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	private GameObject Find(string name)
	{
		GameObject go = Host.FindAny(name);
		if (go == null)
			throw new ArgumentException("no object named " + name);
		return go;
	}

	private void Contact(string[] a, bool delivered)
	{
		if (!delivered)
			m_out.WriteLine("no contact between " + a[1] + " and " + a[2] + " (inactive, no enabled collider, or ignoring each other)");
	}

	/// <summary>
	/// method picks which of the button's three messages to send. If that message is null, the
	/// button has nothing for this phase and no message is sent.
	/// </summary>
	private void Send(string name, Func<UIButton, string> method)
	{
		GameObject go = Find(name);
		UIButton button = go.GetComponent<UIButton>();
		if (button == null)
			throw new ArgumentException(name + " is not a button");
		Collider collider = go.GetComponentInChildren<Collider>();
		// Only the first collider found on the object or its children is checked. An object with
		// no collider counts as tappable if it is active.
		if (!go.activeInHierarchy || collider != null && !collider.enabled)
		{
			m_out.WriteLine(name + " is not active");
			return;
		}
		if (method(button) != null)
			button.m_target.SendMessage(method(button), SendMessageOptions.DontRequireReceiver);
	}

	private void Touch(string[] a)
	{
		// The phase name is not case-sensitive, so "began" and "Began" both work. An optional
		// fifth word sets tapCount, which is 1 otherwise.
		TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), a[1], true);
		Vector2 position = new Vector2(F(a[2]), F(a[3]));
		Touch t = new Touch();
		t.phase = phase;
		t.position = position;
		// The delta is measured from the previous touch. For example, a touch at (100,200)
		// followed by one at (130,200) gives (30,0). A Began phase, or a touch with no earlier
		// one, gives zero.
		t.deltaPosition = phase == TouchPhase.Began || m_lastTouch == null ? Vector2.zero : position - m_lastTouch.Value;
		t.deltaTime = Time.deltaTime;
		t.tapCount = a.Length > 4 ? int.Parse(a[4]) : 1;
		// Ending a touch clears the stored position, so the next touch starts with zero movement.
		m_lastTouch = phase == TouchPhase.Ended ? (Vector2?)null : position;
		Host.SetTouches(t);
		Host.Frame();
	}

	private static string Pref(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return "(none)";
		// If the result is anything other than the "\0" default, it is taken as a stored string.
		// Otherwise the float is read with NaN as its marker, and if that also fails the int is
		// read.
		string s = PlayerPrefs.GetString(key, "\0");
		if (s != "\0")
			return s;
		float f = PlayerPrefs.GetFloat(key, float.NaN);
		return float.IsNaN(f) ? PlayerPrefs.GetInt(key).ToString() : f.ToString(CultureInfo.InvariantCulture);
	}

	private void ReportScene()
	{
		// m_scene starts as null, so the first call always prints the scene.
		if (Host.CurrentScene != m_scene)
		{
			m_scene = Host.CurrentScene;
			m_out.WriteLine("scene: " + m_scene);
		}
	}

	/// <summary>
	/// Prints only what a player would see: non-empty, visible text on active objects that Hidden
	/// does not rule out, plus any camera fade, a gravity other than the default, and an open
	/// alert.
	/// </summary>
	public void Look()
	{
		m_out.WriteLine("scene: " + Host.CurrentScene);
		foreach (GameObject go in Host.SceneObjects.Where(o => o.activeInHierarchy))
		{
			tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
			GUIText gui = go.GetComponent<GUIText>();
			if (Hidden(go.transform))
				continue;
			if (mesh != null && mesh.enabled && mesh.color.a > 0 && !string.IsNullOrEmpty(mesh.text))
				m_out.WriteLine("  " + go.name + ": " + mesh.text);
			if (gui != null && gui.enabled && gui.color.a > 0 && !string.IsNullOrEmpty(gui.text))
				m_out.WriteLine("  " + go.name + ": " + gui.text);
		}
		if (iTween.CameraFadeAmount > 0)
			m_out.WriteLine("  camera fade: " + iTween.CameraFadeAmount.ToString("0.00", CultureInfo.InvariantCulture));
		if (Physics.gravity != new Vector3(0f, -9.81f, 0f))
			m_out.WriteLine("  gravity: " + Physics.gravity);
		if (EtceteraAndroid.OpenAlertTitle != null)
			m_out.WriteLine("  alert: " + EtceteraAndroid.OpenAlertTitle);
	}

	private static bool Hidden(Transform t)
	{
		// An object is hidden if its x is at least Screen.width or its y is at least Screen.height
		// from the origin, either way. For example, x = 1500 on a 1280-wide screen. It is also
		// hidden if it, or any parent, has an x or y scale of zero.
		if (Mathf.Abs(t.position.x) >= Screen.width || Mathf.Abs(t.position.y) >= Screen.height)
			return true;
		for (; t != null; t = t.parent)
			if (t.localScale.x == 0 || t.localScale.y == 0)
				return true;
		return false;
	}

	private void LookAt(string name)
	{
		GameObject go = Find(name);
		Transform t = go.transform;
		m_out.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
		// Prints one line per component. Each line adds only the details that fit its kind:
		// whether it is disabled, velocity, material and alpha, light intensity, or audio state.
		foreach (Component c in go.GetComponents<Component>())
			m_out.WriteLine("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : "")
				+ (c is Rigidbody ? " velocity " + ((Rigidbody)c).velocity : "")
				+ (c is Renderer && ((Renderer)c).sharedMaterial != null ? " material " + ((Renderer)c).sharedMaterial.name + " alpha " + ((Renderer)c).sharedMaterial.color.a : "")
				+ (c is Light ? " intensity " + ((Light)c).intensity : "")
				+ (c is AudioSource ? (((AudioSource)c).isPlaying ? " playing" : " stopped") + " volume " + ((AudioSource)c).volume : ""));
	}
}
