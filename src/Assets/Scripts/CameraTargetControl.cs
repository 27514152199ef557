/*
 * Moves this target by the same per-frame displacement as m_objectToFollow, keeping x within plus
 * or minus m_maxSidePosition. The static s_ready flag is set after each Update. Reset, which Start
 * also calls, copies the followed object's local position, zeroes x and clears s_ready.
 */
using UnityEngine;

public class CameraTargetControl : MonoBehaviour {
	public GameObject m_objectToFollow;

	Vector3 m_targetPrevPosition;
	Vector3 m_transitionVector;
	Vector3 m_newPosition;
	Vector3 m_tempPosition;

	public float m_maxSidePosition;
	
	public static bool s_ready = false;

	// Use this for initialization
	void Start () {
		Reset();
	}
	
	public void Reset() {
		s_ready = false;
		m_transitionVector = Vector3.zero;
		
		this.transform.localPosition = m_objectToFollow.transform.localPosition;

		m_targetPrevPosition = m_objectToFollow.transform.position;
		
		m_newPosition = this.transform.position;
		m_newPosition.x = 0;
		
		this.transform.position = m_newPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Only the change since the last frame is applied, so the x offset set in Reset is kept.
		m_transitionVector = m_objectToFollow.transform.position - m_targetPrevPosition;
		m_targetPrevPosition = m_objectToFollow.transform.position;
		
		m_newPosition = this.transform.position;
		
		m_newPosition += m_transitionVector;
		
		m_tempPosition = m_newPosition;
		
		// If the followed object is past a side limit, x snaps to that limit; otherwise the moved
		// x is clamped. For example, with a limit of 3, an object at x 4 gives x 3.
		if (m_objectToFollow.transform.position.x < -m_maxSidePosition) {
			m_tempPosition.x = -m_maxSidePosition;
		} else if (m_objectToFollow.transform.position.x  > m_maxSidePosition) {
			m_tempPosition.x = m_maxSidePosition;
		} else if (m_tempPosition.x < -m_maxSidePosition) {
			m_tempPosition.x = -m_maxSidePosition;
		} else if(m_tempPosition.x  > m_maxSidePosition) {
			m_tempPosition.x = m_maxSidePosition;
		}

		this.transform.position = m_tempPosition;

		s_ready = true;
	}
}
