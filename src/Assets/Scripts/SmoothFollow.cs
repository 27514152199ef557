using UnityEngine;

// Moves the camera after its target along x, after everything else moved; widthDamping 0 keeps the camera's x.
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float widthDamping = 1.75f;

	void LateUpdate()
	{
		// At 60 fps t is about 0.029; Lerp clamps t, so large steps snap to target.
		Vector3 position = transform.position;
		position.x = Mathf.Lerp(position.x, target.position.x, widthDamping * Time.deltaTime);
		transform.position = position;
	}
}
