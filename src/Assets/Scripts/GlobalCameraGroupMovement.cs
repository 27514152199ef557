/*
 * Moves and rotates this object to a camera-group pose chosen by screen shape, taken from
 * CameraSetup's static horizontal or vertical position and rotation. InitLevelStartMove tweens
 * there over a given time with iTween ease-in-out, and RepositionCamera does the same with zero
 * time.
 */
using UnityEngine;
using System.Collections;

public class GlobalCameraGroupMovement : MonoBehaviour
{
	private bool m_levelStartMove;
	private bool m_levelFinishedMove;

	private int m_counter;

	public GameObject m_gameplayManager;

	private Vector3 m_topCameraPosition;
	private Vector3 m_topCameraRotation;
	private Vector3 m_levelCameraPositionModif;
	private Vector3 m_levelCameraRotationModif;

	public bool m_alternateCameraSettings = false;	
	private float m_alternateCameraSettingsZPosMod = 11f;
	private float m_alternateCameraSettingsXRotMod = 11f;

	/// <summary>
	/// Waits in scaled time, then disables the first Blur component found on this object or its
	/// children.
	/// </summary>
	IEnumerator DisableBlurAfterDelay(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		GetComponentInChildren<Blur>().enabled = false;
	}

	public void InitLevelStartMove(float p_time)
	{
		// Only a strictly wider screen uses the horizontal pose; a square screen gets the vertical
		// one.
		if(Screen.width > Screen.height)
		{
			m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationHorizontal;
			m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationHorizontal;
		}
		else
		{
			m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationVertical;
			m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationVertical;
		}

		// Position and rotation are sent as two separate iTween calls with the same time and
		// easing, so both finish together.
		Hashtable _args = new Hashtable();
		_args.Add("position", m_levelCameraPositionModif);
		_args.Add("time", p_time);
		_args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(gameObject, _args);

		Hashtable _args1 = new Hashtable();
		_args1.Add("rotation", m_levelCameraRotationModif);
		_args1.Add("time", p_time);
		_args1.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateTo(gameObject, _args1);
	}
	
	public void RepositionCamera()
	{
		//we want camera to arrive to its position immediatelly
		float _time = 0;

		if(Screen.width > Screen.height)
		{
			m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationHorizontal;
			m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationHorizontal;
		}
		else
		{
			m_levelCameraPositionModif = CameraSetup.s_globalCameraGroupPosition_rotationVertical;
			m_levelCameraRotationModif = CameraSetup.s_globalCameraGroupRotation_rotationVertical;
		}
		
		// With time 0 the tween reaches the target pose at once instead of easing there.
		Hashtable _args = new Hashtable();
		_args.Add("position", m_levelCameraPositionModif);
		_args.Add("time", _time);
		_args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(gameObject, _args);

		Hashtable _args1 = new Hashtable();
		_args1.Add("rotation", m_levelCameraRotationModif);
		_args1.Add("time", _time);
		_args1.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateTo(gameObject, _args1);
	}
}
