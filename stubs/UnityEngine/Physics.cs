// Stand-in for UnityEngine (headless): Rigidbody, colliders, collisions and Physics queries (no solver; contacts come from the host).
using System.Collections.Generic;

namespace UnityEngine {

public enum ForceMode { Force, Impulse, VelocityChange }

[System.Flags]
public enum RigidbodyConstraints {
	None = 0, FreezePositionY = 4,
	FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
}

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public float mass = 1f;
	public bool useGravity = true;
	public RigidbodyConstraints constraints;
	// Velocity and angular velocity changes added since the last physics step; Host.Frame applies them after FixedUpdate.
	internal static List<(Rigidbody, Vector3, Vector3)> s_added = new List<(Rigidbody, Vector3, Vector3)>();
	internal static void Step() {
		foreach ((Rigidbody r, Vector3 v, Vector3 w) in s_added) if (!r.m_dead) { r.velocity += v; r.angularVelocity += w; }
		s_added.Clear();
	}
	static Vector3 Delta(Vector3 f, float m, ForceMode mode) {
		switch (mode) {
			case ForceMode.Force: return f / m * Time.fixedDeltaTime;
			case ForceMode.Impulse: return f / m;
			default: return f;
		}
	}
	Vector3 Free(Vector3 v, int shift) {
		int c = (int)constraints >> shift;
		return new Vector3((c & 2) != 0 ? 0f : v.x, (c & 4) != 0 ? 0f : v.y, (c & 8) != 0 ? 0f : v.z);
	}
	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { s_added.Add((this, Free(Delta(force, mass, mode), 0), Vector3.zero)); }
	public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
	/// <summary>
	/// Torque is divided by mass here. Unity scales it by the inverse inertia tensor of the body.
	/// </summary>
	public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { s_added.Add((this, Vector3.zero, Free(Delta(torque, mass, mode), 3))); }
	public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }
	public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force) {
		Vector3 d = transform.position - (position - Vector3.up * upwardsModifier);
		float dist = d.magnitude;
		if (radius > 0f && dist > radius || dist < 1e-6f) return;
		AddForce(d / dist * (radius > 0f ? force * (1f - dist / radius) : force), mode);
	}
}

public class Joint : Component {
	public Rigidbody connectedBody;
}

public class FixedJoint : Joint {}

public class Collider : Component {
	public bool enabled = true;
	public Rigidbody attachedRigidbody {
		get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
	}
	public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	internal static Vector3 LossyScale(Transform t) { Vector3 s = Vector3.one; for (; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale); return s; }
	protected Bounds Box(Vector3 center, Vector3 size) {
		Vector3 s = LossyScale(transform), e = Vector3.Scale(size, s) * 0.5f;
		Quaternion q = transform.rotation;
		Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward, ext = Vector3.zero;
		for (int i = 0; i < 3; i++) ext[i] = Mathf.Abs(ax[i]) * Mathf.Abs(e.x) + Mathf.Abs(ay[i]) * Mathf.Abs(e.y) + Mathf.Abs(az[i]) * Mathf.Abs(e.z);
		return new Bounds(transform.position + q * Vector3.Scale(center, s), ext * 2f);
	}
	public Vector3 ClosestPointOnBounds(Vector3 p) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, p)); }
}

public class BoxCollider : Collider {
	public Vector3 center, size = Vector3.one;
	public override Bounds bounds { get { return Box(center, size); } }
}

public class SphereCollider : Collider {
	public Vector3 center;
	public float radius = 0.5f;
	public override Bounds bounds {
		get { Vector3 s = LossyScale(transform); float m = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); Bounds b = Box(center, Vector3.zero); b.size = Vector3.one * (2f * radius * m); return b; }
	}
}

public struct ContactPoint {
	public Vector3 point, normal;
}

public class Collision {
	public GameObject gameObject;
	public Collider collider;
	public Rigidbody rigidbody;
	public Vector3 relativeVelocity;
	public ContactPoint[] contacts;
}

public struct RaycastHit {
	public Vector3 point;
	public float distance;
	public Collider collider;
}

public static class Physics {
	static HashSet<(Collider, Collider)> s_ignored = new HashSet<(Collider, Collider)>();
	public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	internal static void Reset() { s_ignored.Clear(); Rigidbody.s_added.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }
	internal static IEnumerable<Collider> Live() {
		foreach (GameObject go in Host.LiveObjects)
			if (go != null && go.activeInHierarchy)
				foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) yield return c;
	}
	public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) {
		if (ignore) { s_ignored.Add((a, b)); s_ignored.Add((b, a)); } else { s_ignored.Remove((a, b)); s_ignored.Remove((b, a)); }
	}
	public static bool GetIgnoreCollision(Collider a, Collider b) { return s_ignored.Contains((a, b)); }
	public static Collider[] OverlapSphere(Vector3 position, float radius) {
		List<Collider> r = new List<Collider>();
		// Measures distance to the axis-aligned bounds, so a sphere or rotated box counts as its
		// enclosing box. Unity tests the collider's real shape.
		foreach (Collider c in Live()) if (c.bounds.SqrDistance(position) <= radius * radius) r.Add(c);
		return r.ToArray();
	}
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
		Ray ray = new Ray(origin, direction);
		hitInfo = new RaycastHit { distance = float.PositiveInfinity };
		foreach (Collider c in Live()) {
			Bounds b = c.bounds; float t;
			// Each collider is tested by its axis-aligned bounds, so a sphere or rotated box is
			// hit on its enclosing box. Unity hits the collider's own shape.
			if (b.Contains(origin) || !b.IntersectRay(ray, out t) || t > maxDistance || t >= hitInfo.distance) continue;
			hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
		}
		if (hitInfo.collider != null) return true;
		hitInfo = new RaycastHit();
		return false;
	}
}
}
