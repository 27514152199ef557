/*
 * Runs a level's screen flow as a single-instance state machine. SwitchGameplaySubstate stores the
 * new substate in a static field, then fades the screen and HUD layers for that state, sets the
 * music and hands control to other controllers. StartGame sets a first-fade flag and enters
 * LEVEL_INIT, which moves itself on to MAIN_GAMEPLAY two seconds later through a coroutine. The
 * restart flags stored on entering LEVEL_INIT decide, once MAIN_GAMEPLAY begins, whether the level
 * restarts or the next one starts. Switching to the main menu loads the loading scene after one
 * real-time second.
 */
using UnityEngine;
using System.Collections;

public class GameplaySubstatesManager : MonoBehaviour
{
	public enum gameplaySubstatesEnum
	{
		GAMEPLAY_SUBSTATE_UNDEFINED,
		GAMEPLAY_SUBSTATE_LEVEL_INIT,
		GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY,
		GAMEPLAY_SUBSTATE_LEVEL_FINISHED,
		GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU,
		GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU_SHOP_SUBMENU,
		GAMEPLAY_SUBSTATE_ALL_LIVES_LOST,
		GAMEPLAY_SUBSTATE_GAME_FINISHED,
		GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE,
	};

	/// <summary>
	/// Static, so GetCurrentGameplaySubstate can read it without an instance. It starts as
	/// UNDEFINED, so the first switch to any defined state passes the same-state check.
	/// </summary>
	private static gameplaySubstatesEnum s_gameplaySubstate = gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_UNDEFINED;
	/// <summary>
	/// This flag and m_keepLevelNumer are written only on entering LEVEL_INIT and are read when
	/// MAIN_GAMEPLAY begins.
	/// </summary>
	private bool m_restartLevel = false;
	private bool m_keepLevelNumer = false;
	/// <summary>
	/// Set by StartGame and cleared by the next LEVEL_INIT. That first init passes 0 instead of
	/// 0.33 as the first FadeOutScreen argument, and every later init passes 0.33.
	/// </summary>
	private bool m_firstLevelInitFade = false;

	public GameObject ApplicationControl;
	public GameObject AfterLevelControlControl;
    public GameObject m_HUD;
	public GameObject m_UICamera;

	public static GameplaySubstatesManager mInstance;

