/*
 * Shows and dismisses the game-finished popup. StartGameFinished activates the popup's parent,
 * hides all its children, then shows the background, text and menu button. They fade in from
 * transparent the first time and back to opaque on later calls. Escape during the GAME_FINISHED
 * substate acts as the menu button and switches to the main menu. Restart fades the menu button,
 * sets level 1, starts a new game and hides the popup 0.6 s later.
 */
using UnityEngine;
using System.Collections;

public class GameFinishedControlScript : MonoBehaviour {

	public GameObject m_infoPopup_bg;
	public GameObject m_infoPopup_text; 
	public GameObject m_restartButton;
	public GameObject m_menuButton;
	
	bool m_restarting;
	bool m_firstFade;

	// Use this for initialization
	void Start () {
		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);
		
		m_restarting = false;
		m_firstFade = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_GAME_FINISHED) {
			MenuButtonAfterGameFinishedPressed();
		}
	}
	
	public void StartGameFinished() {
		// Make it visible
		m_infoPopup_bg.transform.parent.gameObject.SetActive(true);

		// Deactivate other parent's children
		foreach (Transform child in m_infoPopup_bg.transform.parent)
		{
			// This also deactivates the background, which is turned back on just below.
			child.gameObject.SetActive (false);
		}
		
		m_infoPopup_bg.SetActive(true);
		m_infoPopup_text.SetActive(true);
		m_menuButton.SetActive(true);
		
		// Later calls use FadeTo 1, because the restart path fades the menu button to 0 before
		// hiding it.
		if (m_firstFade) {
			iTween.FadeFrom (m_infoPopup_bg, 0f, 0.5f);
			iTween.FadeFrom (m_infoPopup_text, 0f, 0.5f);
			iTween.FadeFrom (m_menuButton, 0f, 0.5f);
			
			m_firstFade = false;
		}else {
			iTween.FadeTo (m_infoPopup_bg, 1f, 0.5f);
			iTween.FadeTo (m_infoPopup_text, 1f, 0.5f);
			iTween.FadeTo (m_menuButton, 1f, 0.5f);
		}
	}
	
	public void MenuButtonAfterGameFinishedPressed() {
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false, false);
	}
	
	public void RestartButtonAfterGameFinishedPressed() {
		// Repeat presses are ignored until the coroutine below clears m_restarting.
		if (m_restarting) return;
		
		m_restarting = true;
		
		iTween.FadeTo(m_menuButton, 0f, 0.5f);
		
		StartCoroutine(DeactivatePopupAfterDelay(.6f));
		
		GameplayManagerScript.mInstance.SetCurrentLevel(1, true);
		GameplayManagerScript.mInstance.StartGame(false);
	}
	
	IEnumerator DeactivatePopupAfterDelay(float p_delay) {
		yield return new WaitForSeconds(p_delay);
		
		// Zero-duration fades put alpha back at 1 before hiding, so the next showing starts
		// opaque.
		iTween.FadeTo (m_infoPopup_bg, 1f, 0f);
		iTween.FadeTo (m_infoPopup_text, 1f, 0f);
		
		m_infoPopup_bg.SetActive(false);
		m_infoPopup_text.SetActive(false);
		
		m_infoPopup_bg.transform.parent.gameObject.SetActive(false);
		
		m_menuButton.SetActive(false);
		m_restarting = false;
	}
}
