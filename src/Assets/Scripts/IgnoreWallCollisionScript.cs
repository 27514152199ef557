/*
 * On contact with a border-tagged object, stops collisions between this body and that collider
 * from then on. On contact with a conveyor belt, it locks the Y position and all rotation.
 */
using UnityEngine;

public class IgnoreWallCollisionScript : MonoBehaviour 
{
	// Use this for initialization

	void Start()
	{

	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.CompareTag("border")) 
		{
			Physics.IgnoreCollision(GetComponent<Rigidbody>().GetComponent<Collider>(), collision.collider);
		}
		
		if(collision.gameObject.CompareTag("conveyorBelt"))
		{
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		}
	}
}
