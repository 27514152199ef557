/*
 * Shifts the pad, its seal-gap object and its bottom object by a world-space vector. In zone-only
 * modes it instead moves just the pad movement zone, or moves nothing. Whenever the vector has a Z
 * component, that Z is stored as the ball restart Z offset and the three-second seal-gap bonus is
 * activated. The pad defaults to the gameplay manager's pad when none is assigned.
 */
using UnityEngine;

public class PadTranslationScript : DefaultAction
{
    public Vector3 m_translationVector;
    public GameObject m_pad;
	public GameObject m_sealGapObject;
	public GameObject m_bottomBBObject;
    public GameObject m_padMovementZone;
    
    public bool m_translatePadMovementZoneOnly;
    public bool m_switchPadMovementZoneOnly;

	// Use this for initialization
	void Start () 
    {
        if(m_pad == null)
        {
            m_pad = GameplayManagerScript.mInstance.m_padObject; 
        }
	}

    public override void InitAction()
    {
        TranslatePad();
    }

    private void TranslatePad()
    {
        // The two zone flags are checked in order, so if both are set only the translate-zone
        // branch runs.
        if(m_translatePadMovementZoneOnly)
        {
			m_padMovementZone.transform.Translate(m_translationVector, Space.World);

			if (m_translationVector.z != 0)
			{
				// change zone 3 sec
				BallControl.s_restartBallZTranslate = m_translationVector.z;
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP_3SEC, true);
			}

        }
        else if(m_switchPadMovementZoneOnly)
        {
            if (m_translationVector.z != 0)
            {
                // change zone 3 sec
                BallControl.s_restartBallZTranslate = m_translationVector.z;
                GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP_3SEC, true);
            }
        }
        else
        {
            // m_sealGapObject and m_bottomBBObject must be assigned for this branch, because only
            // m_pad has a default.
            m_pad.transform.Translate(m_translationVector, Space.World);
            m_sealGapObject.transform.Translate(m_translationVector, Space.World);
            m_bottomBBObject.transform.Translate(m_translationVector, Space.World);

			if (m_translationVector.z != 0)
			{
				// change zone 3 sec
				BallControl.s_restartBallZTranslate = m_translationVector.z;
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_SEAL_GAP_3SEC, true);
			}
        }
    }

}
