using UnityEngine;

public class MovableObjectSoundUpdater : MonoBehaviour {

	float m_previousMovementSpeed;
	float m_currentMovementSpeed;
	
	Vector3 m_previousPosition;
	
	// Use this for initialization
	void Start ()
	{
		m_currentMovementSpeed = 0;
		// Speed is clamped to 0..1, so -999 never matches and the first step always reports.
		m_previousMovementSpeed = -999;
		m_previousPosition = transform.position;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		UpdateMovementSound();
	}
	
	void UpdateMovementSound()
	{
		// Distance moved per fixed step times 5, capped at 1. Example: 0.1 units gives 0.5.
		m_currentMovementSpeed = Vector3.Distance(m_previousPosition,transform.position);
		m_currentMovementSpeed *= 5;
		
		if ( m_currentMovementSpeed > 1 )
		{
			m_currentMovementSpeed = 1;
		}
		
		// The sound manager is called only when the value changes.
		if ( m_currentMovementSpeed != m_previousMovementSpeed )
		{
			//callback to GM to set looped sound set volume
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().UpdateWallMoveSound(m_currentMovementSpeed);
		}
		
		m_previousMovementSpeed = m_currentMovementSpeed;
		
		m_currentMovementSpeed = 0;
		
		m_previousPosition = transform.position;
	}
}
