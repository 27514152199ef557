/*
 * Advances the object 0.11 along its local X each physics step and adds a 5-degree turn about
 * world Z once world X passes ±15.
 */
using UnityEngine;

public class MoveOnGamefloorBelt : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}

    void FixedUpdate()
    {
        if (transform.position.x >= 15 || transform.position.x <= -15)
        {
            transform.Rotate(0, 0, -5, Space.World);
        }
        transform.Translate(0.11f, 0, 0, Space.Self);
    }
}
