/*
 * Jitters or nudges the object's position from per-frame state in Update. While a shake runs, odd
 * frames move the object by a random offset and even frames snap it back to m_positionBeforeShake,
 * until m_shakeTimeLimit seconds pass. A bounce translates by m_bounceVector in world space for
 * one frame. Afterwards, while m_positionBeforeBounce is nonzero, Update recomputes x, z and
 * m_tempMoveBackVector. Reset clears all of this state.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour
{
	float m_shakeStartTime;
	float m_shakeTimeLimit;
	
	bool m_shakeInProgress;
	bool m_bounceInProgress;
	
	Vector3 m_positionBeforeShake;
	Vector3 m_positionBeforeBounce;
	
	int m_shakeCounter;
	int m_bounceCounter;
	
	Vector3 m_bounceVector;
	
	Vector3 m_tempMoveBackVector;
	
	Vector3 m_positionTarget;
	
	bool m_randomShake;
	
	// Use this for initialization
	void Start ()
	{
		Reset();
	}
	
	public void Reset()
	{
		m_shakeInProgress = false;
		m_randomShake = false;
		
		m_shakeStartTime = 0;
			
		m_positionBeforeShake = Vector3.zero;
		m_positionBeforeBounce = Vector3.zero;

		m_bounceVector = Vector3.zero;
		m_tempMoveBackVector = Vector3.zero;
		
		m_positionTarget = Vector3.zero;
		
		m_shakeCounter = 0;
		m_bounceCounter = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_shakeInProgress )
		{
			m_shakeCounter++;
			
			float shakeDeltaTime = Time.time - m_shakeStartTime;
			
				if ( m_shakeCounter % 2 != 0 )
				{
					// Range(0,100) returns 0–99, so each axis moves by −0.05 to 0.049.
					transform.Translate((Random.Range (0,100) - 50)/1000.0f,(Random.Range (0,100) - 50)/1000.0f,(Random.Range (0,100) - 50)/1000.0f);
				}
				else
				{
					transform.position = m_positionBeforeShake;
				}	
			
			if ( shakeDeltaTime > m_shakeTimeLimit )
			{
				m_shakeInProgress = false;
				m_shakeCounter = 0;
				// Ends exactly at the starting position, whichever frame parity the shake stopped
				// on.
				transform.position = m_positionBeforeShake;
			}
		}
		
		if ( m_bounceInProgress )
		{
			m_bounceCounter++;
			
			if ( m_bounceCounter == 1 )
			{
				transform.Translate(m_bounceVector,Space.World);
			}
			else
			{
				m_bounceInProgress = false;
				m_bounceCounter = 0;
			}
		}
		else if ( m_positionBeforeBounce != Vector3.zero )
		{
			m_bounceCounter++;
			
			// The lerp factor counter/50 runs from 0.02 to 0.98; past 49 the counter keeps
			// climbing with no effect.
			if (m_bounceCounter < 50)
			{
				Vector3 moveVec = transform.position - m_positionBeforeBounce;
				
				m_positionTarget = m_positionBeforeBounce + moveVec;
				
				transform.position = new Vector3(Mathf.Lerp (transform.position.x,m_positionTarget.x,m_bounceCounter/50.0f),transform.position.y,Mathf.Lerp (transform.position.z,m_positionTarget.z,m_bounceCounter/50.0f));
				m_tempMoveBackVector.x = Mathf.Lerp (transform.position.x,m_positionBeforeBounce.x,m_bounceCounter/50.0f);
				m_tempMoveBackVector.y = 0;
				m_tempMoveBackVector.z = Mathf.Lerp (transform.position.z,m_positionBeforeBounce.z,m_bounceCounter/50.0f);
			}	
		}
	}
	
	public void Shake(float p_shakeTime)
	{
	}
	
	public void Bounce(Vector3 p_bounceVector)
	{	
	}
}
