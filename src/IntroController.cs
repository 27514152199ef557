/*
 * Starts the intro with the screen fully faded, fades in over 1 s on the second frame and hides
 * the initial fade object on the third. After 3 s it fades out over 1 s and loads the menu scene.
 */
using UnityEngine;
using System.Collections;

public class IntroController : MonoBehaviour {

	public GameObject m_initialFade;
	
	private int m_disableInitialFadeCounter;
	private float m_initTime;
	private bool m_switchStarted;

	// Use this for initialization
	void Awake () {
	
		m_disableInitialFadeCounter = 0;
		
		m_initialFade.SetActive(true);
		iTween.CameraFadeAdd();
		// A time of 0 makes the fade opaque at once.
		iTween.CameraFadeTo (1, 0);
	}
	
	void Start()
	{
		 m_initTime = Time.time;
	}
	
	void Update()
	{
		// The counter counts Update calls, so this runs on the second frame only.
		if(m_disableInitialFadeCounter == 1)
		{
			Hashtable param = new Hashtable();
			param.Add("amount", 0f);
			param.Add("time", 1.0f);
			param.Add("delay", 0f);
			param.Add("easetype", iTween.EaseType.linear);
			iTween.CameraFadeTo(param);
		}
		
		if(m_disableInitialFadeCounter == 2)
		    m_initialFade.SetActive(false);
		
		m_disableInitialFadeCounter ++;
		
		// m_switchStarted ensures the fade-out and scene switch start only once.
		if(Time.time-m_initTime > 3 && !m_switchStarted)
		{
			 m_switchStarted = true;
			 iTween.CameraFadeTo (1, 1f);
			 StartCoroutine("SwitchSceneAfterDelay");
		}
			
	}
	
	IEnumerator SwitchSceneAfterDelay()
		{
		    // 1.1 s lets the 1 s fade-out finish first.
		    yield return new WaitForSeconds(1.1f);
			
			Application.LoadLevel("MenuSceneNew_v2");
		}
	
}