	/// <summary>
	/// Lazy lookup: it uses mInstance, else the first GameplaySubstatesManager in the scene, else
	/// it adds one to the object named "GameplayManager".
	/// </summary>
	private static GameplaySubstatesManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(GameplaySubstatesManager)) as GameplaySubstatesManager;

				if (mInstance == null)
				{
					mInstance = GameObject.Find("GameplayManager").AddComponent<GameplaySubstatesManager>();
				}
			}
			
			return mInstance;
		}
	}

	// Use this for initialization
	void Awake()
	{
		// Only the first Awake claims mInstance. Methods called on any later copy still act on
		// mInstance's fields and references.
		if (mInstance == null)
		{
			mInstance = this;
			mInstance.Init();
		}
    }

    void Init()
    {
	}

	public void StartGame()
	{
		mInstance.m_firstLevelInitFade = true;
		mInstance.SwitchGameplaySubstate(gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT);
	}

	public void SwitchGameplaySubstate(gameplaySubstatesEnum p_newState, bool p_restartLevel=false, bool p_keepLevelNumer=false)
	{
		// Asking for the current substate again does nothing: no fades or coroutines are started,
		// and restart flags passed with a repeated LEVEL_INIT are ignored.
		if (s_gameplaySubstate == p_newState)
		{
			return;
		}

		gameplaySubstatesEnum _lastGameplaySubstate = s_gameplaySubstate;
		gameplaySubstatesEnum _newGameplaySubstate = p_newState;

		s_gameplaySubstate = _newGameplaySubstate;

		// Other switches leave the flags as they were, so MAIN_GAMEPLAY uses whatever the most
		// recent LEVEL_INIT stored.
		if(_newGameplaySubstate == gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT)
		{
			mInstance.m_restartLevel = p_restartLevel;
			mInstance.m_keepLevelNumer = p_keepLevelNumer;
		}

		switch(_newGameplaySubstate)
		{
		default:
			break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_GAME_FINISHED:
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();

			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0.4f, 0f, 0.25f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD(0.25f, 0f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD(0.25f, 0f);
			mInstance.gameObject.GetComponent<GameFinishedControlScript>().StartGameFinished();

            //この瞬間までにアクティブなボタンのリストを作成しておく
            PadUIControl.UpdateActiveButtonsList();

			break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_NEXT_LEVEL_NOT_AVAILABLE:
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();

			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0.4f, 0f, 0.25f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD(0.25f, 0f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD(0.25f, 0f);
			mInstance.gameObject.GetComponent<NextLevelNotAvailableControlScript>().StartNextLevelNotAvailable();

            //この瞬間までにアクティブなボタンのリストを作成しておく
            PadUIControl.UpdateActiveButtonsList();

			break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_ALL_LIVES_LOST:
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayLevelFailedSound();

			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0.4f, 0f, 0.25f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD(0.25f, 0f);
			mInstance.gameObject.GetComponent<GameOverControlScript>().StartGameOver();

            //この瞬間までにアクティブなボタンのリストを作成しておく
            PadUIControl.UpdateActiveButtonsList();

			break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT:
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
			// Forces a garbage collection while the screen fades out between levels.
			System.GC.Collect();
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayLevelChangeSound();
			// The first-fade flag is checked and then cleared here, so only one init uses the zero
			// first argument.
			if(mInstance.m_firstLevelInitFade)
			{
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0f, 0f, 1f);
				mInstance.m_firstLevelInitFade = false;
			}
			else
			{
				mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0.33f, 0f, 1f);
			}

			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD(0.33f, 0f);
			// m_keepLevelNumer is passed on so the level-number display can reflect a restart that
			// keeps the number.
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeInLevelNumber(1.5f, 0.33f, mInstance.m_keepLevelNumer);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutLevelNumber(0.5f, 2f);
			// Uses scaled time. If the substate changes within these 2 seconds, this still
			// switches to MAIN_GAMEPLAY afterwards unless it is already current.
			mInstance.StartCoroutine(mInstance.SwitchSubstateAfterDelay(gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY, 2f));
			mInstance.StartCoroutine(mInstance.UpdateUICameraZoom(0.33f));

            //この瞬間までにアクティブなボタンのリストを作成しておく
            PadUIControl.UpdateActiveButtonsList();

			break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY:
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().BringMusicFromBackground();

			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeInScreen(1.5f, 0.5f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeInIngameHUD(0.25f, 1.25f);

            // restart with keep-number calls RestartGame(true), restart without it calls
            // RestartGame(false), and no restart calls InitNextLevel.
            if (mInstance.m_restartLevel)
			{
				if (mInstance.m_keepLevelNumer)
				{
					GameplayManagerScript.mInstance.RestartGame(true);
				}
				else
				{
					GameplayManagerScript.mInstance.RestartGame(false);
				}
			}
			else
			{
				GameplayManagerScript.mInstance.InitNextLevel();
			}
			// Checked after the restart or init above has run, so the tutorial starts at step 1
			// whenever the current level is 1 or less.
			if (GameplayManagerScript.mInstance.GetCurrentLevel() <= 1)
            {
                mInstance.GetComponent<TutorialControlScript>().InitTutorialStep(1, 0f);
            }
            
            //この瞬間までにアクティブなボタンのリストを作成しておく
            PadUIControl.UpdateActiveButtonsList();
			break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED:
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
			GameplayManagerScript.mInstance.LevelFinished();
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayLevelFinishedSound();


			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0.4f, 0f, 0.1f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD(0f, 0f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().EnableOutgameHUD(0f);
			mInstance.AfterLevelControlControl.GetComponent<AfterLevelItemsAnims>().InitAfterLevelAnims(0.25f);

            //この瞬間までにアクティブなボタンのリストを作成しておく
            PadUIControl.UpdateActiveButtonsList();
            break;

		case gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU:
			// Removes the scene object named "SFX not destroyable" before leaving.
			Destroy(GameObject.Find("SFX not destroyable"));

			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutOutgameHUD(0.5f, 0f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutIngameHUD(0.5f, 0f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutPauseHUD(0.5f, 0f);
			mInstance.ApplicationControl.GetComponent<ApplicationControlScript>().FadeOutScreen(0.5f, 0f, 1f);

			PlayerPrefs.SetInt("loadingMainMenuScene", 1);
			// Passing the current real time makes the coroutine wait in unscaled time, so the
			// scene still loads when Time.timeScale is 0.
			StartCoroutine(SwitchSceneAfterDelay("LoadingScene", 1f, Time.realtimeSinceStartup));
			break;
		}
	}

	public static gameplaySubstatesEnum GetCurrentGameplaySubstate()
	{
		return s_gameplaySubstate;
	}

	/// <summary>
	/// Waits in scaled time, then applies the switch through the normal path, including the
	/// same-state check.
	/// </summary>
	IEnumerator SwitchSubstateAfterDelay(gameplaySubstatesEnum p_state, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		SwitchGameplaySubstate(p_state);
	}

	IEnumerator SwitchSceneAfterDelay(string scene, float seconds, float realTime = 0)
	{
		// A realTime of 0 selects a scaled wait. Otherwise it polls every frame; for example, with
		// realTime 12.0 and seconds 1 the scene loads on the first frame at or after 13.0.
		if(realTime == 0)
		{
			yield return new WaitForSeconds(seconds);
		}
		else
		{
			while(Time.realtimeSinceStartup - realTime < seconds)
			{
				yield return null;
			}
		}
		PlayerPrefs.SetInt("loadingMainMenuScene", 1);
		PlayerPrefs.DeleteKey("loadingGameplayScene"); // in case we've arrived from ShopSubmenu - we need to switch to MainMenu but leave Shop Submenu open
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// After the delay, sets the UI camera's tk2dCamera ZoomFactor to 1.25. LEVEL_INIT starts it
	/// with 0.33 s, the same as its outgame HUD fade.
	/// </summary>
	IEnumerator UpdateUICameraZoom(float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		m_UICamera.GetComponent<tk2dCamera>().ZoomFactor = 1.25f;
	}
}
