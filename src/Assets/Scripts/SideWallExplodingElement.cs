/*
 * Reacts to a scripted action by shaking the main camera, showing the explosion particle object
 * and hiding this block's renderer and collider. A coroutine then deactivates the whole object two
 * seconds later.
 */
using System.Collections;
using UnityEngine;

public class SideWallExplodingElement : DefaultAction
{

    public GameObject m_explosionParticle;
    // Use this for initialization
    void Start()
    {

    }

    public override void InitAction()
    {
        CreateExplosion();
    }

    private void CreateExplosion()
    {
        Camera.main.GetComponent<ObjectShake>().Shake(0.1f);
        m_explosionParticle.SetActive(true);
        // Only the renderer and collider are switched off here, so the object and its other
        // components stay active until the delayed deactivation.
        DisableBlock();
        StartCoroutine(DestroyBlockAfterDelay());
    }

    private void DisableBlock()   //we don't want to destroy whole object because of the "action.controller" clildren components
                                    // and the designers workflow
    {
        if (gameObject.GetComponent<Renderer>())
        {
            gameObject.GetComponent<Renderer>().enabled = false;
        }
        if (gameObject.GetComponent<Collider>())
        {
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    private void DestroyBlock()
    {
            gameObject.SetActive(false);
    }

    private IEnumerator DestroyBlockAfterDelay()
    {
        yield return new WaitForSeconds(2); 
        DestroyBlock();
    }
}
