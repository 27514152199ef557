/*
 * Drives the end-of-level panel. InitAfterLevelAnims first calls Reset to put the labels and
 * buttons back in their cached start state. A coroutine then fades in the background, the level
 * number and the score and record labels one after another at 0.25 s steps. It slides in a
 * new-record label when the level score beats the stored record, and finally fades in the buttons.
 * Labels carry an "xxx" placeholder that is replaced with numbers, so Reset must restore the
 * cached template text before each run. While the level-finished substate is active, Update tweens
 * the tk2d UI camera zoom to 1.4 in landscape and 1.0 in portrait.
 */
using UnityEngine;
using System.Collections;

public class AfterLevelItemsAnims : MonoBehaviour
{
    public GameObject m_levelNumberLabel;
    public GameObject m_levelNumberLabelBigger;
    public GameObject m_levelFinishedLabel;
    public GameObject m_levelScoreLabel;
    public GameObject m_levelScoreLabelBigger;
    public GameObject m_levelScoreValueLabel;
    public GameObject m_levelScoreLabel_singlePlay;
    public GameObject m_levelScoreLabel_singlePlayBigger;
    public GameObject m_levelScoreValueLabel_singlePlay;
    public GameObject m_totalScoreLabel;
    public GameObject m_totalScoreLabelBigger;
    public GameObject m_totalScoreValueLabel;
    public GameObject m_levelRecordLabel;
    public GameObject m_levelRecordLabelBigger;
    public GameObject m_levelRecordLabel_singlePlay;
    public GameObject m_levelRecordLabel_singlePlayBigger;
    public GameObject m_newRecordLabel;
    public GameObject m_newRecordLabelBigger;
    public GameObject m_buttonContinue;
    public GameObject m_buttonRestart;
    public GameObject m_buttonMenu;
    public GameObject m_background;
    public GameObject m_disableAds;

    /// <summary>
    /// Template texts captured once from the labels while they still contain "xxx"; Reset writes
    /// them back so every run has a placeholder left to replace.
    /// </summary>
    string m_initialLevelNumberString;
    string m_initialScoreString;
    string m_initialHighScoreString;

    /// <summary>
    /// A zero position means nothing has been captured yet; Reset uses this as the sentinel for its
    /// one-time caching of positions and texts.
    /// </summary>
    Vector3 m_newRecordLabelInitialPosition = Vector3.zero;
    Vector3 m_buttonContinueInitialPosition = Vector3.zero;
    Vector3 m_buttonRestartInitialPosition = Vector3.zero;
    Vector3 m_buttonMenuInitialPosition = Vector3.zero;

    string m_minutesS;
    string m_secondsS;
    string m_subsecondsS;
    int m_minutesCounting;
    int m_secondsCounting;
    int m_subsecondsCounting;
    /// <summary>
    /// Set only at the end of InitAfterLevelAnimsEnum and cleared by Reset; the button handlers in
    /// AfterLevelStateControlScript ignore presses while it is false.
    /// </summary>
    bool m_fadeInCompleted;

    public GameObject m_UICamera;
    bool m_updateScale;
    /// <summary>
    /// Orientation at the last zoom decision; Update compares the current screen shape against it
    /// to detect a rotation.
    /// </summary>
    bool m_wasHorizontal;

