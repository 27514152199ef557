/*
 * Runs one play session of a level-based ball-and-pad game. It loads campaign or single-play
 * progress, lives and score from PlayerPrefs, then keeps lives, a score multiplier that drains
 * over time, and play-time milestones up to date. It turns touch gestures into ball launches and
 * resets the ball, pad, camera, bonus, sound, HUD, bouncy-wall and scripted-action components when
 * a level starts, restarts, is lost or is finished. Start runs InitialGameSetup before StartGame,
 * which hands control to GameplaySubstatesManager. Most methods read and write through the static
 * mInstance, so the state that counts is that of the instance that claimed it first in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameplayManagerScript : MonoBehaviour {
	private float m_doubleTapDelay = 1.0f;
    /// <summary>
    /// Level number that was just finished. LevelFinished compares it with the new level to decide
    /// whether to fade the music. It is zeroed on every InitialGameSetup.
    /// </summary>
    private static int s_previousLevel = 0;
    public GameObject m_padObject;
    public GameObject m_initialBallObject;
	public GameObject m_cameraTrgetToFollow;
	public GameObject m_currentLevelLayout;
    public GameObject mHUDControl;
    public GameObject m_mainLight;
    /// <summary>
    /// Set by StopGameplay and cleared by UnblockGameplay or RestartGame. While it is true, Update
    /// ignores launch gestures and does not count play time.
    /// </summary>
    private bool m_gameplayStopped;
    public float m_mainLightInitialIntensity;

    /// <summary>
    /// Seconds spent in main gameplay with a ball already started on the current level. Update caps
    /// it at 3600, and InitNextLevel zeroes it.
    /// </summary>
    public float m_totalLevelPlayingTime;

    private bool m_paused;
    public GUIText m_levelPlayTimeDisplay;
    public GameObject m_floorObject;
    public bool m_forceLightedFloorON;
    public bool m_forceLightedFloorOFF;
    public bool m_forceMagneticPickups;

    /// <summary>
    /// Current level number, read through GetCurrentLevel and written through SetCurrentLevel on
    /// mInstance.
    /// </summary>
    private int m_levelToLoad = 1;
    public int m_initialLives = 5;

    /// <summary>
    /// Campaign running total. In single play only m_pointsOnSingleLevel grows, because AddPoints
    /// updates this field only when IsCampaing is true.
    /// </summary>
    private int m_points;
    private string m_pointsString;
    /// <summary>
    /// Value of m_points captured by InitNextLevel, so RestartGame can roll the total back to what
    /// it was before the level was played.
    /// </summary>
    private int m_pointsOnLevelStart;
    private int m_pointsOnSingleLevel;
    /// <summary>
    /// Score multiplier, kept between 1 and 9 by AddMultiplerFillBarValue and FixedUpdate. The fill
    /// bar next to it runs from 0 to 1.
    /// </summary>
    private int m_multipler;
    private string m_multiplerString;
    private float m_multiplerFillBarValue;
	public int m_lives;

    /// <summary>
    /// True after a level loads until the first ball push. PushBall uses it to restart
    /// scripted-action timers only on that first push.
    /// </summary>
    private bool m_newLevelLoaded;
    public GameObject m_mainCamera;
    public GameObject m_hudCamera;

    //Analityc stuff.
    private float m_gameplayTime;
    private int m_ballPadBounceCounter;
    private bool m_playMoreThan5MinsReported;
    private bool m_playMoreThan60MinsReported;
    private bool m_playMoreThan240MinsReported;
    private bool m_bonusUsedOnLevel;
    private bool m_magnetUsedOnLevel;
    private float m_sealGapDeactivatedFXDuration = 1.5f;
    private float m_currentLevelGameplayTime;
    private float m_playingWithLastBlockOnBoardStartTime;
    private bool m_playingWithLastBlockOnBoard;
    private bool m_playingWithLastBlockOnBoardReported;
    private int m_destroyedBlocksCounter;
    private int m_magnetActivationsCounter;
    public GameObject m_sealGapDeactivatedFX;
    private float m_sealGapDeactivatedFXStartTime;

    private bool m_playingCampaing;

    public Material m_androidSealGapMaterial;

    public GameObject m_ads;

    public static GameplayManagerScript mInstance;
    /// <summary>
    /// Lazy accessor. It returns mInstance, or else looks for any GameplayManagerScript in the
    /// scene, or else adds one to the object found by the name "GameplayManager", which has to
    /// exist for that last step to work.
    /// </summary>
    private static GameplayManagerScript instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(GameplayManagerScript)) as GameplayManagerScript;
                
                if (mInstance == null)
                {
                    mInstance = GameObject.Find("GameplayManager").AddComponent<GameplayManagerScript>();
                }
            }
            
            return mInstance;
        }
    }

	/// <summary>
	/// Only the first instance to wake claims mInstance, and later instances leave it alone. It
	/// also tells PadUIControl that the game scene is active.
	/// </summary>
	void Awake()
	{
        if(mInstance == null)
            mInstance = this;
        PadUIControl.s_isInGame = true;
	}

	/// <summary>
	/// Setup has to come first so that lives and level are loaded before StartGame shows them.
	/// Time.timeScale is global and carries across scene loads, so setting it to 1 undoes a 0 that
	/// PauseGame may have left behind.
	/// </summary>
	void Start () {
        InitialGameSetup();
        StartGame();
        Time.timeScale = 1;
	}

    /// <summary>
    /// Restores persisted analytics flags, chooses the mode and loads the level, lives and points.
    /// Each milestone flag is true only when its stored int is exactly 1.
    /// </summary>
    void InitialGameSetup()
    {
        m_gameplayTime = PlayerPrefs.GetFloat("m_gameplayTime");
        m_ballPadBounceCounter = 0;
        m_destroyedBlocksCounter = 0;
        m_magnetActivationsCounter = 0;

        m_playMoreThan5MinsReported = false;
        if (PlayerPrefs.GetInt("m_playMoreThan5MinsReported") == 1)
        {
            m_playMoreThan5MinsReported = true;
        }

        m_playMoreThan60MinsReported = false;
        if (PlayerPrefs.GetInt("m_playMoreThan60MinsReported") == 1)
        {
            m_playMoreThan60MinsReported = true;
        }

        m_playMoreThan240MinsReported = false;
        if (PlayerPrefs.GetInt("m_playMoreThan240MinsReported") == 1)
        {
            m_playMoreThan240MinsReported = true;
        }

        m_playingWithLastBlockOnBoardReported = false;
        if (PlayerPrefs.GetInt("m_playingWithLastBlockOnBoardReported") == 1)
        {
            m_playingWithLastBlockOnBoardReported = true;
        }

        m_bonusUsedOnLevel = false;
        m_magnetUsedOnLevel = false;
        m_currentLevelGameplayTime = 0;
        m_playingWithLastBlockOnBoard = false;

        //check if we playing singleplay or campaign
        if (PlayerPrefs.GetInt("singlePlayLevelToLoad") == 0)
        {
            m_playingCampaing = true;

            // Campaign level and lives fall back to 1 and m_initialLives when nothing has been
            // saved yet.
            m_levelToLoad = PlayerPrefs.GetInt("m_levelToLoad", 1);
            m_lives = PlayerPrefs.GetInt("m_lives", m_initialLives);

        }
        else
        {
            m_playingCampaing = false;

            m_levelToLoad = PlayerPrefs.GetInt("singlePlayLevelToLoad");
            m_lives = m_initialLives; //always full lives in single player version
        }

        s_previousLevel = 0;

        m_points = PlayerPrefs.GetInt("m_points");
        m_pointsString = m_points.ToString("00000000");
        m_pointsOnSingleLevel = 0;
        // A value of 0 adds nothing whatever the multiplier, so this call only rebuilds the score
        // string and pushes it to the HUD.
        AddPoints(0);

    }

    /// <summary>
    /// Shows lives, starts the substate machine, and then refills lives only when p_reinitLives is
    /// set, which is why the HUD is updated a second time after the refill.
    /// </summary>
    public void StartGame(bool p_reinitLives = false)
    {
        m_paused = false;

        mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();

        gameObject.GetComponent<GameplaySubstatesManager>().StartGame();

        if(p_reinitLives)
        {
            m_lives = m_initialLives;
            mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
        }
    }


    void Reset()
	{
	}
	

	/// <summary>
	/// The Escape key opens pause only during main gameplay and only when the game is not already
	/// paused. Counting time and reading launch gestures also require that gameplay is not stopped.
	/// </summary>
	void Update ()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY && m_paused == false)
        {          
            mInstance.mHUDControl.GetComponent<HUDConrolScript>().PauseButtonPressed();
        }


        if(!IsGameplayStopped() && !m_paused && GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
        {
            //Analitics counting.
            m_gameplayTime += Time.deltaTime;
            m_currentLevelGameplayTime += Time.deltaTime;

            // Milestones are at 300, 3600 and 14400 seconds of total play. Each one is stored only
            // once, because its flag stays set across sessions.
            if (m_gameplayTime >= 5*60 && !m_playMoreThan5MinsReported)
            {
                m_playMoreThan5MinsReported = true;
                PlayerPrefs.SetInt("m_playMoreThan5MinsReported", 1);
            }
            if (m_gameplayTime >= 60 * 60 && !m_playMoreThan60MinsReported)
            {
                m_playMoreThan60MinsReported = true;
                PlayerPrefs.SetInt("m_playMoreThan60MinsReported", 1);
            }
            if (m_gameplayTime >= 4 * 60 * 60 && !m_playMoreThan240MinsReported)
            {
                m_playMoreThan240MinsReported = true;
                PlayerPrefs.SetInt("m_playMoreThan240MinsReported", 1);
            }
            // Fires once the last-block state has lasted 30 seconds, measured from the Time.time
            // recorded by PlayingWithLastBlockOnBoard.
            if (m_playingWithLastBlockOnBoard && (Time.time - m_playingWithLastBlockOnBoardStartTime >= 30) && !m_playingWithLastBlockOnBoardReported)
            {
                m_playingWithLastBlockOnBoardReported = true;
                PlayerPrefs.SetInt("m_playingWithLastBlockOnBoardReported", 1);
            }

            //Sticky bonus control
            if (gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD))
            {
                // While the sticky-pad bonus is active, two gestures release every caught ball: a
                // double tap, or a moving touch whose delta goes upward with exactly zero
                // horizontal movement.
                foreach (Touch touch in Input.touches)
                {
                    //Kick out balls with sticky pad
                    if(touch.tapCount == 2)
                    {
                        PushStickedBall();
                    }

                    if (touch.phase == TouchPhase.Moved)
                    {
                        if (touch.deltaPosition.y > 0)
                        {
                            if (touch.deltaPosition.x == 0)
                            {
                                PushStickedBall();
                            }
                        }
                    }
                }
                if (!PadUIControl.mInstance.m_clickedUIButtonInThisMove)
                {
                    
                }
            }

            // When no ball has been launched yet, the same two gestures launch the first active
            // ball instead.
            if (!BallControl.IsAnyBallStarter())
            {
                // With no active balls, this return ends the whole frame, so the tutorial check
                // and the level playing-time count below are skipped too.
                if (BallControl.GetActiveBallsCount() <= 0)
                    return;

                foreach (Touch touch in Input.touches)
                {
                    if (touch.tapCount == 2)
                    {
                        PushBall(m_newLevelLoaded);
                    }

                    if (touch.phase == TouchPhase.Moved)
                    {
                        if (touch.deltaPosition.y > 0)
                        {
                            if (touch.deltaPosition.x == 0)
                            {
                                PushBall(m_newLevelLoaded);
                            }
                        }
                    }
                }
                if (!PadUIControl.mInstance.m_clickedUIButtonInThisMove)
                {

                }
            }
        }

        //End Tutorial if first level and jet unactivated
        if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY &&
             BallControl.IsAnyBallStarter() && mInstance.GetCurrentLevel() == 1 &&
             mInstance.GetComponent<TutorialControlScript>().IsTutorialActive() &&
             mInstance.GetComponent<TutorialControlScript>().GetCurrentTutorialStep() == 2)
        {
            mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(2);
        }

        if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY && BallControl.IsAnyBallStarter())
        {
            m_totalLevelPlayingTime += Time.deltaTime;
            if (m_totalLevelPlayingTime >= 60 * 60)
                m_totalLevelPlayingTime = 60 * 60;
        }
    }

    /// <summary>
    /// Runs only in main gameplay. The bar drains by 0.00065 per fixed step; at Unity's default
    /// 0.02-second step a full bar empties in about 1539 steps, roughly 30.8 seconds.
    /// </summary>
    void FixedUpdate()
    {
        if (GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
        {
            //Decrase multipler bar if value bigger then zero
            if (m_multiplerFillBarValue > 0)
            {
                m_multiplerFillBarValue -= 6.5f/10000;
            }
            else if (m_multiplerFillBarValue < 0)
            {
                // A negative bar costs one multiplier level and refills the bar. For example, x3
                // with the bar at -0.0004 becomes x2 with a full bar. At x1 the bar is clamped to
                // 0 and stays there.
                if (m_multipler > 1)
                {
                    m_multipler--;
                    m_multiplerFillBarValue = 1;
                    m_multiplerString = "x" + m_multipler.ToString();
                    mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, m_multiplerFillBarValue);
                }
                else
                    m_multiplerFillBarValue = 0;

                AddPoints(0);
            }

            // Null is passed as the text here, so only the bar value is sent to the HUD on every
            // step.
            mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(null,m_multiplerFillBarValue);
        }
    }

    public void SetNewLevelLoaded(bool p_laoded)
    {
        mInstance.m_newLevelLoaded = p_laoded;
    }

	/// <summary>
	/// Launches the first active ball. On level 1 the launch is ignored while the tutorial is at
	/// step 1 or earlier.
	/// </summary>
	public void PushBall(bool p_levelStart)
	{
        //Don't allow push ball in tutorial before step 2
        if (mInstance.GetCurrentLevel() == 1 && mInstance.gameObject.GetComponent<TutorialControlScript>().GetCurrentTutorialStep() <= 1)
        {
            return;
        }

        BallControl.GetFirstActiveBall().GetComponent<BallControl>().AddKickOutForce();

        // When this is the first push after a level load, every scripted action restarts its timer
        // from the moment of launch, and the flag is cleared so later pushes leave the timers
        // alone.
        if (p_levelStart)
        {
            ScriptedActionController[] listOfScriptedActionsOnLevel = mInstance.m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
            foreach (ScriptedActionController saScript in listOfScriptedActionsOnLevel)
            {
                saScript.ResetTimer();
            }

            mInstance.SetNewLevelLoaded(false);
        }
	}

    /// <summary>
    /// Kicks out every pooled ball that is non-null, active and held by the sticky pad. Other balls
    /// are not touched.
    /// </summary>
    private void PushStickedBall()
    {
        if (BallControl.s_ballsPool.Count > 0)
        {
            foreach (GameObject g in BallControl.s_ballsPool)
            {
                if (g != null && g.GetComponent<BallControl>().IsBallActive() && g.GetComponent<BallControl>().m_stickyPadCatchedBall)
                {
                    g.GetComponent<BallControl>().AddKickOutForce();
                }
            }
        }
    }

	public void InitNextLevel()
	{
        // A track is chosen only when no music is playing. The ranges are 1–5 track 1, 6–10 track
        // 2, 11–15 track 6, 16–21 track 5, 22–24 track 4, 25–29 track 2, 30–35 track 6, 36–40
        // track 3, 41–45 track 5, 46–50 track 4, 51–55 track 2, and anything above track 6. For
        // example, level 12 plays track 6.
        if (!gameObject.GetComponent<SoundsManager>().IsMusicPlaying())
        {
            if(mInstance.GetCurrentLevel() <= 5)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(1);
            else if (mInstance.GetCurrentLevel() <= 10)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(2);
            else if (mInstance.GetCurrentLevel() <= 15)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(6);
            else if (mInstance.GetCurrentLevel() <= 21)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(5);
            else if (mInstance.GetCurrentLevel() <= 24)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(4);
            else if (mInstance.GetCurrentLevel() <= 29)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(2);
            else if (mInstance.GetCurrentLevel() <= 35)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(6);
            else if (mInstance.GetCurrentLevel() <= 40)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(3);
            else if (mInstance.GetCurrentLevel() <= 45)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(5);
            else if (mInstance.GetCurrentLevel() <= 50)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(4);
            else if (mInstance.GetCurrentLevel() <= 55)
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(2);
            else
                gameObject.GetComponent<SoundsManager>().PlayMusicTrack(6);
        }

        // The coroutine starts before StopGameplay, but StopGameplay sets the stopped flag in this
        // same frame. Gameplay therefore stays blocked for 1.25 seconds of scaled time, and longer
        // if the game is paused.
        mInstance.StartCoroutine(mInstance.UnblockGameplayAfterDelay(1.25f));

        StopGameplay();
        ResetMainLight();
		m_initialBallObject.GetComponent<BallControl>().Reset();
        BallControl.LevelFinished();
		m_padObject.GetComponent<PadControl>().Reset();

		gameObject.GetComponent<LevelControl>().Reset();
		m_cameraTrgetToFollow.GetComponent<CameraTargetControl>().Reset();
		Camera.main.GetComponent<ObjectShake>().Reset();

        m_totalLevelPlayingTime = 0;

        m_bonusUsedOnLevel = false;
        m_magnetUsedOnLevel = false;
        m_currentLevelGameplayTime = 0;
        m_playingWithLastBlockOnBoard = false;

        Camera.main.transform.parent.gameObject.GetComponent<GlobalCameraGroupMovement>().InitLevelStartMove(1.5f);

        AnaliticsScript.StartedLevel(mInstance.GetCurrentLevel());

        RandomizeFloorShaderLook();

        // The total is captured before ResetPoints so that RestartGame can return to it. The level
        // score and multiplier then start again from 0 and x1.
        m_pointsOnLevelStart = m_points;
        ResetPoints();

        //Randomize ambient light color
        m_mainLight.GetComponent<LightAdjust>().RandomizeAmbientColor();
    }

    /// <summary>
    /// When p_updateLevelNumber is true, the level number steps back by one, offsetting the +1 that
    /// LevelFinished applies. Nothing is saved here. Unlike InitNextLevel, this unblocks gameplay
    /// at once instead of after a delay.
    /// </summary>
    public void RestartGame(bool p_updateLevelNumber = true)
    {
        Debug.Log("restrating game");
        if (p_updateLevelNumber)
        {
            mInstance.SetCurrentLevel(mInstance.GetCurrentLevel() - 1);
        }
        StopGameplay();
        ResetMainLight();
        m_initialBallObject.GetComponent<BallControl>().Reset();
        BallControl.LevelFinished();

        gameObject.GetComponent<LevelControl>().Reset();
        m_padObject.GetComponent<PadControl>().Reset();
        m_cameraTrgetToFollow.GetComponent<CameraTargetControl>().Reset();
        Camera.main.GetComponent<ObjectShake>().Reset();

        m_gameplayStopped = false;

        RandomizeFloorShaderLook();

        // Drops the points earned during the failed attempt by returning to the snapshot taken at
        // level start.
        m_points = m_pointsOnLevelStart;
        ResetPoints();

        m_playingWithLastBlockOnBoard = false;

        m_currentLevelGameplayTime = 0;
    }

	/// <summary>
	/// Costs one life, resets shake and bouncy walls, and at zero or fewer lives switches to the
	/// all-lives-lost substate. In that case the HUD lives display is not refreshed here.
	/// </summary>
	public void LiveLost()
	{
        Reset();
        gameObject.GetComponent<SoundsManager>().StopChargeSound();
        Camera.main.GetComponent<ObjectShake>().Reset();

        BouncyWallScript[] listOfBouncyWallsOnLevel = m_currentLevelLayout.GetComponentsInChildren<BouncyWallScript>();
        foreach (BouncyWallScript bwScript in listOfBouncyWallsOnLevel)
        {
            bwScript.Reset();
        }

        m_lives--;
        if (m_lives <= 0)
        {
            m_initialBallObject.GetComponent<BallControl>().Reset();
            AnaliticsScript.GameOverOnLevel(mInstance.GetCurrentLevel());
            GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_ALL_LIVES_LOST);         
        }
        else
        {
            // When lives remain, the ball is reset with false instead of the default used for game
            // over.
            m_initialBallObject.GetComponent<BallControl>().Reset(false);
            mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
        }

        // Any lost life drops the multiplier to x1 with an empty bar, whichever branch ran above.
        m_multipler = 1;
        m_multiplerString = "x" + m_multipler.ToString();
        mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, 0);
        m_multiplerFillBarValue = 0;

        gameObject.GetComponent<BonusControl>().ResetOnLiveLose();

        AnaliticsScript.LiveLostOnLevel(mInstance.GetCurrentLevel());
    }

    /// <summary>
    /// Sets the stopped flag first, then resets the ball, bonuses, sounds, HUD, ball magnetism,
    /// bouncy walls, scripted actions and blocks. InitNextLevel, RestartGame and LevelFinished all
    /// go through this.
    /// </summary>
    public void StopGameplay()
    {
        m_gameplayStopped = true;

        Reset();
        m_initialBallObject.GetComponent<BallControl>().Reset();

        gameObject.GetComponent<BonusControl>().Reset();
        gameObject.GetComponent<SoundsManager>().Reset();

        mHUDControl.GetComponent<HUDConrolScript>().Reset();

        BallControl.SetMagnetic(false);

        BouncyWallScript[] listOfBouncyWallsOnLevel = m_currentLevelLayout.GetComponentsInChildren<BouncyWallScript>();
        foreach (BouncyWallScript bwScript in listOfBouncyWallsOnLevel)
        {
            bwScript.Reset();
        }
        ScriptedActionController[] listOfScriptedActionsOnLevel = mInstance.m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
        foreach (ScriptedActionController saScript in listOfScriptedActionsOnLevel)
        {
            saScript.Reset();
        }
        BlockControl.ResetLevel();
    }

	public int GetCurrentLevel()
	{
		return mInstance.m_levelToLoad;
	}

    /// <summary>
    /// Any level of 61 or above marks the campaign as finished, whether or not progress is saved.
    /// Progress is written only when p_saveProgress is set and the new level is higher than the
    /// stored one.
    /// </summary>
    public void SetCurrentLevel(int p_level, bool p_saveProgress = false)
    {
        //Campaing progress saving
        if(p_level >= 61)
        {
            PlayerPrefs.SetInt("campaingFinished", 1);
        }

        mInstance.m_levelToLoad = p_level;
        // Example: with 10 stored, finishing level 10 passes 11, so both campaign keys become 11.
        // Replaying level 4 passes 5, which is not above 10, so nothing is saved.
        if (p_saveProgress && m_playingCampaing && p_level > PlayerPrefs.GetInt("m_levelToLoad"))
        {
            PlayerPrefs.SetInt("m_levelToLoad", m_levelToLoad);
            PlayerPrefs.SetInt("campaingProgress", m_levelToLoad);
        }


        //SinglePlay Progress saving
        if (p_saveProgress && !m_playingCampaing && p_level > PlayerPrefs.GetInt("singlePlayLevelToLoad"))
        {
            PlayerPrefs.SetInt("singlePlayLevelToLoad", m_levelToLoad);
        }
    }

    /// <summary>
    /// Saves total play time, and in campaign also the points and lives. It closes the tutorial on
    /// levels 1 and 2, stops gameplay, records high scores, advances and saves the level, and fades
    /// the music when a new music range begins.
    /// </summary>
    public void LevelFinished()
    {
        int percent = 0;

        PlayerPrefs.SetFloat("m_gameplayTime", m_gameplayTime);

        if (IsCampaing())
        {
            //Save current points and lives
            PlayerPrefs.SetInt("m_points", m_points);
            PlayerPrefs.SetInt("m_lives", m_lives);
        }
        

        if (m_currentLevelGameplayTime < 30)
        {
        }

        if (!m_bonusUsedOnLevel)
        {
        }
        if (!m_magnetUsedOnLevel)
        {
        }

        //Ball Pad Bounce.
        percent = m_ballPadBounceCounter * 100 / 1000;
        percent = m_ballPadBounceCounter * 100 / 5000;
        // The per-level counters are zeroed here, so each finished level starts counting from
        // nothing.
        m_ballPadBounceCounter = 0;


        //Destroyed blocks counter.
        percent = m_destroyedBlocksCounter * 100 / 1000;
        percent = m_destroyedBlocksCounter * 100 / 5000;
        m_destroyedBlocksCounter = 0;


        //Magnet machine gun.
        percent = m_magnetActivationsCounter * 100 / 100;
        m_magnetActivationsCounter = 0;

        //Campaign.
        if (GetCampaingProgress() == GetCurrentLevel())
        {
            percent = 1;
        }

        //Play more then 5 minutes
        percent = (int)((m_gameplayTime * 100) / (5 * 60));
        //Play More then 60 minutes
        percent = (int)((m_gameplayTime * 100) / (60 * 60));
        //Play More then 240 minutes
        percent = (int)((m_gameplayTime * 100) / (4 * 60 * 60));

        //if in tutorial mode
        if (mInstance.GetCurrentLevel() == 1 || mInstance.GetCurrentLevel() == 2)
        {
            //DO not allow player skip tutorial
            mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(1);
            mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(2);
            mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(3);
            mInstance.gameObject.GetComponent<TutorialControlScript>().FinishTutorialStep(4);
        }
        

        StopGameplay();
        ResetMainLight();

        gameObject.GetComponent<SoundsManager>().ResetSoundsOnLevelChange();

        m_cameraTrgetToFollow.GetComponent<CameraTargetControl>().Reset();

        //Record high score.
        if (GetLevelScore() > PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()))
        {
            PlayerPrefs.SetInt("PreviousLevelHighScore" + mInstance.GetCurrentLevel(), PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()));
            PlayerPrefs.SetInt("LevelHighScore" + mInstance.GetCurrentLevel(), GetLevelScore());
        }
        else if(PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()) > PlayerPrefs.GetInt("PreviousLevelHighScore" + mInstance.GetCurrentLevel()))
        {
            PlayerPrefs.SetInt("PreviousLevelHighScore" + mInstance.GetCurrentLevel(), PlayerPrefs.GetInt("LevelHighScore" + mInstance.GetCurrentLevel()));
        }

        // The finished level is recorded before the level is advanced, so the check below compares
        // the new level against the old one.
        s_previousLevel = mInstance.GetCurrentLevel();
        mInstance.SetCurrentLevel(mInstance.GetCurrentLevel() + 1, true);
        m_playingWithLastBlockOnBoard = false;

        //if next level will be load new music - current sholud be stopped Slowly
        if(mInstance.GetCurrentLevel() == 1 && s_previousLevel != 1 ||
            mInstance.GetCurrentLevel() == 11 && s_previousLevel != 11 ||
            mInstance.GetCurrentLevel() == 22 && s_previousLevel != 22 ||
            mInstance.GetCurrentLevel() == 30 && s_previousLevel != 30 ||
            mInstance.GetCurrentLevel() == 41 && s_previousLevel != 41 ||
            mInstance.GetCurrentLevel() == 51 && s_previousLevel != 51 ||
            mInstance.GetCurrentLevel() == 6 && s_previousLevel != 6 ||
            mInstance.GetCurrentLevel() == 16 && s_previousLevel != 16 ||
            mInstance.GetCurrentLevel() == 25 && s_previousLevel != 25 ||
            mInstance.GetCurrentLevel() == 36 && s_previousLevel != 36 ||
            mInstance.GetCurrentLevel() == 46 && s_previousLevel != 46 ||
            mInstance.GetCurrentLevel() == 56 && s_previousLevel != 56
            )
        gameObject.GetComponent<SoundsManager>().StopMusicSlowly();
        
    }

    public bool IsGameplayStopped()
    {
        return m_gameplayStopped;
    }

    public void UnblockGameplay()
    {
        m_gameplayStopped = false;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay does not run down while Time.timeScale is 0.
    /// </summary>
    IEnumerator UnblockGameplayAfterDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        mInstance.UnblockGameplay();
    }

	/// <summary>
	/// Tells LevelControl first, then passes the destroyed block to every scripted action under the
	/// current layout so they can react to it.
	/// </summary>
	public void BlockDestroyed(GameObject p_go)
	{
		gameObject.GetComponent<LevelControl>().BlockDestroyed();

        //Analitics stuff.
        m_destroyedBlocksCounter++;
        if (m_destroyedBlocksCounter == 1000)
        {
        }
        if (m_destroyedBlocksCounter == 5000)
        {
        }

        ScriptedActionController[] listOfScriptedActionsOnLevel = m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
        foreach (ScriptedActionController saScript in listOfScriptedActionsOnLevel)
        {
            saScript.BlockDestroyed(p_go);
        }
	}

    /// <summary>
    /// Forwards the switched object to every scripted action under the current layout.
    /// </summary>
    public void SwitchSwitched(GameObject p_go)
    {
        ScriptedActionController[] listOfScriptedActionsOnLevel = m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
        foreach (ScriptedActionController saScript in listOfScriptedActionsOnLevel)
        {
            saScript.SwitchSwitched(p_go);
        }
    }

    public void BallBouncedWithPad()
    {
    }

    public void ResetMainLight()
    {
    }

    //Toggle Pausing for the game.
    public void PauseGame(bool p_withSound = true)
    {
        m_paused = !m_paused;

        if (m_paused)
        {
            Time.timeScale = 0;
            if (p_withSound)
                mInstance.gameObject.GetComponent<SoundsManager>().PlayPauseOnSound();
            mInstance.gameObject.GetComponent<SoundsManager>().PutMusicToBackground();
        }
        else
        {
            Time.timeScale = 1;
            if (p_withSound)
                mInstance.gameObject.GetComponent<SoundsManager>().PlayPauseOffSound();
            mInstance.gameObject.GetComponent<SoundsManager>().BringMusicFromBackground();
        }
    }

    public bool IsPaused()
    {
        return m_paused;
    }

    /// <summary>
    /// When the app goes to the background during play, it goes through the HUD pause button so
    /// that the UI and m_paused stay in step. Returning to the app does not unpause.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus && !m_paused)
        {
            mInstance.mHUDControl.GetComponent<HUDConrolScript>().PauseButtonPressed();
        }
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Forced-on takes priority over forced-off. Otherwise about one level in three gets the
    /// special look, because Random.Range(0, 100) returns 0–99 and 33 of those values are below 33.
    /// </summary>
    void RandomizeFloorShaderLook()
    {
        float precision;

        //random special look. Solid in part, curves inbetween.
        if (m_forceLightedFloorON)
        {
            // The integer Range excludes its upper bound, so the precision falls between 2.685 and
            // 2.6999.
            precision = Random.Range(26850, 27000)/10000f;
        }
        else if(m_forceLightedFloorOFF)
        {
            precision = 2.5f;
        }
        else if (Random.Range(0, 100) < 33)
        {
            precision = Random.Range(26850, 27000) / 10000f;
        }
        //Basic floor
        else
        {
            precision = 2.5f;
        }

        // sharedMaterial changes the material asset itself, so every renderer that uses it shows
        // the new value.
        m_floorObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Precision", precision);

        m_floorObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fresnelsize", 0.44f);
    }

    /// <summary>
    /// Any precision below 100 comes from RandomizeFloorShaderLook, so this toggles between those
    /// looks and the 9999 look with a 0.33 fresnel size.
    /// </summary>
    public void SwitchFloorLook()
    {
        if(m_floorObject.GetComponent<Renderer>().sharedMaterial.GetFloat("_Precision") < 100) //we have custom look
        {
            m_floorObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Precision", 9999);
            m_floorObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fresnelsize", 0.33f);
        }
        else
        {
            RandomizeFloorShaderLook();
        }
    }


    /// <summary>
    /// Starts the level score at 0 and the multiplier at x1 with an empty bar. The HUD first shows
    /// the old string; AddPoints(0) then rebuilds it, which reads 00000000 in single play.
    /// </summary>
    void ResetPoints()
    {
        m_pointsOnSingleLevel = 0;
        m_multipler = 1;
        m_multiplerString = "x" + m_multipler.ToString();
        mHUDControl.GetComponent<HUDConrolScript>().UpdateScoreOnHUD(m_pointsString);
        mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString,0);
        m_multiplerFillBarValue = 0;
        AddPoints(0);
    }

    /// <summary>
    /// Points are multiplied by the multiplier and by 10, then truncated to an int. For example,
    /// 1.5 points at x3 adds 45, displayed as 00000045.
    /// </summary>
    public void AddPoints(float p_points) //Do not using floats normally, but using m_multipler produce floats
    {
        m_pointsOnSingleLevel += (int)(p_points * m_multipler * 10);
        // In campaign the HUD shows the running total, and in single play it shows only the score
        // for this level.
        if (IsCampaing())
        {
            m_points += (int)(p_points * m_multipler * 10);
            m_pointsString = m_points.ToString("00000000");
        }
        else
        {
            m_pointsString = m_pointsOnSingleLevel.ToString("00000000");
        }
        mHUDControl.GetComponent<HUDConrolScript>().UpdateScoreOnHUD(m_pointsString);
        mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, m_multiplerFillBarValue);
    }

    public int GetTotalScore()
    {
        return m_points;
    }

    public int GetLevelScore()
    {
        return m_pointsOnSingleLevel;
    }

    /// <summary>
    /// Adds one life, capped at m_initialLives; with 5 of 5 the count stays at 5.
    /// </summary>
    public void AddExtraLive()
    {
        m_lives++;
        if (m_lives > m_initialLives)
            m_lives = m_initialLives;

        mHUDControl.GetComponent<HUDConrolScript>().UpdateLivesOnHUD();
    }

    /// <summary>
    /// The amount needed to fill the bar grows with the multiplier. The divider is 12 at x1 and 12
    /// plus twice the multiplier above that, so at x3 it takes 18 points.
    /// </summary>
    public void AddMultiplerFillBarValue(float p_points)
    {
        float pointsDivider = 12; //Initial amount of blocks to destroy to increase multipler. Increasing when player already has multipler
        if (m_multipler > 1)
        {
            pointsDivider += m_multipler * 2;
        }

        p_points /= pointsDivider;
        m_multiplerFillBarValue += p_points;

        // Any overflow past a full bar is thrown away. For example, at x1 with the bar at 0.95,
        // adding 1 point gives about 1.03, which becomes x2 with the bar at 0. At x9 the bar is
        // held at 1.
        if (m_multiplerFillBarValue >= 1)
        {
            if (m_multipler == 9) //Player has max multipler
            {
                m_multiplerFillBarValue = 1;
            }
            else
            {
                m_multipler++;
                m_multiplerFillBarValue = 0;
                m_multiplerString = "x" + m_multipler.ToString();
            }
            mHUDControl.GetComponent<HUDConrolScript>().UpdateMultiplerOnHUD(m_multiplerString, m_multiplerFillBarValue);
        }
    }


    //Analitic stuff.
    public void MagnetActivated()
    {
        m_magnetUsedOnLevel = true;
        m_magnetActivationsCounter++;
        if (m_magnetActivationsCounter == 100)
        {
        }
    }
    public void BonusActivated()
    {
        m_bonusUsedOnLevel = true;
    }
    /// <summary>
    /// Each call restarts the 30-second window that Update checks before storing the last-block
    /// flag.
    /// </summary>
    public void PlayingWithLastBlockOnBoard()
    {
        m_playingWithLastBlockOnBoardStartTime = Time.time;
        m_playingWithLastBlockOnBoard = true;
    }

    /// <summary>
    /// Continuing costs 20000 points, never going below zero. AddPoints(0) refreshes the string and
    /// HUD, though in single play the HUD shows the level score, not the total.
    /// </summary>
    public void ContinueCompaing()
    {
        m_points -= 20000;
        if (m_points < 0)
        {
            m_points = 0;
        }

        AddPoints(0);
    }

    public void SealGapDeactivated()
    {
        
    }

    public bool IsCampaing()
    {
        return m_playingCampaing;
    }

    public bool IsDebug()
    {
        return false;
    }

    /// <summary>
    /// Highest campaign level reached, or 1 when nothing has been saved. LevelFinished compares it
    /// with the current level.
    /// </summary>
    public int GetCampaingProgress()
    {
        return PlayerPrefs.GetInt("campaingProgress", 1);
    }

    /// <summary>
    /// The mode switches before SetCurrentLevel so that the save lands in the campaign keys.
    /// Deleting the single-play key makes the next InitialGameSetup start in campaign mode. Lives
    /// come from the saved campaign value.
    /// </summary>
    public void SwitchFromSingleGameToCampaing()
    {
        m_playingCampaing = true;
        PlayerPrefs.DeleteKey("singlePlayLevelToLoad");
        SetCurrentLevel(mInstance.GetCurrentLevel(), true);

        m_lives = PlayerPrefs.GetInt("m_lives", m_initialLives);

        AddPoints(0);
    }

    /// <summary>
    /// Puts the campaign back to level 1 with zero points and full lives, both in memory and in
    /// PlayerPrefs, and clears the snapshot RestartGame would restore.
    /// </summary>
    public void ResetAfterGameFinished()
    {
        PlayerPrefs.SetInt("m_levelToLoad", 1);
        PlayerPrefs.SetInt("campaingProgress", 1);
        mInstance.m_levelToLoad = 1;

        PlayerPrefs.SetInt("m_points", 0);
        PlayerPrefs.SetInt("m_lives", m_initialLives);

        m_lives = m_initialLives;
        m_points = 0;
        m_pointsOnLevelStart = 0;
    }

    public void ShowAd()
    {
    }
}
