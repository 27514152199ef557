/*
 * While enabled, pulls blocks toward this object each frame if they are within m_magnetRadius.
 * Balls in range are pulled too once a ball has started. InitAction and FinishAction switch the
 * pull on and off.
 */
using UnityEngine;

public class MagnetScript : DefaultAction 
{
    public bool m_isEnabled;
    public float m_magnetRadius = 10f;
    public float m_magnetForce = 500f;

    public bool m_affectBall = true;
    public bool m_affectBlock = true;

	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () {
	    if(m_isEnabled)
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, m_magnetRadius);
            foreach(Collider hit in hitColliders)
            {
                if(hit.gameObject != gameObject)
                {
                    if((m_affectBlock && hit.gameObject.tag.Contains("Block")) || (m_affectBall && hit.gameObject.tag.Contains("ball") && BallControl.IsAnyBallStarter()))
                    {
                        if(hit.GetComponent<Rigidbody>() != null)
                        {
                            // A negative explosion force draws the body toward the centre, and the
                            // pull weakens with distance. This object's own Rigidbody must exist,
                            // because its position is read through it.
                            hit.GetComponent<Rigidbody>().AddExplosionForce(m_magnetForce * -1, GetComponent<Rigidbody>().transform.position, m_magnetRadius);
                        }
                    }
                }
            }
        }

	}

    public override void InitAction()
    {
        SetEnabled(true);
    }

    public override void FinishAction()
    {
        SetEnabled(false);
    }

    public void SetEnabled(bool p_enabled)
    {
        m_isEnabled = p_enabled;
    }
}