    void Reset()
    {
        // First call only: stores the start positions and the template texts before any run has
        // moved or edited them.
        if (m_newRecordLabelInitialPosition == Vector3.zero)
        {
            m_newRecordLabelInitialPosition = m_newRecordLabel.transform.position;
            m_buttonContinueInitialPosition = m_buttonContinue.transform.position;
            m_buttonRestartInitialPosition = m_buttonRestart.transform.position;
            m_buttonMenuInitialPosition = m_buttonMenu.transform.position;

            // The score and record templates are read from the campaign labels and also written
            // into the single-play labels below.
            m_initialLevelNumberString = m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text;
            m_initialScoreString = m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text;
            m_initialHighScoreString = m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text;
        }

        // Restoring positions undoes the earlier MoveBy of the new-record label, so each slide
        // starts from the same place.
        m_newRecordLabel.transform.position = m_newRecordLabelInitialPosition;
        m_buttonContinue.transform.position = m_buttonContinueInitialPosition;
        m_buttonRestart.transform.position = m_buttonRestartInitialPosition;
        m_buttonMenu.transform.position = m_buttonMenuInitialPosition;

        m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialLevelNumberString;
        m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialScoreString;
        m_levelScoreValueLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_initialScoreString;
        m_totalScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialScoreString;
        m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text = m_initialHighScoreString;
        m_levelRecordLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_initialHighScoreString;

        m_minutesCounting = 0;
        m_secondsCounting = 0;
        m_subsecondsCounting = 0;

        m_fadeInCompleted = false;
        // The zoom is applied 0.25 s later, while the orientation flag set below is used by Update
        // right away.
        StartCoroutine(SetInitialHUDScaleAfterDelay(0.25f));

        m_updateScale = false;

        // A square screen (width equal to height) counts as portrait here and in
        // SetInitialHUDScaleAfterDelay.
        if (Screen.width > Screen.height)
        {
            m_wasHorizontal = true;
        }
        else
        {
            m_wasHorizontal = false;
        }
    }

    /// <summary>
    /// Sets the zoom directly, without a tween: 1.4 for landscape, 1.0 otherwise.
    /// </summary>
    IEnumerator SetInitialHUDScaleAfterDelay(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);

