/*
 * Handles the end-of-level Continue, Restart and Main Menu presses by switching the gameplay
 * substate. Each handler does nothing until the sibling AfterLevelItemsAnims reports that its
 * intro sequence is done. Continue also shows an ad first. It then chooses between level init,
 * game finished and next-level-not-available based on the mode, the finished level index and the
 * stored campaign progress.
 */
using UnityEngine;

public class AfterLevelStateControlScript : MonoBehaviour {

    GameObject m_camerasIngameGroup;
    GameObject m_releaseBallLabel;

	void Start () {

        // References are copied once from the ApplicationControlScript singleton at start.
        m_camerasIngameGroup = ApplicationControlScript.mInstance.m_camerasIngameGroup;
        m_releaseBallLabel = ApplicationControlScript.mInstance.m_releaseBallLabel;

	}

    public void OnContinueButtonRelease()
    {
        if (gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted())
        {
            GameplayManagerScript.mInstance.ShowAd();

            if (GameplayManagerScript.mInstance.IsCampaing())
            {
                // The finished level is the current level minus one; with s_levelsCount 60,
                // finishing level 60 (current 61) resets and ends the game.
                if ((GameplayManagerScript.mInstance.GetCurrentLevel() - 1) == LevelControl.s_levelsCount)
                {
                    GameplayManagerScript.mInstance.ResetAfterGameFinished();
                    GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_GAME_FINISHED);
                }
                else
                {
                    GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT);
                }
            }
            else
            {
                // In single play, a nonzero "campaingFinished" pref opens every next level.
                // Otherwise the next level must not exceed campaign progress; for example, current
                // 8 with progress 7 gives not-available.
                if (PlayerPrefs.GetInt("campaingFinished") != 0)
                {
                    GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT);
                }
                else
                {
                    if (GameplayManagerScript.mInstance.GetCurrentLevel() > GameplayManagerScript.mInstance.GetCampaingProgress())
                    {
                        GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE);
                    }
                    else
                    {
                        GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT);
                    }
                }
            }
        }
    }

    public void OnRestartButtonRelease()
    {
        if (gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted())
        {
            // Uses the same target substate as Continue's normal path, but passes two extra true
            // arguments.
            GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT, true, true);
        }
    }

    public void OnMainMenuButtonRelease()
    {
        if (gameObject.GetComponent<AfterLevelItemsAnims>().FadeInCompleted())
        {
            GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU);
        }
    }

    public void OnDisableIapButtonRelease()
    {
 
    }
}
