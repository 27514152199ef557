// Stand-in for UnityEngine (headless): renderers, materials, lights, particles, GUIText and cameras (state only, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Renderers, lights, text and cameras only hold state; material copies the current material once
/// per owner, and Camera.main is the first enabled Camera on an active object tagged MainCamera.
/// </summary>
public class Material : Object {
	internal object m_owner;
	Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
	Dictionary<string, float> m_floats = new Dictionary<string, float>();
	public Material(Material source = null) {
		name = source != null ? source.name + " (Instance)" : "Default-Material";
		if (source != null) { m_colors = new Dictionary<string, Color>(source.m_colors); m_floats = new Dictionary<string, float>(source.m_floats); }
	}
	public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	public void SetColor(string prop, Color c) { m_colors[prop] = c; }
	public Color GetColor(string prop) { Color c; return m_colors.TryGetValue(prop, out c) ? c : Color.white; }
	public void SetFloat(string prop, float f) { m_floats[prop] = f; }
	public float GetFloat(string prop) { float f; return m_floats.TryGetValue(prop, out f) ? f : 0f; }
	internal static Material Own(ref Material m, object owner) {
		if (m == null || m.m_owner != owner) m = new Material(m) { m_owner = owner };
		return m;
	}
}

public class Texture2D : Object {}

public class Renderer : Component {
	Material m_material;
	public bool enabled = true;
	/// <summary>
	/// There is no setter here, unlike Unity, where sharedMaterial can be assigned.
	/// </summary>
	public Material sharedMaterial { get { return m_material; } }
	public Material material { get { return Material.Own(ref m_material, this); } set { m_material = value; } }
}

public class MeshRenderer : Renderer {}

public class LineRenderer : Renderer {
	public List<Vector3> positions = new List<Vector3>();
	public float startWidth = 1f, endWidth = 1f;
	public void SetPosition(int index, Vector3 p) { while (positions.Count <= index) positions.Add(Vector3.zero); positions[index] = p; }
	public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
}

public class ParticleSystem : Component {
	public float duration = 5f;
}

public class ParticleEmitter : Component {
	public float maxEnergy = 3f;
}

public class Light : Behaviour {
	public float intensity = 1f, shadowStrength = 1f;
	public Color color = Color.white;
}

public class GUIText : Behaviour {
	Material m_material;
	public string text = "";
	public Color color = Color.white;
	public Material material { get { return Material.Own(ref m_material, this); } }
}

public class Camera : Behaviour {
	public static Camera main {
		get {
			foreach (GameObject go in Host.LiveObjects)
				if (go != null && go.activeInHierarchy && go.CompareTag("MainCamera"))
					foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) return c;
			return null;
		}
	}
}
}
