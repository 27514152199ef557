/*
 * Welds this object with a FixedJoint to the first border or rotating-floor object it collides
 * with. The flag keeps later contacts from adding more joints.
 */
using UnityEngine;

public class JointOnCollisionScript : MonoBehaviour 
{
    private bool m_alreadyJoined;

	// Use this for initialization
	void Start() 
    {
        m_alreadyJoined = false;
	}

    void OnCollisionEnter(Collision collision)
    {
        if(!m_alreadyJoined)
        {
            if(collision.collider.gameObject.CompareTag("border") || collision.collider.gameObject.CompareTag("rotatingFloor"))
            {
                FixedJoint joint = gameObject.AddComponent<FixedJoint>();
                joint.connectedBody = collision.collider.gameObject.GetComponent<Rigidbody>();
                m_alreadyJoined = true;
            }
        }
    }

	
}
