/*
 * Runs a four-step tutorial by showing, fading and hiding each step's background and text.
 * InitTutorialStep records the step and, after a delay, shows it with an iTween fade-in.
 * FinishTutorialStep fades the current step out, advances m_currentTutorialStep and hides the
 * step's objects a little later; finishing step 1 starts step 2 by itself. A finish call for a
 * step that is not current, or made while no step is active, is ignored unless deactivateAll is
 * set, which fades every step and leaves the counter at 5. Update hides everything whenever the
 * gameplay manager reports a level other than 1 or 2.
 */
using UnityEngine;
using System.Collections;

public class TutorialControlScript : MonoBehaviour {
	
	public GameObject m_tutorialStep1_bg;
	public GameObject m_tutorialStep2_bg;
	public GameObject m_tutorialStep3_bg;
	public GameObject m_tutorialStep4_bg;
	
	public GameObject m_tutorialStep1_text;
	public GameObject m_tutorialStep2_text;
	public GameObject m_tutorialStep3_text;
	
	public GameObject m_tutorialStep1standalone_bg;
	public GameObject m_tutorialStep2standalone_bg;
	public GameObject m_tutorialStep3standalone_bg;
	
	public GameObject m_tutorialStep1standalone_text;
	public GameObject m_tutorialStep2standalone_text;
	public GameObject m_tutorialStep3standalone_text;	
	
	
	/// <summary>
	/// Holds the step last requested. FinishTutorialStep moves it to 3, 4 or 5 after steps 2, 3 and
	/// 4.
	/// </summary>
	private int m_currentTutorialStep;
	private bool m_tutorialActive;
	
	/// <summary>
	/// Each flag stays true until its step is first shown. The first showing uses FadeFrom alpha 0;
	/// later showings use FadeTo alpha 1, because the earlier fade-out left the objects at alpha 0.
	/// </summary>
	private bool m_firstFade_step1;
	private bool m_firstFade_step2;
	private bool m_firstFade_step3;
	private bool m_firstFade_step4;
	
	private bool m_tutorialStep3AlreadyDisplayed;
	
	
	void Start () {
		
		m_currentTutorialStep = 0;
		m_firstFade_step1 = true;
		m_firstFade_step2 = true;
		m_firstFade_step3 = true;
		m_firstFade_step4 = true;
		
		m_tutorialStep3AlreadyDisplayed = false;
	}
	
	void Update () {
		
		//if user returns to Main Game Screen, then make sure to deactivate tutorial text and background
		if( ( GameplayManagerScript.mInstance.GetCurrentLevel() != 1 ) && ( GameplayManagerScript.mInstance.GetCurrentLevel() != 2 ) )
		{
			// Acts only while some step background is active, so the SetActive calls run once per
			// exit rather than every frame.
			if( m_tutorialStep1_bg.activeInHierarchy || m_tutorialStep2_bg.activeInHierarchy || m_tutorialStep3_bg.activeInHierarchy || m_tutorialStep4_bg.activeInHierarchy )
			{
				m_tutorialStep1_bg.SetActive(false);
				m_tutorialStep1_text.SetActive(false);
				
				m_tutorialStep2_bg.SetActive(false);
				m_tutorialStep2_text.SetActive(false);
				
				m_tutorialStep3_bg.SetActive(false);
				m_tutorialStep3_text.SetActive(false);
				
				m_tutorialStep4_bg.SetActive(false);	
			}
		}
	}
	
