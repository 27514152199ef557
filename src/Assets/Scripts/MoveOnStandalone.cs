/*
 * Shifts this object vertically by m_y once, at start. The mobile-horizontal flag acts only when
 * the screen is taller than wide, the mobile-vertical flag only when it is wider than tall, and
 * the Android flag always. Each matching flag applies the shift again, so shifts add up. The shift
 * goes into the tk2dCameraAnchor pixel offset, or, with m_updateCameraAnchorScriptPosition off,
 * into a self-space Translate.
 */
using UnityEngine;

public class MoveOnStandalone : MonoBehaviour {
	
	public bool m_moveOnStandalone = true;
	public bool m_moveOnMobileHorizontal = false;
	public bool m_moveOnMobileVertical = false;
	public bool m_moveOnAndroid = false;
	public bool m_moveOnWinPhone = false;

	public bool m_updateCameraAnchorScriptPosition = true;

	/// <summary>
	/// Vertical shift, in pixels when applied to the anchor and in units when translating.
	/// </summary>
	public float m_y;
	
	// Use this for initialization
	void Start () {
		if ( m_moveOnMobileHorizontal )
		{
			if ( Screen.width < Screen.height )
			{
				if ( m_updateCameraAnchorScriptPosition )
				{
					gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2( gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + m_y);	
				}
				else
				{
					gameObject.transform.Translate(0,m_y,0);
				}
			}
		}
		
		if ( m_moveOnMobileVertical )
		{
			if ( Screen.width > Screen.height )
			{
				if ( m_updateCameraAnchorScriptPosition )
				{
					gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2( gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + m_y);	
				}
				else
				{
					gameObject.transform.Translate(0,m_y,0);
				}
			}
		}

		
		if ( m_moveOnAndroid )
		{
			if ( m_updateCameraAnchorScriptPosition )
			{
				gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2( gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,gameObject.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + m_y);	
			}
			else
			{
				gameObject.transform.Translate(0,m_y,0);
			}
		}
		
	}
}
