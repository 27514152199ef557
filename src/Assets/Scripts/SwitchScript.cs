/*
 * Makes an object act as a ball-operated switch. A collision with an object tagged ball plays
 * sounds, runs a shrink-and-restore scale tween and reports the switch to GameplayManagerScript,
 * after which further hits are ignored for 1.1 seconds. Every quarter second, Update also tweens
 * the object toward a random dark color. Scripted actions turn it on or off through InitAction and
 * FinishAction.
 */
using UnityEngine;
using System.Collections;

public class SwitchScript : DefaultAction
{


    public bool m_enabled = true;
    private bool m_isSwitching;
    private float m_switchingStartTime;
    /// <summary>
    /// Length of the window after a hit in which further hits are ignored; Update clears
    /// m_isSwitching once it passes.
    /// </summary>
    private float m_switchingDuration = 1.1f;

    private float m_lastColorSwitchTime;

    public bool m_baseSoundEnabled = true;
    public AudioSource m_additionalSfx = null;

    // Use this for initialization
    void Start()
    {
        m_isSwitching = false;
        m_switchingStartTime = Time.time;
        m_lastColorSwitchTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isSwitching)
        {
            if (Time.time - m_switchingStartTime >= m_switchingDuration)
            {
                m_isSwitching = false;

            }
        }

        if (Time.time - m_lastColorSwitchTime >= 0.25f){
            m_lastColorSwitchTime = Time.time;

            Hashtable args = new Hashtable();
            // Integer Random.Range excludes its upper bound, so each channel lies between 0 and
            // 127/255, about 0.5.
            args.Add("color", new Color((Random.Range(0, 128)/255.0f), (Random.Range(0, 128) / 255.0f), (Random.Range(0, 128) / 255.0f)));
            args.Add("time", 0.25f);

            iTween.ColorTo(gameObject, args);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (m_isSwitching || !m_enabled)
        {
            return;
        }

        if (collision.gameObject.tag.Contains("ball"))
        {
            if (m_baseSoundEnabled)
            {
                GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayIngameSwitchSound(transform.position);
            }
            if (ApplicationInitialSetup.s_soundsEnabled && m_additionalSfx != null)
            {
                m_additionalSfx.Play();
            }

            m_isSwitching = true;
            m_switchingStartTime = Time.time;

            Vector3 originalScale = transform.localScale;
            // Shrinks to 90% over 0.2 seconds; the second tween then waits 0.2 seconds and
            // restores the original scale over 0.8, finishing within the 1.1 second switching
            // window.
            Vector3 targetScale = new Vector3(originalScale.x * 0.9f, originalScale.y * 0.9f, originalScale.z * 0.9f);
            Hashtable args = new Hashtable();
            args.Add("scale", targetScale);
            args.Add("time", 0.2f);
            args.Add("isLocal", true);
            args.Add("easetype", iTween.EaseType.easeInOutQuad);
            iTween.ScaleTo(gameObject, args);

            Hashtable argsBack = new Hashtable();
            argsBack.Add("scale", originalScale);
            argsBack.Add("time", 0.8f);
            argsBack.Add("delay", 0.2f);
            argsBack.Add("isLocal", true);
            argsBack.Add("easetype", iTween.EaseType.easeInOutQuad);
            iTween.ScaleTo(gameObject, argsBack);

            GameplayManagerScript.mInstance.SwitchSwitched(gameObject);
        }
    }

    public override void InitAction(){
        m_enabled = true;
    }

    public override void FinishAction()
    {
        m_enabled = false;
    }
}
