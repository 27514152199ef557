/*
 * Caches the first direct child tagged wallsTopFlashIgniter when it starts; break stops the scan
 * at that child.
 */
using UnityEngine;

public class WallManagerScript : MonoBehaviour {

	private GameObject m_flashIgniter;
	
	void Start () {
	
		foreach( Transform child in gameObject.transform )
		{
			if( child.gameObject.CompareTag("wallsTopFlashIgniter") == true)
			{
				m_flashIgniter = child.gameObject;
				break;
			}
		}		
	}
	
	
	void OnCollisionEnter(Collision collision) {
    	

    }
}
