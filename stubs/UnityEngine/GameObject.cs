// Stand-in for UnityEngine (headless): GameObject, its components, active state, messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object {
	internal List<Component> m_comps = new List<Component>();
	internal bool m_active = true, m_prefab, m_persistent;
	Transform m_transform;

	public string tag = "Untagged";

	public GameObject(string name) {
		this.name = name;
		m_transform = new Transform();
		m_transform.m_go = this;
		m_comps.Add(m_transform);
		Host.Register(this);
	}

	public Transform transform { get { return m_transform; } }
	public bool activeSelf { get { return m_active; } }
	public bool activeInHierarchy { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); } }
	/// <summary>
	/// Only compares strings in this stub; Unity reports an error when the tag is not defined.
	/// </summary>
	public bool CompareTag(string t) { return tag == t; }

	public void SetActive(bool value) {
		if (m_active == value) return;
		bool was = activeInHierarchy;
		m_active = value;
		Host.ActiveChanged(this, was);
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type, true);
		c.m_go = this;
		m_comps.Add(c);
		if (Host.s_noWake == 0 && !m_prefab && activeInHierarchy) Host.WakeObject(this);
		return c;
	}

	public T GetComponent<T>() {
		foreach (Component c in m_comps) if (c is T t) return t;
		return default(T);
	}
	public T[] GetComponents<T>() {
		var list = new List<T>();
		foreach (Component c in m_comps) if (c is T t) list.Add(t);
		return list.ToArray();
	}
	public T GetComponentInChildren<T>(bool includeInactive = false) {
		if (!includeInactive && !activeInHierarchy) return default(T);
		T found = GetComponent<T>();
		if (found != null) return found;
		foreach (Transform child in m_transform.m_children) {
			found = child.gameObject.GetComponentInChildren<T>(includeInactive);
			if (found != null) return found;
		}
		return default(T);
	}
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var list = new List<T>();
		Collect(list, includeInactive);
		return list.ToArray();
	}
	void Collect<T>(List<T> list, bool includeInactive) {
		if (!includeInactive && !activeInHierarchy) return;
		foreach (Component c in m_comps) if (c is T t) list.Add(t);
		foreach (Transform child in m_transform.m_children) child.gameObject.Collect(list, includeInactive);
	}

	public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool received = false;
		if (activeInHierarchy)
			foreach (Component c in m_comps.ToArray())
				if (c is MonoBehaviour mb && !mb.m_dead && Host.Send(mb, methodName, value)) received = true;
		if (!received && options == SendMessageOptions.RequireReceiver)
			Host.Log.WriteLine("SendMessage " + methodName + " has no receiver!");
	}

	public static GameObject Find(string name) {
		foreach (GameObject go in Host.LiveObjects)
			if (go.activeInHierarchy && Host.Matches(go, name)) return go;
		return null;
	}
}

}
