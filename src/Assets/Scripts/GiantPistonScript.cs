/*
 * Pushes nearby blocks that have Rigidbodies with an explosion force and shakes the main camera.
 * This is triggered by InitAction or by the piston hitting a floor-tagged object. Blocks the
 * piston touches are told to start their destruction. With m_reusable set, a floor hit also tweens
 * the piston back to its start position and, after the same delay, reactivates the support object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiantPistonScript : DefaultAction 
{
    public float m_earthquakeForce = 10000f;
    public float m_returnToInitialPositionTime = 3f;
    public bool m_reusable;

    private bool m_alreadyEarthquaked;
    private Vector3 m_initialPosition;
    private GameObject m_supportObject;
    private float m_lastExecutionTime;

	// Use this for initialization
	void Start () 
    {
        m_lastExecutionTime = -999f; 
        m_initialPosition = transform.position;
        // The support is the parent's second child, so the parent must have at least two children
        // or GetChild(1) throws.
        m_supportObject = transform.parent.GetChild(1).gameObject;
	}

    public override void InitAction()
    {
        StartEarthquake();
    }

    private void StartEarthquake()
    {
        // A call within m_returnToInitialPositionTime seconds of the last one does nothing, and
        // the -999 set in Start lets the first call through.
        if((Time.time - m_lastExecutionTime) < m_returnToInitialPositionTime)
        {
            return;
        }

        m_lastExecutionTime = Time.time;

        iTween.Stop(gameObject);

        Camera.main.GetComponent<ObjectShake>().Shake(0.5f);

        float explosionRadius = 100f;
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider hit in colliders)
        {
            if(hit.gameObject != gameObject && hit.gameObject.tag.Contains("Block") && hit.GetComponent<Rigidbody>() != null)
            {
                Vector3 randomPos = new Vector3(Random.Range(-100, 100) / 100f, Random.Range(-100, 100) / 100f, Random.Range(-100, 100) / 100f);
                // The force origin sits 5 units below each block, plus a random offset of -1 to
                // 0.99 per axis, so blocks are pushed mostly upward with a varying tilt.
                hit.GetComponent<Rigidbody>().AddExplosionForce(m_earthquakeForce, hit.transform.position + (Vector3.down * 5) + randomPos, explosionRadius);
            }
        }

    }

    void OnCollisionEnter(Collision collision)
    {

        if(collision.gameObject.tag.Contains("Block"))
        {
            collision.gameObject.GetComponent<BlockControl>().InitBlockDestruction();
        }
        else if(collision.gameObject.tag.Contains("floor"))
        {
            StartEarthquake();

            if(m_reusable)
            {
                iTween.MoveTo(gameObject, m_initialPosition, m_returnToInitialPositionTime);
                StartCoroutine(ReactivateSupportAfterDelay(m_returnToInitialPositionTime));
            }
        }
    }

    IEnumerator ReactivateSupportAfterDelay(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);

        m_supportObject.SetActive(true);
    }
}
