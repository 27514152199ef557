/*
 * Moves a cursor image from joystick input each physics step, adding the "Joy X" and "Joy Y" axes
 * times 25 to running totals. Each total is clamped to half the tk2dCamera native resolution
 * either side of zero.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour {
	public GameObject m_customCursorImage;

	float m_joySensitivity = 25;
	float m_mouseSensitivity = 25;

	float m_offsetX;
	float m_offsetY;

	float m_posXFinal;
	float m_posYFinal;

	tk2dCamera m_tk2dCamera;
	float m_tk2dCameraNativeResolutionX;
	float m_tk2dCameraNativeResolutionY;

	float m_joyX;
	float m_joyY;

	float m_mouseX;
	float m_mouseY;

	// Use this for initialization
	void Start () {
		m_tk2dCamera = FindObjectOfType<tk2dCamera>();

		m_tk2dCameraNativeResolutionX = m_tk2dCamera.nativeResolutionWidth;
		m_tk2dCameraNativeResolutionY = m_tk2dCamera.nativeResolutionHeight;

		m_joyX = 0;
		m_joyY = 0;
		m_mouseX = 0;
	}
	
	void FixedUpdate () {
		m_joyX += Input.GetAxis ("Joy X") * m_joySensitivity;
		m_joyY += Input.GetAxis ("Joy Y") * m_joySensitivity;

		// For example, a native width of 960 limits x to -480..480.
		m_joyX = Mathf.Clamp (m_joyX, -m_tk2dCameraNativeResolutionX/2, m_tk2dCameraNativeResolutionX/2);
		m_joyY = Mathf.Clamp (m_joyY, -m_tk2dCameraNativeResolutionY/2, m_tk2dCameraNativeResolutionY/2);
		
		m_customCursorImage.transform.position = new Vector3(m_joyX, m_joyY, 0f);
	}
}
