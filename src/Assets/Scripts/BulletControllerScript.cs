using UnityEngine;

public class BulletControllerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int toAdd;
		
		toAdd = Random.Range(-20,20);
		// The integer range gives -20..19. The sideways part is taken off the forward push, so 10
		// gives (10, 0, 140).
		gameObject.GetComponent<Rigidbody>().AddForce(toAdd, 0, (150-Mathf.Abs(toAdd)), ForceMode.Impulse);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision collision) {
		Destroy(this.gameObject);
	}
}
