/*
 * Teleports obstacles and blocks between this object's children, each of which is both an entry
 * and an exit. On entry, the object jumps to the x of a randomly chosen other child and keeps its
 * y and z. A per-object cooldown of 3 seconds, stored in a Hashtable keyed by the object, prevents
 * immediate re-teleporting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeleportBlocksScript : MonoBehaviour
{

    public bool m_enabled = true;

    private List<GameObject> m_InOuts;
    private Hashtable m_lastTeleportTimes;
    private float m_delayBetweenAllowedTeleports = 3;

    // Use this for initialization
    void Start()
    {
        m_InOuts = new List<GameObject>();
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.AddComponent<TeleportBlocksInScript>();
            m_InOuts.Add(child.gameObject);
        }

        m_lastTeleportTimes = new Hashtable();
    }

    public void ObstacleEnteredIn(GameObject p_obstacle, GameObject p_inObj)
    {
        if (!m_enabled)
            return;
        // True when the object has no recorded time or its last teleport was at least 3 seconds
        // ago.
        if ((m_lastTeleportTimes.ContainsKey(p_obstacle) && (Time.time - (float)m_lastTeleportTimes[p_obstacle]) >= m_delayBetweenAllowedTeleports) || !m_lastTeleportTimes.ContainsKey(p_obstacle))
        {

            GameObject outObj = m_InOuts[Random.Range(0, m_InOuts.Count)];
            // Redraws until the exit differs from the entry, which needs at least two children.
            while (p_inObj == outObj)
            {

                outObj = m_InOuts[Random.Range(0, m_InOuts.Count)];
            }
            float yy = p_obstacle.transform.position.y;
            float zz = p_obstacle.transform.position.z;
            p_obstacle.transform.position = new Vector3(outObj.transform.position.x, yy, zz);
            if (m_lastTeleportTimes.ContainsKey(p_obstacle))
            {
                m_lastTeleportTimes[p_obstacle] = Time.time;
            }
            else
            {
                m_lastTeleportTimes.Add(p_obstacle, Time.time);
            }
        }
    }
}