	public void InitTutorialStep( int p_step, float p_delay ){
	
		// Step 2 is started from FinishTutorialStep(1) while step 1 is still fading out, so it
		// skips this reset to let that fade finish. DeactivateTutorialAfterDelay hides step 1
		// later.
		if( p_step != 2 )
		{
			m_tutorialStep1_bg.SetActive(false);
			m_tutorialStep1_text.SetActive(false);
			
			m_tutorialStep2_bg.SetActive(false);
			m_tutorialStep2_text.SetActive(false);
			
			m_tutorialStep3_bg.SetActive(false);
			m_tutorialStep3_text.SetActive(false);
			
			m_tutorialStep4_bg.SetActive(false);
		}
		
		m_currentTutorialStep = p_step;
		
		StartCoroutine( InitTutorialStepAfterDelay( p_step, p_delay ) );
	}
	
	
	IEnumerator InitTutorialStepAfterDelay( int p_step, float p_delay )
	{
		// StartCoroutine runs up to the first yield at once, so the step counts as active as soon
		// as InitTutorialStep returns, even during the delay.
		m_tutorialActive = true;
		
		yield return new WaitForSeconds(p_delay);
		
		if( p_step == 1 )
		{
			m_tutorialStep1_bg.SetActive(true);
			m_tutorialStep1_text.SetActive(true);			
			
			if( m_firstFade_step1 )
			{
				iTween.FadeFrom( m_tutorialStep1_bg, 0f, 0.5f );
				iTween.FadeFrom( m_tutorialStep1_text, 0f, 0.5f );
				
				m_firstFade_step1 = false;
			}else{
				
				iTween.FadeTo( m_tutorialStep1_bg, 1f, 0.5f );
				iTween.FadeTo( m_tutorialStep1_text, 1f, 0.5f );					
			}
			
		}else if( p_step == 2 )
		{			
			m_tutorialStep2_bg.SetActive(true);
			m_tutorialStep2_text.SetActive(true);
			
			if( m_firstFade_step2 )
			{
				iTween.FadeFrom( m_tutorialStep2_bg, 0f, 0.5f );
				iTween.FadeFrom( m_tutorialStep2_text, 0f, 0.5f );
				
				m_firstFade_step2 = false;
			}else{
				
				iTween.FadeTo( m_tutorialStep2_bg, 1f, 0.5f );
				iTween.FadeTo( m_tutorialStep2_text, 1f, 0.5f );					
			}
			
			
		}else if( p_step == 3 )
		{
			m_tutorialStep3AlreadyDisplayed=true;

			m_tutorialStep3_bg.SetActive(true);
			m_tutorialStep3_text.SetActive(true);
						
			if( m_firstFade_step3 )
			{
				// ignoretimescale keeps this fade running even when Time.timeScale is zero.
				iTween.FadeFrom( m_tutorialStep3_bg, iTween.Hash( "amount",0f, "time",0.5f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad ) );
				iTween.FadeFrom( m_tutorialStep3_text, iTween.Hash( "amount",0f, "time",0.5f,"ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad ) );
				
				m_firstFade_step3 = false;
			}else{
				
				iTween.FadeTo( m_tutorialStep3_bg, 1f, 0.5f );
				iTween.FadeTo( m_tutorialStep3_text, 1f, 0.5f );					
			}

			GameplayManagerScript.mInstance.PauseGame( false );

		}else if( p_step == 4 )
		{
			m_tutorialStep4_bg.SetActive(true);
			
			FlashTutorialStep4();
		}
	}
	
	
	public void FinishTutorialStep(int p_step, bool deactivateAll = false )
	{
		if( !deactivateAll )
		{
			// Guard: unless deactivateAll is set, a finish call for another step, or with no
			// active step, does nothing.
			if( !m_tutorialActive || p_step != m_currentTutorialStep )
			{
				return;
			}
		}
		
		m_tutorialActive = false;
		
		if( ( m_currentTutorialStep == p_step ) || deactivateAll  )
		{
			if( ( p_step == 1 ) || deactivateAll )
			{
				//cross fade
				iTween.Stop( m_tutorialStep1_bg );
				iTween.Stop( m_tutorialStep1_text );
				iTween.FadeTo( m_tutorialStep1_bg, 0f, 0.5f );
				iTween.FadeTo( m_tutorialStep1_text, 0f, 0.5f );
				
				// Chains straight into step 2 after 1 s. With deactivateAll, nothing new is
				// started.
				if( !deactivateAll )
					InitTutorialStep(2, 1f );
			}
			
			if( ( p_step == 2 ) || deactivateAll )
			{
				//cross fade
				iTween.Stop( m_tutorialStep2_bg );
				iTween.Stop( m_tutorialStep2_text );
				iTween.FadeTo( m_tutorialStep2_bg, 0f, 0.5f );
				iTween.FadeTo( m_tutorialStep2_text, 0f, 0.5f );
				
				// The 1.1 s delay outlasts the 0.5 s fade, so objects are hidden only after they
				// have faded out. This call hides both the step 1 and step 2 objects.
				StartCoroutine( DeactivateTutorialAfterDelay( 1.1f, 2 ) );
				
				// Only the counter advances here; nothing in this method shows step 3, which needs
				// its own InitTutorialStep(3, ...) call.
				m_currentTutorialStep = 3;
			}
			
			if( ( p_step == 3 ) || deactivateAll )
			{
				GameplayManagerScript.mInstance.PauseGame( false );

				//cross fade
				iTween.Stop( m_tutorialStep3_bg );
				iTween.Stop( m_tutorialStep3_text );
				iTween.FadeTo( m_tutorialStep3_bg, 0f, 0.5f );
				iTween.FadeTo( m_tutorialStep3_text, 0f, 0.5f );
				
				StartCoroutine( DeactivateTutorialAfterDelay( 1.1f, 3 ) );
				
				m_currentTutorialStep = 4;
			}
			
			if( ( p_step == 4 ) || deactivateAll )
			{
				
				// Stopping the tween ends the ping-pong flash started by FlashTutorialStep4 before
				// the fade-out begins.
				iTween.Stop( m_tutorialStep4_bg );
				//cross fade
				iTween.FadeTo( m_tutorialStep4_bg, 0f, 0.5f );
				
				StartCoroutine( DeactivateTutorialAfterDelay( 1.1f, 4 ) );
				
				m_currentTutorialStep = 5;
			}
			
		}
	}
		
	IEnumerator DeactivateTutorialAfterDelay( float p_delay, int p_step  )
	{
		yield return new WaitForSeconds(p_delay);
		
		if( p_step == 2 )
		{
			m_tutorialStep1_bg.SetActive(false);
			m_tutorialStep1_text.SetActive(false);
			
			m_tutorialStep2_bg.SetActive(false);
			m_tutorialStep2_text.SetActive(false);
			
		}else if( p_step == 3 )
		{
			
			m_tutorialStep3_bg.SetActive(false);
			m_tutorialStep3_text.SetActive(false);	
			
		}else if( p_step == 4 )
		{			
			m_tutorialStep4_bg.SetActive(false);	
		}
	}

	public int GetCurrentTutorialStep(){
		return m_currentTutorialStep;
	}
	

	
	public bool IsTutorialActive()
	{
		return m_tutorialActive;
	}
	
	private void FlashTutorialStep4()
	{
		// Fades step 4 in from alpha 0 over 0.25 s, and pingPong makes it fade back and forth
		// repeatedly, so it flashes until FinishTutorialStep(4) stops it.
		Hashtable inTweenHash = new Hashtable();
		
		inTweenHash.Add( "amount", 0f );
		inTweenHash.Add( "time", 0.25f );
		inTweenHash.Add( "easetype", iTween.EaseType.easeOutExpo );
		inTweenHash.Add( "looptype", iTween.LoopType.pingPong );
		inTweenHash.Add( "oncomplete", "FlashTutorialsStepFour" );
		inTweenHash.Add( "oncompletetarget", this.gameObject );
			
		iTween.FadeFrom( m_tutorialStep4_bg, inTweenHash );
			
	}
	
	public bool TutorialStep3AlreadyDisplayed()
	{
		return m_tutorialStep3AlreadyDisplayed;
	}
}
