/*
 * A proxy transform eases toward the target each frame, and the main camera looks at the proxy,
 * which smooths the camera's turn; EnableLookAt pauses or resumes this.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {
	
	public Transform m_target;
	private Transform m_realTarget;
	private bool m_lookAt;
	
	void Start()
	{
		m_realTarget = new GameObject("LookAtTargetSmoothed").transform;
		m_realTarget.position = m_target.position;
		m_lookAt = true;
	}
	
	void Update()
	{
		if (!m_lookAt)
			return;
		// At 60 frames per second the factor is about 0.17, so the proxy closes that share of the
		// gap each frame.
		m_realTarget.position = Vector3.Lerp(m_realTarget.position, m_target.position, Time.deltaTime*10f);
		Camera.main.transform.LookAt(m_realTarget);
	}
	
	public void EnableLookAt(bool p_lookAt)
	{
		m_lookAt = p_lookAt;
	}
}
