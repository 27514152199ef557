// Stand-in for UnityEngine (headless): Object, the base of engine objects (null semantics, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

public class Object {
	static int s_nextId;
	internal int m_id = ++s_nextId;
	internal bool m_dead;
	string m_name = "";

	public virtual string name { get { return m_name; } set { m_name = value; } }
	public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	public override bool Equals(object o) { return o is Object b ? this == b : o == null && m_dead; }
	public override int GetHashCode() { return m_id; }

	static bool Alive(Object o) { return (object)o != null && !o.m_dead; }
	public static bool operator ==(Object a, Object b) {
		if ((object)a == null || (object)b == null) return !Alive(a) && !Alive(b);
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return Alive(o); }

	public static void Destroy(Object obj) { if (Alive(obj)) Host.s_toDestroy.Add(obj); }
	public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
	public static void DontDestroyOnLoad(Object obj) {
		GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
		if (go == null) return;
		Transform t = go.transform;
		while (t.m_parent != null) t = t.m_parent;
		t.gameObject.m_persistent = true;
	}

	public static Object FindObjectOfType(Type type) {
		foreach (GameObject go in Host.LiveObjects)
			if (go.activeInHierarchy)
				foreach (Component c in go.m_comps)
					if (type.IsInstanceOfType(c)) return c;
		return null;
	}
	public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

	public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, Quaternion.identity); }
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, position, rotation); }

	static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object {
		GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
		var map = new Dictionary<Object, Object>();
		Host.s_noWake++;
		GameObject root = CloneTree(src, null, map);
		root.name = src.name + "(Clone)";
		if (position != null) {
			root.transform.position = position.Value;
			root.transform.rotation = rotation;
		}
		foreach (var pair in map)
			if (pair.Value is Component c && !(c is Transform)) Remap(c, c.GetType(), map);
		Host.s_noWake--;
		Host.Flush();
		return (T)map[original];
	}

	static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
		GameObject go = new GameObject(src.name);
		go.tag = src.tag;
		go.m_active = src.m_active;
		map[src] = go;
		Transform t = go.transform, st = src.transform;
		map[st] = t;
		t.m_parent = parent;
		if (parent != null) parent.m_children.Add(t);
		t.m_lp = st.m_lp; t.m_lr = st.m_lr; t.m_ls = st.m_ls;
		foreach (Component c in src.m_comps) {
			if (c is Transform) continue;
			// Copies every field, private and non-serialized ones included. Unity's Instantiate
			// copies only serialized fields and leaves the others as the constructor sets them.
			Component n = (Component)c.MemberwiseClone();
			n.m_id = ++s_nextId;
			n.m_go = go;
			if (n is MonoBehaviour mb) mb.m_awake = mb.m_started = mb.m_live = false;
			go.m_comps.Add(n);
			map[c] = n;
		}
		foreach (Transform child in st.m_children) CloneTree(child.gameObject, t, map);
		return go;
	}

	static void Remap(object o, Type type, Dictionary<Object, Object> map) {
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string))
					f.SetValue(o, Copy(f.GetValue(o), map));
	}

	static object Copy(object v, Dictionary<Object, Object> map) {
		if (v == null || v is string || v.GetType().IsValueType) return v;
		if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
		if (v is Array a) {
			Array c = (Array)a.Clone();
			for (int i = 0; i < c.Length; i++) c.SetValue(Copy(c.GetValue(i), map), i);
			return c;
		}
		Type t = v.GetType();
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
			IList c = (IList)Activator.CreateInstance(t, v);
			for (int i = 0; i < c.Count; i++) c[i] = Copy(c[i], map);
			return c;
		}
		if (t.IsSerializable && t.Assembly != typeof(object).Assembly) {
			object c = RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != null; b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, f.GetValue(v));
			Remap(c, t, map);
			return c;
		}
		// Any other reference, such as a Dictionary, is shared by the original and the clone.
		// Unity does not serialize such fields, so its clones get their own.
		return v;
	}
}

}
