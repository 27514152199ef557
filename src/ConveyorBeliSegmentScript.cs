using UnityEngine;

public class ConveyorBeliSegmentScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	/// <summary>
	/// Hits on a segment run no logic here.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
	}
}
