// Stand-in for UnityEngine (headless): Transform (parent/children, local and world position, rotation, scale) and Space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Transforms store local position, rotation and scale and compute world values by walking up
/// parent links. SetParent moves the child between children lists, by default rewrites the local
/// values so the world pose stays, and reports any active-state change to Host.
/// </summary>
public enum Space { World, Self }

public class Transform : Component, IEnumerable {
	internal Transform m_parent;
	internal List<Transform> m_children = new List<Transform>();
	internal Vector3 m_lp = Vector3.zero, m_ls = Vector3.one;
	internal Quaternion m_lr = Quaternion.identity;

	public Vector3 localPosition { get { return m_lp; } set { m_lp = value; } }
	public Quaternion localRotation { get { return m_lr; } set { m_lr = value; } }
	public Vector3 localScale { get { return m_ls; } set { m_ls = value; } }
	public Vector3 localEulerAngles { get { return m_lr.eulerAngles; } set { m_lr = Quaternion.Euler(value); } }

	public Vector3 position {
		get { return m_parent == null ? m_lp : m_parent.TransformPoint(m_lp); }
		set { m_lp = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return m_parent == null ? m_lr : m_parent.rotation * m_lr; }
		set { m_lr = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 lossyScale { get { return m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls); } }
	public Vector3 right { get { return rotation * Vector3.right; } }

	/// <summary>
	/// These are internal here, while Unity's TransformPoint and InverseTransformPoint are public.
	/// </summary>
	internal Vector3 TransformPoint(Vector3 p) {
		Vector3 q = m_lp + m_lr * Vector3.Scale(m_ls, p);
		return m_parent == null ? q : m_parent.TransformPoint(q);
	}
	internal Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 q = Quaternion.Inverse(m_lr) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_lp);
		return Div(q, m_ls);
	}
	static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

	public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
	public int childCount { get { return m_children.Count; } }
	public Transform GetChild(int index) { return m_children[index]; }
	public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

	public void SetParent(Transform p, bool worldPositionStays = true) {
		if (p == m_parent) return;
		Vector3 pos = position, scale = lossyScale;
		Quaternion rot = rotation;
		bool was = gameObject.activeInHierarchy;
		if (m_parent != null) m_parent.m_children.Remove(this);
		m_parent = p;
		if (p != null) p.m_children.Add(this);
		if (worldPositionStays) {
			position = pos;
			rotation = rot;
			m_ls = p == null ? scale : Div(scale, p.lossyScale);
		}
		Host.ActiveChanged(gameObject, was);
	}

	public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
	public void Translate(Vector3 v, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? v : rotation * v; }

	public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
	public void Rotate(Vector3 euler, Space relativeTo = Space.Self) {
		Quaternion q = Quaternion.Euler(euler);
		if (relativeTo == Space.Self) m_lr = m_lr * q;
		else rotation = q * rotation;
	}

	public void LookAt(Transform target) { LookAt(target.position); }
	public void LookAt(Vector3 target) {
		Vector3 d = target - position;
		if (d.sqrMagnitude == 0) return;
		float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
		rotation = Quaternion.Euler(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
	}
}

}
