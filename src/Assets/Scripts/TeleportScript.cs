/*
 * Moves a ball from an entry child to a random exit child, with one 0.1 second cooldown shared by
 * all entries. Start sorts active children into entries and exits by IN or OUT in their names, or
 * makes every child both when m_bothDirectionTeleport is set, and adds TeleportInScript to
 * entries. Scripted actions toggle it through InitAction and FinishAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportScript : DefaultAction
{

    public bool m_enabled = true;
    public bool m_bothDirectionTeleport = false;

    private float m_lastTeleportTime;
    private float m_delayBetweenAllowedTeleports = 0.1f;

    private List<GameObject> m_Ins;
    private List<GameObject> m_Outs;

    // Use this for initialization
    void Start()
    {
        m_Ins = new List<GameObject>();
        m_Outs = new List<GameObject>();
        foreach (Transform child in gameObject.transform)
        {
            // Children that are inactive when Start runs are never registered.
            if(child.gameObject.activeInHierarchy){
                if (m_bothDirectionTeleport)
                {
                    child.gameObject.AddComponent<TeleportInScript>();
                    m_Ins.Add(child.gameObject);
                    m_Outs.Add(child.gameObject);
                }
                else if (child.name.Contains("IN"))
                {
                    child.gameObject.AddComponent<TeleportInScript>();
                    m_Ins.Add(child.gameObject);
                }
                else if (child.name.Contains("OUT"))
                {
                    m_Outs.Add(child.gameObject);
                }
            }
        }

        m_lastTeleportTime = Time.time;
    }

    public void BallEnteredIn(GameObject p_ball, GameObject p_inObj)
    {
        if (!m_enabled)
            return;
        if ((Time.time - m_lastTeleportTime) >= m_delayBetweenAllowedTeleports)
        {

            GameObject outObj = m_Outs[Random.Range(0, m_Outs.Count)];
            // This only matters when entries are also exits; with two-way teleports it needs at
            // least two children to end.
            while (outObj == p_inObj)
            {

                outObj = m_Outs[Random.Range(0, m_Outs.Count)];
            }

            p_ball.transform.position = outObj.transform.position;
            m_lastTeleportTime = Time.time;
        }
        // The sound plays on every entry while enabled, even when the cooldown blocks the
        // teleport.
        GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayTeleportSound(p_inObj.transform.position);
    }

    public override void InitAction()
    {
        m_enabled = true;
    }

    public override void FinishAction()
    {
        m_enabled = false;
    }
}
