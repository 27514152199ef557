/*
 * Moves the object by m_toTranslation in local space and then back, easing each leg in and out,
 * and plays the piston sound at the start. Update clears the busy flag once both phase durations
 * have passed. Calls made during a run are ignored.
 */
using UnityEngine;

public class MoveFromToFrom : DefaultAction 
{
    public Vector3 m_toTranslation;
    public float m_phase1Duration = 1f;
    public float m_phase2Duration = 1f;
    public iTween.EaseType m_easeTypePhase1;
    public iTween.EaseType m_easeTypePhase2;
    private Vector3 m_initialPosition;

    private bool m_isInAction;
    private float m_actionStartTime;
    private float m_actionDuration;

	// Use this for initialization
	void Start () 
    {
        m_initialPosition = transform.localPosition;
        m_isInAction = false;
        m_actionStartTime = Time.time;
        m_actionDuration = (m_phase1Duration + m_phase2Duration);
	}

    void Update()
    {
        if(m_isInAction && (Time.time - m_actionStartTime) >= m_actionDuration)
        {
            m_isInAction = false;
        }
    }

    public override void InitAction()
    {
        if(m_isInAction)
        {
            return;
        }

        GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayPistonMoveSound();

        m_isInAction = true;
        m_actionStartTime = Time.time;

        LeanTween.moveLocal(gameObject, (transform.localPosition + m_toTranslation), m_phase1Duration).setEase(LeanTweenType.easeInOutQuad);
        // transform.localPosition is read before the first tween moves the object, so the return
        // leg targets this run's start position. That leg is delayed by the length of phase 1.
        LeanTween.moveLocal(gameObject, transform.localPosition, m_phase2Duration).setDelay(m_phase1Duration).setEase(LeanTweenType.easeInOutQuad);
    }
	
}
