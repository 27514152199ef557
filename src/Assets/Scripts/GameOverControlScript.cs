/*
 * Shows and dismisses the game-over popup. The popup offers continue and menu buttons, and its
 * text depends on whether the game manager reports a campaign. StartGameOver activates the popup's
 * parent, hides all its children, then shows the background, the campaign or single-game text, and
 * both buttons. They fade in from transparent the first time and to opaque after. Continue fades
 * the buttons, continues the campaign if there is one, starts the game and hides the popup 0.6 s
 * later. Escape in ALL_LIVES_LOST switches to the main menu.
 */
using UnityEngine;
using System.Collections;

public class GameOverControlScript : MonoBehaviour {
	public GameObject m_infoPopup_bg;
	public GameObject m_infoPopup_text; 
	public GameObject m_infoPopup_text_singleGame; 
	
	public GameObject m_continueButton;
	public GameObject m_menuButton;
	
	
	bool m_restarting;
	bool m_firstFade;

	// Use this for initialization
	void Start () {
		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);
		m_infoPopup_text_singleGame.SetActive(false);
		
		
		m_restarting = false;
		m_firstFade = true;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_ALL_LIVES_LOST) {
			MenuButtonAfterGameOverPressed();
		}
	}
	
	public void StartGameOver() {
		// Make it visible
		m_infoPopup_bg.transform.parent.gameObject.SetActive(true);

		// Deactivate other parent's children
		foreach (Transform child in m_infoPopup_bg.transform.parent)
		{
			// This hides the background too, which is reactivated just below.
			child.gameObject.SetActive (false);
		}
		
		
		m_infoPopup_bg.SetActive(true);
		// IsCampaing is read again at each step rather than stored, so the text chosen here, faded
		// below and hidden later follows its value at that moment.
		if (GameplayManagerScript.mInstance.IsCampaing()) {
			m_infoPopup_text.SetActive(true);
		} else {
			m_infoPopup_text_singleGame.SetActive(true);
		}
		m_continueButton.SetActive(true);
		m_menuButton.SetActive(true);
		
		
		if (m_firstFade) {
			iTween.FadeFrom (m_infoPopup_bg, 0f, 0.5f);
			if (GameplayManagerScript.mInstance.IsCampaing()) {
				iTween.FadeFrom (m_infoPopup_text, 0f, 0.5f);
			} else {
				iTween.FadeFrom (m_infoPopup_text_singleGame, 0f, 0.5f);
			}
			iTween.FadeFrom (m_continueButton, 0f, 0.5f);
			iTween.FadeFrom (m_menuButton, 0f, 0.5f);
			
			m_firstFade = false;
		}else {
			iTween.FadeTo (m_infoPopup_bg, 1f, 0.5f);
			if (GameplayManagerScript.mInstance.IsCampaing()) {
				iTween.FadeTo (m_infoPopup_text, 1f, 0.5f);
			} else {
				iTween.FadeTo (m_infoPopup_text_singleGame, 1f, 0.5f);
			}
			iTween.FadeTo (m_continueButton, 1f, 0.5f);
			iTween.FadeTo (m_menuButton, 1f, 0.5f);
		}
	}
	
	public void MenuButtonAfterGameOverPressed() {
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false, false);
	}
	
	public void ContinueButtonAfterGameOverPressed() {
		// Repeat presses are ignored until DeactivatePopupAfterDelay clears m_restarting, 0.6 s
		// later.
		if (m_restarting) return;
		
		m_restarting = true;
		
		iTween.FadeTo(m_continueButton, 0f, 0.5f);
		iTween.FadeTo(m_menuButton, 0f, 0.5f);
		StartCoroutine(DeactivatePopupAfterDelay(.6f));
		
		
		// ContinueCompaing runs before StartGame, and only in a campaign; a single game goes
		// straight to StartGame.
		if (GameplayManagerScript.mInstance.IsCampaing()) {
			GameplayManagerScript.mInstance.ContinueCompaing();
		}
		
		GameplayManagerScript.mInstance.StartGame(true);
	}
	
	IEnumerator DeactivatePopupAfterDelay(float p_delay) {
		yield return new WaitForSeconds(p_delay);
		
		// Each object's alpha is reset to 1 instantly before it is hidden, so the next
		// StartGameOver finds it opaque.
		iTween.FadeTo (m_infoPopup_bg, 1f, 0f);
		m_infoPopup_bg.SetActive(false);
		if (GameplayManagerScript.mInstance.IsCampaing()) {
			iTween.FadeTo (m_infoPopup_text, 1f, 0f);
			m_infoPopup_text.SetActive(false);
		} else {
			iTween.FadeTo (m_infoPopup_text_singleGame, 1f, 0f);
			m_infoPopup_text_singleGame.SetActive(false);
		}
		
		m_infoPopup_bg.transform.parent.gameObject.SetActive(false);
		
		m_continueButton.SetActive(false);
		m_menuButton.SetActive(false);
		m_restarting = false;
	}
}
