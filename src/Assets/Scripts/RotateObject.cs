using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float speed = 0.1f;
    public int direction;
    private int m_frameCounter;

	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Even values spin +speed degrees per physics step about world Y. Odd values, negatives
        // included, spin the other way.
        if(direction % 2 == 0)
        {
            GetComponent<Rigidbody>().transform.Rotate(0.0f, speed, 0.0f, Space.World);
        }
        else
        {
            GetComponent<Rigidbody>().transform.Rotate(0.0f, -speed, 0.0f, Space.World);
        }
	}
}