        if (Screen.width > Screen.height)
        {
            UpdateZoomFactor(1.4f);
        }
        else
        {
            UpdateZoomFactor(1.0f);
        }
    }

    void Update()
    {
        // Orientation is only tracked in this substate; a rotation made elsewhere is picked up on
        // the first frame back, because m_wasHorizontal keeps its old value.
        if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED)
        {
            if (m_wasHorizontal && Screen.width < Screen.height)
            {
                m_updateScale = true;
            }
            else if (!m_wasHorizontal && Screen.width > Screen.height)
            {
                m_updateScale = true;
            }

            // The flag is raised and cleared in the same frame, and flipping m_wasHorizontal makes
            // the tween start once per rotation. Example: was landscape, screen now 720x1280, so
            // zoom tweens from its current value to 1.0 over 0.1 s.
            if (m_updateScale)
            {
                if (Screen.width > Screen.height)
                {
                    if (!m_wasHorizontal) //started as vertical and changed to horizontal
                    {
                        LeanTween.value(gameObject, UpdateZoomFactor, m_UICamera.GetComponent<tk2dCamera>().ZoomFactor, 1.4f, 0.1f);
                        m_wasHorizontal = true;
                    }
                }
                else if (m_wasHorizontal) //started as horizontal and changed to vertical
                {
                    LeanTween.value(gameObject, UpdateZoomFactor, m_UICamera.GetComponent<tk2dCamera>().ZoomFactor, 1.0f, 0.1f);
                    m_wasHorizontal = false;
                }

                m_updateScale = false;
            }
        }
    }

    /// <summary>
    /// Serves as the LeanTween.value callback and for direct calls, writing straight to the
    /// tk2dCamera on m_UICamera.
    /// </summary>
    public void UpdateZoomFactor(float p_value)
    {
        m_UICamera.GetComponent<tk2dCamera>().ZoomFactor = p_value;
    }

	/// <summary>
	/// Tweens back to 1.0 over 0.01 s, which is nearly instant; m_wasHorizontal is left unchanged.
	/// </summary>
	public void ResetUICameraZoom()
    {
		LeanTween.value(gameObject, UpdateZoomFactor, m_UICamera.GetComponent<tk2dCamera>().ZoomFactor, 1.0f, 0.01f);
    }

    /// <summary>
    /// Reset must run before the coroutine so the "xxx" templates and start positions are in place
    /// before they are edited or moved.
    /// </summary>
    public void InitAfterLevelAnims(float p_delay)
    {
        Reset();
        StartCoroutine(InitAfterLevelAnimsEnum(p_delay));
    }
    
    /// <summary>
    /// The background starts at p_delay and each later step is 0.25 s apart. Campaign reaches the
    /// buttons 2.0 s after p_delay, single play 1.5 s, plus 0.45 s more when a new record is shown.
    /// </summary>
    IEnumerator InitAfterLevelAnimsEnum(float p_delay)
    {
        yield return new WaitForSeconds(p_delay); //wait for other animations to complete.
        
        FadeInBackground();
        yield return new WaitForSeconds(0.25f);

        FadeInLevelNumberLabel();
        yield return new WaitForSeconds(0.25f);

        FadeInLevelFinisedLabel();
        yield return new WaitForSeconds(0.25f);

        // Only campaign mode adds the total score label and its value.
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            FadeInLevelScoreLabel();
            yield return new WaitForSeconds(0.25f);
            FadeInLevelScoreValueLabel();
            yield return new WaitForSeconds(0.25f);
            FadeInLevelHighScoreLabel();
            yield return new WaitForSeconds(0.25f);
            FadeInTotalScoreLabel();
            yield return new WaitForSeconds(0.25f);
            FadeInTotalScoreValueLabel();
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            FadeInLevelScoreLabel();
            yield return new WaitForSeconds(0.25f);
            FadeInLevelScoreValueLabel();
            yield return new WaitForSeconds(0.25f);
            FadeInLevelHighScoreLabel();
            yield return new WaitForSeconds(0.25f);
        }


        // The key uses the finished level index, so a current level of 6 reads
        // "PreviousLevelHighScore5". PlayerPrefs.GetInt returns 0 for a missing key, so any
        // positive score on a first clear counts as a record.
        int previousLevelHighScore = PlayerPrefs.GetInt("PreviousLevelHighScore" + (GameplayManagerScript.mInstance.GetCurrentLevel() - 1));
        int newLevelScore = GameplayManagerScript.mInstance.GetLevelScore();

        // Strictly greater: a score equal to the record shows no new-record label.
        if (newLevelScore > previousLevelHighScore)
        {
            MoveInNewLevelRecordLabel();
            yield return new WaitForSeconds(0.25f);
            InitNewLevelRecordColorTween();
            yield return new WaitForSeconds(0.2f);
        }

        MoveInButtons();

        // Set once the button fades have been started, not when they have finished.
        m_fadeInCompleted = true;
    }

    void FadeInBackground()
    {
        Hashtable args = new Hashtable();
        // An amount of 0.75 leaves the background partly transparent, unlike the labels, which
        // fade to 1.0.
        args.Add("amount", 0.75f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_background, args);
    }

    void FadeInLevelNumberLabel()
    {
        // Example: a current level of 6 with s_levelsCount 60 turns "xxx" into "5/60".
        m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text = m_levelNumberLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", (GameplayManagerScript.mInstance.GetCurrentLevel() - 1).ToString() + "/" + LevelControl.s_levelsCount.ToString());

        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_levelNumberLabel, args);
    }

    void FadeInLevelFinisedLabel()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_levelFinishedLabel, args);
    }

    bool FadeInLevelScoreLabel()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        // Campaign and single play each have their own label objects, and only the set for the
        // current mode is faded in.
        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_levelScoreLabel, args);
        }
        else
        {
            iTween.FadeTo(m_levelScoreLabel_singlePlay, args);
        }

        return true;
    }

    bool FadeInLevelScoreValueLabel()
    {
        int score = GameplayManagerScript.mInstance.GetLevelScore();

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            // Replace only has an effect while the text still holds "xxx", which Reset provides
            // before each run.
            m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_levelScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", score.ToString());
        }
        else
        {
            m_levelScoreValueLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_levelScoreValueLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", score.ToString());
        }

        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_levelScoreValueLabel, args);
        }
        else
        {
            iTween.FadeTo(m_levelScoreValueLabel_singlePlay, args);
        }

        return true;
    }

    bool FadeInTotalScoreLabel()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_totalScoreLabel, args);

        return true;
    }

    bool FadeInTotalScoreValueLabel()
    {
        int score = GameplayManagerScript.mInstance.GetTotalScore();

        m_totalScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text = m_totalScoreValueLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", score.ToString());

        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        iTween.FadeTo(m_totalScoreValueLabel, args);

        return true;
    }

    bool FadeInLevelHighScoreLabel()
    {
        // Reads the same key as InitAfterLevelAnimsEnum, so the displayed record matches the value
        // the new-record decision compares against.
        int previousHighScore = PlayerPrefs.GetInt("PreviousLevelHighScore" + (GameplayManagerScript.mInstance.GetCurrentLevel() - 1));
        int newScore = GameplayManagerScript.mInstance.GetLevelScore();

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text = m_levelRecordLabel.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", previousHighScore.ToString());
        }
        else
        {
            m_levelRecordLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text = m_levelRecordLabel_singlePlay.GetComponentInChildren<tk2dTextMesh>().text.Replace("xxx", previousHighScore.ToString());
        }

        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        if (GameplayManagerScript.mInstance.IsCampaing())
        {
            iTween.FadeTo(m_levelRecordLabel, args);
        }
        else
        {
            iTween.FadeTo(m_levelRecordLabel_singlePlay, args);
        }

        return true;
    }

    void MoveInButtons()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);

        /* if not the last level or if in campaing */
        if (GameplayManagerScript.mInstance.IsCampaing() || (!GameplayManagerScript.mInstance.IsCampaing() && (GameplayManagerScript.mInstance.GetCurrentLevel() - 1) < 60))
        {
            iTween.FadeTo(m_buttonContinue, args);
            m_buttonContinue.GetComponentInChildren<BoxCollider>().enabled = true;
        }
        else
        {
            // Disabling the collider blocks presses on Continue, which is also not faded in on
            // this path.
            m_buttonContinue.GetComponentInChildren<BoxCollider>().enabled = false;
        }

        iTween.FadeTo(m_buttonRestart, args);
        iTween.FadeTo(m_buttonMenu, args);
    }

    void InitNewLevelRecordColorTween()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.25f);
        args.Add("easetype", iTween.EaseType.linear);
        // A ping-pong loop makes the label fade back and forth, 0.25 s each way, so it blinks.
        args.Add("looptype", iTween.LoopType.pingPong);

        // iTween sends a message with this name to the gameObject given as oncompletetarget.
        args.Add("oncomplete", "FlashTutorialsStepFour");

        args.Add("oncompletetarget", gameObject);

        iTween.FadeTo(m_newRecordLabel, args);
    }

    void InitDisableAdsButtonColorTween()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", 1.0f);
        args.Add("time", 0.125f);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("looptype", iTween.LoopType.pingPong);

        iTween.FadeTo(m_disableAds, args);
    }

    /// <summary>
    /// Restarts the blinking by building a fresh tween through InitNewLevelRecordColorTween.
    /// </summary>
    public void NewRecordColorTweenCompleted()
    {
        InitNewLevelRecordColorTween();
    }

    void MoveInNewLevelRecordLabel()
    {
        Hashtable args = new Hashtable();
        // A local move left by Screen.width units; on a 1280-wide screen the x offset is -1280.
        // Reset puts the label back before the next run.
        args.Add("amount", new Vector3(-Screen.width, 0.0f, 0.0f));
        args.Add("time", 0.25f);
        args.Add("isLocal", true);
        args.Add("easetype", iTween.EaseType.easeOutQuad);

        iTween.MoveBy(m_newRecordLabel, args);
    }

    /// <summary>
    /// Polled by the Continue, Restart and Main Menu handlers before they act.
    /// </summary>
    public bool FadeInCompleted()
    {
        return m_fadeInCompleted;
    }
}
