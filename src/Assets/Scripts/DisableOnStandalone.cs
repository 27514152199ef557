/*
 * Awake sets the object's active state and box collider from flags checked in a fixed order, so a
 * later flag overrides an earlier one.
 */
using UnityEngine;

public class DisableOnStandalone : MonoBehaviour {
	
	public bool m_disableOnStandalone = true;
	public bool m_workInEditor = true;
	public bool m_enableOnStandalone;
	public bool m_disableOnIOS;
	public bool m_disableOnAndroid;
	public bool m_disableOnWinPhone;
	public bool m_disableColliderOnStandalone;
	
	void Awake()
	{
		if (m_disableOnStandalone)
		{
			gameObject.SetActive(true);
		}
		// With both of the first two flags set, the object ends inactive.
		if (m_enableOnStandalone)
		{
			gameObject.SetActive(false);
		}
		if (m_disableColliderOnStandalone)
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		if(m_disableOnAndroid)
		{
			gameObject.SetActive(false);
		}
	}
	
}
