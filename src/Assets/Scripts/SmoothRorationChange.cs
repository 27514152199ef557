using UnityEngine;

// Turns its object smoothly to a local rotation.
public class SmoothRorationChange : MonoBehaviour
{
	public float m_rotationTime = 1.0f;

	/// <summary>
	/// The target is a local rotation; the turn takes m_rotationTime seconds, eased in and out.
	/// </summary>
	public void StartRotation(Quaternion p_rotation)
	{
		iTween.RotateTo(gameObject, iTween.Hash("rotation", p_rotation.eulerAngles, "islocal", true, "time", m_rotationTime, "easetype", iTween.EaseType.easeInOutQuad));
	}
}
