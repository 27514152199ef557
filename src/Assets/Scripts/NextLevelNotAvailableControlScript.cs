/*
 * Shows the popup saying the next level can't be played and handles its two buttons.
 * StartNextLevelNotAvailable enables the popup's parent and deactivates all of its children. It
 * then reactivates the background, text and both buttons and fades them in. Continue fades the
 * buttons out, switches the game manager to campaign and starts the game, and a coroutine hides
 * everything 0.6 s later. Escape in the matching substate acts like the menu button.
 */
using UnityEngine;
using System.Collections;

public class NextLevelNotAvailableControlScript : MonoBehaviour
{
	public GameObject m_infoPopup_bg;
	public GameObject m_infoPopup_text;
	
	public GameObject m_continueButton;
	public GameObject m_menuButton;

	bool m_restarting;
	
	bool m_firstFade;
	// Use this for initialization
	void Start ()
	{
		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);
		
		m_restarting = false;
		
		m_firstFade = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE )
		{
			MenuButtonAfterGameFinishedSingleLevelPressed();
		}
	}
	
	public void StartNextLevelNotAvailable()
	{	
		m_infoPopup_bg.transform.parent.gameObject.SetActive(true);
		foreach ( Transform child in m_infoPopup_bg.transform.parent )
		{
			child.gameObject.SetActive(false);
		}
		
		m_infoPopup_bg.SetActive(true);
		m_infoPopup_text.SetActive(true);
		
		m_continueButton.SetActive(true);
		m_menuButton.SetActive(true);
		
		// The first show fades in from transparent; later shows fade to full alpha, which also
		// undoes the zero alpha that Continue leaves on both buttons.
		if ( m_firstFade )
		{
			iTween.FadeFrom(m_infoPopup_bg,0,0.5f);
			iTween.FadeFrom(m_infoPopup_text,0,0.5f);
			
			iTween.FadeFrom(m_continueButton,0,0.5f);
			iTween.FadeFrom(m_menuButton,0,0.5f);
			m_firstFade = false;
		}
		else
		{
			iTween.FadeTo(m_infoPopup_bg,1,0.5f);
			iTween.FadeTo(m_infoPopup_text,1,0.5f);
		
			iTween.FadeTo(m_continueButton,1,0.5f);
			iTween.FadeTo(m_menuButton,1,0.5f);
		}
	}
	
	public void MenuButtonAfterGameFinishedSingleLevelPressed()
	{
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU,false,false);
	}
	
	public void ContinueButtonAfterGameFinishedSingleLevelPressed()
	{
		// Ignores repeated presses until the coroutine clears the flag.
		if ( m_restarting == true )
		{
			return;
		}
		
		m_restarting = true;
		
		iTween.FadeTo(m_continueButton,0,0.5f);
		iTween.FadeTo(m_menuButton,0,0.5f);
		
		// The 0.6 s delay lets the 0.5 s button fades finish before the objects are deactivated.
		StartCoroutine (DeactivatePopupAfterDelay(0.6f));
		
		GameplayManagerScript.mInstance.SwitchFromSingleGameToCampaing();

		GameplayManagerScript.mInstance.StartGame(false);
	}
	
	IEnumerator DeactivatePopupAfterDelay(float p_delay)
	{ 
		yield return new WaitForSeconds(p_delay); 
	
		// Zero-length tweens put the background and text alpha back to 1 before they are
		// deactivated.
		iTween.FadeTo(m_infoPopup_bg,1,0);
		iTween.FadeTo(m_infoPopup_text,1,0);
	
		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);
		
		m_infoPopup_bg.transform.parent.gameObject.SetActive(false);
		
		m_continueButton.SetActive(false);
		m_menuButton.SetActive(false);
		
		m_restarting = false;
	}
}
