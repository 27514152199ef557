/*
 * Sets the global Physics.gravity to m_targetGravity when its action fires, optionally playing the
 * left or right gravity-change sound. In toggle mode, each call flips between the target and the
 * gravity captured in Start. With m_enabled set, the change is applied at Start.
 */
using UnityEngine;

public class GravityChangerScript : DefaultAction 
{
    public bool m_enabled;
    public bool m_switchOnOff;
    public Vector3 m_targetGravity = new Vector3(0, -19, 0);
    private Vector3 m_initialGravity;

    public bool m_playLeftSound;
    public bool m_playRightSound;

	// Use this for initialization
	void Start () 
    {
        m_initialGravity = Physics.gravity;

	    if(m_enabled)
        {
            InitAction();
        }
	}

    public override void InitAction()
    {
        if(m_switchOnOff)
        {
            // The toggle compares against the gravity recorded at Start. If other code has changed
            // gravity in between, this call restores the start value instead of applying the
            // target.
            if(Physics.gravity == m_initialGravity)
            {
                Physics.gravity = m_targetGravity;

                if(m_playLeftSound)
                {
                    GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeLeft();
                }

                if(m_playRightSound)
                {
                    GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeRight();
                }
            }
            else
            {
                Physics.gravity = m_initialGravity;
            }
        }
        else
        {
            Physics.gravity = m_targetGravity;

            if(m_playLeftSound)
            {
                GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeLeft();
            }

            if(m_playRightSound)
            {
                GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayGravityChangeRight();
            }
        }
    }
}
