/*
 * Start hides the three dots unless a gameplay load is flagged in PlayerPrefs. StartLoadingAnim
 * then frees unused memory and runs two coroutines. One cycles the dots while the static flag
 * holds; the other starts the async scene load picked by the PlayerPrefs flags and clears that
 * flag.
 */
using UnityEngine;
using System.Collections;

public class LoadScreen : MonoBehaviour {
	
	public GameObject m_dot1;
	public GameObject m_dot2;
	public GameObject m_dot3;
	private int m_loadingStep = 0;
	float lastDotChangeTime;

	private static bool s_animate = false;
	private AsyncOperation async;

	void Start()
	{
		s_animate = false;

		if (PlayerPrefs.GetInt("loadingGameplayScene") != 1)
		{
			m_dot1.SetActive(false);
			m_dot2.SetActive(false);
			m_dot3.SetActive(false);
		}

		StartLoadingAnim();
	}

	public void StartLoadingAnim()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		s_animate = true;

		// Each coroutine runs to its first yield inside StartCoroutine, so _Animate reads the
		// gameplay flag before _LoadLevelWithProgress deletes it.
		StartCoroutine(_Animate());
		StartCoroutine(_LoadLevelWithProgress());

		m_loadingStep = 0;
		lastDotChangeTime = Time.time;
	}

	public static void StopLoadingAnim()
	{
		s_animate = false;
	}

	IEnumerator _Animate()
	{
		if (PlayerPrefs.GetInt("loadingGameplayScene") == 1)
		{
			while(s_animate)
			{
				switch (m_loadingStep)
				{
				case 0:
					iTween.ColorTo(m_dot3, new Color(0.24313726f, 0.24313726f, 0.24313726f), 0.1f);
					iTween.ColorTo(m_dot1, new Color(0.2509804f, 0.40784314f, 0.49411765f), 0.1f);
					break;
				case 1:
					iTween.ColorTo(m_dot1, new Color(0.24313726f, 0.24313726f, 0.24313726f), 0.1f);
					iTween.ColorTo(m_dot2, new Color(0.2509804f, 0.40784314f, 0.49411765f), 0.1f);
					break;
				case 2:
					iTween.ColorTo(m_dot2, new Color(0.24313726f, 0.24313726f, 0.24313726f), 0.1f);
					iTween.ColorTo(m_dot3, new Color(0.2509804f, 0.40784314f, 0.49411765f), 0.1f);
					break;
				}
				// The highlighted dot advances once at least a second has passed, cycling 0, 1, 2,
				// 0.
				if (Time.time - lastDotChangeTime >= 1f)
				{
					m_loadingStep++;
					m_loadingStep = m_loadingStep % 3;
					lastDotChangeTime = Time.time;
				}
				yield return null;
			}
		}
		
		yield return null;
	}

	IEnumerator _LoadLevelWithProgress()
	{
		if (PlayerPrefs.GetInt("loadingMainMenuScene") == 1)
		{
			PlayerPrefs.DeleteKey("loadingMainMenuScene");
			async = Application.LoadLevelAsync("MenuSceneNew_v2");
		}
		else if (PlayerPrefs.GetInt("loadingGameplayScene") == 1)
		{
			PlayerPrefs.DeleteKey("loadingGameplayScene");
			async = Application.LoadLevelAsync("GameplayScene_v2");
		}
		// With neither flag set, async stays null and this just waits one frame.
		yield return async;
	}
}
