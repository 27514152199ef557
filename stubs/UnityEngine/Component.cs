// Stand-in for UnityEngine (headless): Component, Behaviour, MonoBehaviour, coroutines, yield instructions and script attributes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {

public class Component : Object {
	internal GameObject m_go;

	public GameObject gameObject { get { return m_go; } }
	public Transform transform { get { return m_go.transform; } }
	public override string name { get { return m_go.name; } set { m_go.name = value; } }
	/// <summary>
	/// Here tag can only be read, while Unity's Component.tag can also be set.
	/// </summary>
	public string tag { get { return m_go.tag; } }
	public bool CompareTag(string t) { return m_go.tag == t; }

	public T GetComponent<T>() { return m_go.GetComponent<T>(); }
	public T GetComponentInChildren<T>(bool includeInactive = false) { return m_go.GetComponentInChildren<T>(includeInactive); }
}

public class Behaviour : Component {
	internal bool m_enabled = true;
	public bool enabled {
		get { return m_enabled; }
		set {
			if (m_enabled == value) return;
			m_enabled = value;
			if (this is MonoBehaviour mb) Host.EnabledChanged(mb);
		}
	}
}

public class MonoBehaviour : Behaviour {
	internal bool m_awake, m_started, m_live;

	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!m_go.activeInHierarchy) {
			Host.Log.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return null;
		}
		Coroutine c = new Coroutine(this, routine);
		Host.s_coroutines.Add(c);
		c.Step();
		return c;
	}
	public Coroutine StartCoroutine(string methodName, object value = null) {
		MethodInfo m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
		return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null));
	}
}

public class YieldInstruction {}

public sealed class WaitForSeconds : YieldInstruction {
	internal float m_seconds;
	public WaitForSeconds(float seconds) { m_seconds = seconds; }
}

/// <summary>
/// Unlike Unity's AsyncOperation, this one exposes no isDone or progress.
/// </summary>
public class AsyncOperation : YieldInstruction {
	internal bool m_done;
}

public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour m_owner;
	IEnumerator m_root;
	internal bool m_done;
	Coroutine m_waiter;
	object m_wait;
	int m_frame;
	double m_until;

	internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
		m_owner = owner;
		m_root = routine;
	}

	internal bool Ready {
		get {
			if (Time.frameCount <= m_frame) return false;
			if (m_wait is WaitForSeconds) return Host.s_time >= m_until - 1e-5;
			if (m_wait is AsyncOperation op) return op.m_done;
			if (m_wait is Coroutine co) return co.m_done;
			return true;
		}
	}

	internal void Step() {
		if (!m_root.MoveNext()) {
			m_done = true;
			if (m_waiter != null && !m_waiter.m_done && m_waiter.Ready) m_waiter.Step();
			return;
		}
		m_wait = m_root.Current;
		m_frame = Time.frameCount;
		if (m_wait is WaitForSeconds w) m_until = Host.s_time + w.m_seconds;
		else if (m_wait is IEnumerator e) m_wait = m_owner.StartCoroutine(e);
		if (m_wait is Coroutine co) co.m_waiter = this;
	}
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute {}
[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute {}

}
