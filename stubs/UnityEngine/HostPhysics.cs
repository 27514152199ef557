// Stand-in for Unity's physics engine (headless): the host delivers the contacts and trigger events.
namespace UnityEngine {

public static partial class Host {
	static bool Touching(GameObject a, GameObject b, out Collider ca, out Collider cb) {
		ca = a != null ? a.GetComponent<Collider>() : null; cb = b != null ? b.GetComponent<Collider>() : null;
		if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
		return ca != null && cb != null && ca.enabled && cb.enabled && !Physics.GetIgnoreCollision(ca, cb);
	}
	static Collision Describe(GameObject other, Collider oc, Rigidbody orb, Vector3 rel, Vector3 p, Vector3 n) {
		return new Collision { gameObject = other, collider = oc, rigidbody = orb, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = p, normal = n } } };
	}
	// A contact is delivered only between two active objects with enabled colliders that do not ignore each other; false when it is not.
	public static bool Hit(GameObject a, GameObject b) {
		Collider ca, cb;
		if (!Touching(a, b, out ca, out cb)) return false;
		Rigidbody ra = ca.attachedRigidbody, rb = cb.attachedRigidbody;
		Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
		Vector3 pa = a.transform.position, pb = b.transform.position;
		Vector3 p = cb.ClosestPointOnBounds(pa), n = (pa - p).normalized;
		if (n == Vector3.zero) n = (pa - pb).normalized;
		Collision forA = Describe(b, cb, rb, vb - va, p, n), forB = Describe(a, ca, ra, va - vb, p, -n);
		// Sent even when neither object has a Rigidbody. Unity delivers OnCollisionEnter only when
		// at least one of the pair has a non-kinematic Rigidbody.
		a.SendMessage("OnCollisionEnter", forA, SendMessageOptions.DontRequireReceiver);
		if (b != null && b.activeInHierarchy) b.SendMessage("OnCollisionEnter", forB, SendMessageOptions.DontRequireReceiver);
		return true;
	}
	static bool Trigger(string message, GameObject a, GameObject b) {
		Collider ca, cb;
		if (!Touching(a, b, out ca, out cb)) return false;
		a.SendMessage(message, cb, SendMessageOptions.DontRequireReceiver);
		if (b != null && b.activeInHierarchy) b.SendMessage(message, ca, SendMessageOptions.DontRequireReceiver);
		return true;
	}
	public static bool Enter(GameObject a, GameObject b) { return Trigger("OnTriggerEnter", a, b); }
	public static bool Exit(GameObject a, GameObject b) { return Trigger("OnTriggerExit", a, b); }
}
}
