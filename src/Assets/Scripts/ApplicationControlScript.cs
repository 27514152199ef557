/*
 * Fades the gameplay scene's dimmer and HUD objects with iTween alpha tweens that ignore the time
 * scale, so they still run while the game is paused. Every public method goes through Fade, which
 * switches an object on before showing it. When hiding, Fade switches the object off once the
 * tween's real-time end is reached. A per-object counter lets a later fade cancel an earlier
 * pending switch-off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Fades of the gameplay scene: the screen dimmer, the in-game HUD, the after-level HUD, the pause HUD and the level number label.
public class ApplicationControlScript : MonoBehaviour
{
	public static ApplicationControlScript mInstance;

	public GameObject m_camerasIngameGroup;
	public GameObject m_releaseBallLabel;
	public GameObject m_screenFade;
	public GameObject m_ingameHUD;
	public GameObject m_outgameHUD;
	public GameObject m_pauseHUD;
	public GameObject m_levelNumberLabel;

	private string m_levelNumberText;
	private Dictionary<GameObject, int> m_fadeCounters = new Dictionary<GameObject, int>();

	void Awake()
	{
		mInstance = this;
		// Keeps the label's template text, because each FadeInLevelNumber overwrites the label and
		// its "xxx" would be gone.
		m_levelNumberText = m_levelNumberLabel.GetComponent<tk2dTextMesh>().text;
	}

	public void FadeOutScreen(float p_time = 0.75f, float p_delay = 0f, float p_amount = 0.5f)
	{
		Fade(m_screenFade, p_amount, p_time, p_delay, true);
	}

	public void FadeInScreen(float p_time = 0.75f, float p_delay = 0f)
	{
		Fade(m_screenFade, 0f, p_time, p_delay, false);
	}

	public void FadeOutIngameHUD(float p_time, float p_delay)
	{
		Fade(m_ingameHUD, 0f, p_time, p_delay, false);
	}

	public void FadeInIngameHUD(float p_time, float p_delay)
	{
		Fade(m_ingameHUD, 1f, p_time, p_delay, true);
	}

	public void FadeOutOutgameHUD(float p_time, float p_delay)
	{
		Fade(m_outgameHUD, 0f, p_time, p_delay, false);
	}

	public void EnableOutgameHUD(float p_delay)
	{
		// Switches the HUD on after the delay but leaves its alpha at 0, and schedules no
		// switch-off.
		Fade(m_outgameHUD, 0f, 0f, p_delay, true);
	}

	public void FadeOutPauseHUD(float p_time, float p_delay)
	{
		Fade(m_pauseHUD, 0f, p_time, p_delay, false);
	}

	public void FadeInLevelNumber(float p_time, float p_delay, bool p_keepLevelNumber)
	{
		int level = GameplayManagerScript.mInstance.GetCurrentLevel();
		if (p_keepLevelNumber)
		{
			// With p_keepLevelNumber the label shows the level before the current one: a current
			// level of 5 shows 4.
			level--;
		}
		m_levelNumberLabel.GetComponent<tk2dTextMesh>().text = m_levelNumberText.Replace("xxx", level.ToString());
		Fade(m_levelNumberLabel, 1f, p_time, p_delay, true);
	}

	public void FadeOutLevelNumber(float p_time, float p_delay)
	{
		Fade(m_levelNumberLabel, 0f, p_time, p_delay, false);
	}

	void Fade(GameObject p_go, float p_alpha, float p_time, float p_delay, bool p_show)
	{
		int counter;
		m_fadeCounters.TryGetValue(p_go, out counter);
		m_fadeCounters[p_go] = ++counter;
		if (p_show && !p_go.activeSelf)
		{
			p_go.SetActive(true);
			// An inactive object starts at alpha 0 so that it fades up instead of appearing at
			// once.
			iTween.FadeTo(p_go, 0f, 0f);
		}
		// While a parent is inactive, no tween starts; the counter is already raised, so any
		// pending switch-off is cancelled.
		if (!p_go.activeInHierarchy)
		{
			return;
		}
		iTween.FadeTo(p_go, iTween.Hash("alpha", p_alpha, "time", p_time, "delay", p_delay, "ignoretimescale", true));
		if (!p_show)
		{
			// Example: a delay of 0.5 and a time of 0.75, started at real time 10, end at 11.25.
			StartCoroutine(DisableAfterFade(p_go, counter, Time.realtimeSinceStartup + p_delay + p_time));
		}
	}

	IEnumerator DisableAfterFade(GameObject p_go, int p_counter, float p_endTime)
	{
		do
		{
			yield return null;
		} while (Time.realtimeSinceStartup < p_endTime);

		// A fade out followed by a fade in on the same object leaves its counter at 2, so the
		// first coroutine, holding 1, leaves the object active.
		if (m_fadeCounters[p_go] == p_counter)
		{
			p_go.SetActive(false);
		}
	}
}
