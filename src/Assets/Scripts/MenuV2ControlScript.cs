/*
 * Drives the menu scene as a state machine over menuSubstatesEnum, animating each screen's buttons
 * in and out with staggered iTween scale tweens. SetMenuSubstate starts the exit tweens for the
 * current substate and schedules _SwitchMenuSubstateAfterDelay, which hides the old container,
 * commits the new state and grows the new buttons. The shared m_substateChangeInProgress flag
 * blocks overlapping transitions until a coroutine clears it. Level select shows ten slots per
 * page, with numbers, lock covers and high scores read from PlayerPrefs. The options screen
 * toggles music and sound and runs a hold-to-confirm data reset that restores chosen keys after
 * wiping PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every public GameObject field must be assigned in the scene. Start and the transition code use
/// them without null checks, except m_mainMenuGameCenter2Button, which is checked each time it is
/// touched.
/// </summary>
public class MenuV2ControlScript : MonoBehaviour
{
    // DEFINE MENU SUBSTATES -----
    public enum menuSubstatesEnum
    {
        /// <summary>
        /// UNDEFINED is the state before the first transition, so the first SetMenuSubstate call is
        /// never dropped as a same-state request. Leaving UNDEFINED or INTRO skips the floor punch
        /// animation.
        /// </summary>
        MENU_SUBSTATE_UNDEFINED,
        MENU_SUBSTATE_INTRO,
        MENU_SUBSTATE_MAIN_MENU,
        MENU_SUBSTATE_MORE_MENU,
        MENU_SUBSTATE_PLAY_MENU,
        MENU_SUBSTATE_OPTIONS_MENU,
        MENU_SUBSTATE_CREDITS_MENU,
        MENU_SUBSTATE_LEVEL_SELECT_MENU
    }

    // MENU CONTROL ---------------
    menuSubstatesEnum m_currentMenuState;
    /// <summary>
    /// Length of every button scale tween in seconds. With the 0.075 s stagger below, a main menu
    /// exit runs from 0 to 0.225 + 0.15 = 0.375 s for the four required buttons.
    /// </summary>
    float m_buttonScalingDuration = 0.15f;
    /// <summary>
    /// Step between consecutive buttons in a stagger. Level select and the reset submenu use half
    /// of it, 0.0375 s, per step.
    /// </summary>
    float m_buttonScalingDelay = 0.075f;
    /// <summary>
    /// Upper bound for swipe navigation in CheckForSwipes. ChangeLevelSelectPage recolours dots
    /// only for pages 1 to 6, matching this count.
    /// </summary>
    int m_numberOfLevelSelectPages = 6;
    /// <summary>
    /// Last seen orientation, starting as landscape. On a portrait screen the first Update
    /// therefore sees a change and tweens the zoom.
    /// </summary>
    bool m_horizontal = true;

    // OBJECTS AND VALUES ---------
    public GameObject p_floor1;
    public GameObject p_floor2;
    public GameObject p_floor1B;
    public GameObject p_floor2B;

    /// <summary>
    /// Each substate owns a container. _SwitchMenuSubstateAfterDelay activates the new container
    /// and deactivates the old one, while the individual buttons inside are scaled on and off.
    /// </summary>
    public GameObject m_mainMenuContainer;
    public GameObject m_mainMenuLogo;
    public GameObject m_mainMenuPlayButton;
    public GameObject m_mainMenuLevelSelectButton;
    public GameObject m_mainMenuMoreButton;
    public GameObject m_mainMenuGameCenterButton;
    public GameObject m_mainMenuGameCenterButtonAndroid;
    public GameObject m_mainMenuGameCenter2Button;

    /// <summary>
    /// Slots A1 to A5 and B1 to B5 are slots 1 to 10 of the current page. Slot k on page p holds
    /// level (p - 1) * 10 + k.
    /// </summary>
    public GameObject m_levelMenuContainer;
    public GameObject m_levelMenuButtonA1;
    public GameObject m_levelMenuButtonA2;
    public GameObject m_levelMenuButtonA3;
    public GameObject m_levelMenuButtonA4;
    public GameObject m_levelMenuButtonA5;
    public GameObject m_levelMenuButtonB1;
    public GameObject m_levelMenuButtonB2;
    public GameObject m_levelMenuButtonB3;
    public GameObject m_levelMenuButtonB4;
    public GameObject m_levelMenuButtonB5;
    /// <summary>
    /// Page dot sprites are recoloured by ChangeLevelSelectPage: white for the current page, grey
    /// for the others.
    /// </summary>
    public GameObject m_levelMenuPageDot1;
    public GameObject m_levelMenuPageDot2;
    public GameObject m_levelMenuPageDot3;
    public GameObject m_levelMenuPageDot4;
    public GameObject m_levelMenuPageDot5;
    public GameObject m_levelMenuPageDot6;
    public GameObject m_levelMenuDots;
    public GameObject m_levelMenuBackButton;

    public GameObject m_creditsMenuContainer;
    public GameObject m_creditsMenuTexts;
    public GameObject m_creditsMenuButtons;

    public GameObject m_moreMenuContainer;
    public GameObject m_moreMenuLogo;
    public GameObject m_moreMenuOptionsButton;
    public GameObject m_moreMenuAboutButton;
    public GameObject m_moreMenuBackButton;

    public GameObject m_optionsMenuContainer;
    public GameObject m_optionsMenuBackButton;
    public GameObject m_optionsMenuMusicButton;
    public GameObject m_optionsMenuSoundsButton;
    public GameObject m_optionsMenuResetButton;
    /// <summary>
    /// The reset confirmation controls replace the music, sounds, reset and back controls while the
    /// submenu is open. Update presses the back control automatically after a completed reset.
    /// </summary>
    public GameObject m_optionsMenuResetSubmenu_question1Label;
    public GameObject m_optionsMenuResetSubmenu_question2Label;
    public GameObject m_optionsMenuResetSubmenu_yesButton;
    public GameObject m_optionsMenuResetSubmenu_BackButton;
    public GameObject m_optionsMenuTexts;

    public GameObject m_floors;
    public GameObject m_introMenuContainer;

    /// <summary>
    /// The on scale is (1,1,1) and the off scale is (0,1,1). Hidden buttons collapse only along X
    /// into a vertical line and grow back out of it.
    /// </summary>
    Vector3 m_buttonOnScale;
    Vector3 m_buttonOffScale;
    /// <summary>
    /// Captured once in Start from p_floor1. PunchBackground uses its X and Y for all four floors
    /// and returns Z to it plus a small random offset.
    /// </summary>
    Vector3 m_floorInitialRotation;
    /// <summary>
    /// The 1-based level select page. It is updated only inside _SwitchLevelSelectPageAfterDelay,
    /// so during a page change the outgoing buttons are still computed from the old page.
    /// </summary>
    int m_levelSelectPage;
    /// <summary>
    /// Transition lock. SetMenuSubstate, ChangeLevelSelectPage and the two reset submenu handlers
    /// set it. _SwitchMenuSubstateAfterDelay or _UnblockLevelSelectPageAfterDelay clear it. While
    /// it is set, substate changes, page changes, option toggles and the Escape key are ignored.
    /// </summary>
    bool m_substateChangeInProgress;

    // FADE OVERLAY ---------------
    Texture2D m_cameraFadeTexture;

    // SETTINGS STORING -----------
    private XMLParser m_parser;
    /// <summary>
    /// The level order XML must contain a numeric value at
    /// levels&gt;0&gt;numberOfLevels&gt;0&gt;_text. That value becomes m_levelsCount.
    /// </summary>
    public TextAsset m_levelOrderXMLFile;
    /// <summary>
    /// Total number of levels. Slots whose level number exceeds it are never grown, so the last
    /// page can be partly empty.
    /// </summary>
    int m_levelsCount;

    // SPLASH SCREEN -------------
    public GameObject m_initialFade;
    /// <summary>
    /// Counts Update calls for the splash sequence. The camera fade starts when the counter reaches
    /// 2, and the initial fade object is disabled at 10.
    /// </summary>
    private int m_disableInitialFadeCounter;

    // BACKGROUND MUSIC ----------
    public AudioSource m_music;

    // PERSISTENT SOUNDS
    public GameObject PersistSounds;

    // RESET SUBMENU
    bool m_resetConfirmationPushing;
    /// <summary>
    /// Time.time when the current hold on the reset yes button began. Update completes the reset
    /// once three seconds have passed since then.
    /// </summary>
    float m_resetConfirmationPushingStartTime;

    // STORE VARIABLES BEFORE USER RESETS
    private int m_currentCoins;
    private bool m_moreMultiballsFeaturePurchased;
    private bool m_moreMultiballsFeatureActive;
    private bool m_moreElectricballFeaturePurchased;
    private bool m_moreElectricballFeatureActive;
    private bool m_longerMagnetFeaturePurchased;
    private bool m_longerMagnetActive;
    private bool m_bigPaddlePurchased;
    private bool m_bigPaddleActive;
    private bool m_noSmallBallsPurchased;
    private bool m_noSmallBallsActive;
    private bool m_noGluePurchased;
    private bool m_noGlueActive;

    // QUIT
    bool m_quitingDialogActive;


    // INIT ----------------------
    void OnEnable() 
    {
        // Subscribing here and unsubscribing in OnDisable ensures the alert plugin's callback
        // reaches this component only while it is enabled.
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
    }

    void OnDisable() 
    {
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
    }

    void Awake() 
    {
        // The counter restarts at 0 and the splash fade object is shown on every scene load.
        // Update hides it after ten frames.
        m_disableInitialFadeCounter = 0;
        m_initialFade.SetActive(true);

        // Tells the pad UI code that the menu, not gameplay, is running.
        PadUIControl.s_isInGame = false;

        // Reset quit dialog control
        m_quitingDialogActive = false;

        // Resize current
        if (Screen.width < Screen.height)
        {
            // Portrait screens (width less than height) start at zoom 1.5, other screens at 1.
            // HandleScreenOrientationChange uses the same pair outside level select.
            Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor = 1.5f;
        }
        else
        {
            Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor = 1f;
        }

        // Store user progress variables. This allows the menu to work correctly after "delete all data" is called
        m_currentCoins = PlayerPrefs.GetInt("m_currentCoins");

        // Each flag becomes true only when the stored int is non-zero. A missing key reads as 0
        // with the default GetInt, so it becomes false.
        m_moreMultiballsFeaturePurchased = false;
        if (PlayerPrefs.GetInt("m_moreMultiballsFeaturePurchased") != 0)            
        {
            m_moreMultiballsFeaturePurchased = true;
        }

        m_moreMultiballsFeatureActive = false;
        if (PlayerPrefs.GetInt("m_moreMultiballsFeatureActive") != 0)            
        {
            m_moreMultiballsFeatureActive = true;
        }

        m_moreElectricballFeaturePurchased = false;
        if (PlayerPrefs.GetInt("m_moreElectricballFeaturePurchased") != 0)            
        {
            m_moreElectricballFeaturePurchased = true;
        }

        m_moreElectricballFeatureActive = false;
        if (PlayerPrefs.GetInt("m_moreElectricballFeatureActive") != 0)            
        {
            m_moreElectricballFeatureActive = true;
        }

        m_longerMagnetFeaturePurchased = false;
        if (PlayerPrefs.GetInt("m_longerMagnetFeaturePurchased") != 0)            
        {
            m_longerMagnetFeaturePurchased = true;
        }

        m_longerMagnetActive = false;
        if (PlayerPrefs.GetInt("m_longerMagnetActive") != 0)            
        {
            m_longerMagnetActive = true;
        }

        m_bigPaddlePurchased = false;
        if (PlayerPrefs.GetInt("m_bigPaddlePurchased") != 0)            
        {
            m_bigPaddlePurchased = true;
        }

        m_bigPaddleActive = false;
        if (PlayerPrefs.GetInt("m_bigPaddleActive") != 0)            
        {
            m_bigPaddleActive = true;
        }

        m_noSmallBallsPurchased = false;
        if (PlayerPrefs.GetInt("m_noSmallBallsPurchased") != 0)            
        {
            m_noSmallBallsPurchased = true;
        }

        m_noSmallBallsActive = false;
        if (PlayerPrefs.GetInt("m_noSmallBallsActive") != 0)            
        {
            m_noSmallBallsActive = true;
        }

        m_noGluePurchased = false;
        if (PlayerPrefs.GetInt("m_noGluePurchased") != 0)            
        {
            m_noGluePurchased = true;
        }

        m_noGlueActive = false;
        if (PlayerPrefs.GetInt("m_noGlueActive") != 0)            
        {
            m_noGlueActive = true;
        }
    }

    public static bool s_firstInit = true;
    void Start()
    {
        // Forcing the time scale to 1 makes the WaitForSeconds delays used by every coroutine here
        // run in real proportion, whatever the scale was on entry.
        Time.timeScale = 1;

        // No transition is in progress at start. If the flag stayed set, the first SetMenuSubstate
        // call would be dropped and the menu would stay empty.
        m_substateChangeInProgress = false;

        // Delete confirmation dialog showing
        m_resetConfirmationPushing = false;
        m_resetConfirmationPushingStartTime = 0;

        m_buttonOnScale = new Vector3(1, 1, 1);
        m_buttonOffScale = new Vector3(0, 1, 1);

        // Read before any PunchBackground call, so the captured Z is the floor's rotation as
        // placed in the scene.
        m_floorInitialRotation = p_floor1.transform.localRotation.eulerAngles;

        // Every menu element starts collapsed and inactive. ScaleOnButton reactivates and grows
        // each one when its substate is entered.
        m_mainMenuPlayButton.transform.localScale = m_buttonOffScale;
        m_mainMenuLevelSelectButton.transform.localScale = m_buttonOffScale;
        m_mainMenuMoreButton.transform.localScale = m_buttonOffScale;
        m_mainMenuGameCenterButton.transform.localScale = m_buttonOffScale;
        m_mainMenuGameCenterButtonAndroid.transform.localScale = m_buttonOffScale;

        // The second social button is optional and is null-checked every time it is used.
        if (m_mainMenuGameCenter2Button != null)
            m_mainMenuGameCenter2Button.transform.localScale = m_buttonOffScale;

        m_mainMenuPlayButton.SetActive(false);
        m_mainMenuLevelSelectButton.SetActive(false);
        m_mainMenuMoreButton.SetActive(false);
        m_mainMenuGameCenterButton.SetActive(false);
        m_mainMenuGameCenterButtonAndroid.SetActive(false);

        if (m_mainMenuGameCenter2Button != null)
            m_mainMenuGameCenter2Button.SetActive(false);

        // Level slots, dots and the back button start collapsed. A slot is later grown only if its
        // level number is within m_levelsCount.
        m_levelMenuButtonA1.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonA2.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonA3.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonA4.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonA5.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonB1.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonB2.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonB3.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonB4.transform.localScale = m_buttonOffScale;
        m_levelMenuButtonB5.transform.localScale = m_buttonOffScale;

        m_levelMenuDots.transform.localScale = m_buttonOffScale;
        m_levelMenuBackButton.transform.localScale = m_buttonOffScale;

        m_levelMenuButtonA1.SetActive(false);
        m_levelMenuButtonA2.SetActive(false);
        m_levelMenuButtonA3.SetActive(false);
        m_levelMenuButtonA4.SetActive(false);
        m_levelMenuButtonA5.SetActive(false);
        m_levelMenuButtonB1.SetActive(false);
        m_levelMenuButtonB2.SetActive(false);
        m_levelMenuButtonB3.SetActive(false);
        m_levelMenuButtonB4.SetActive(false);
        m_levelMenuButtonB5.SetActive(false);
        m_levelMenuDots.SetActive(false);
        m_levelMenuBackButton.SetActive(false);

        m_moreMenuOptionsButton.transform.localScale = m_buttonOffScale;
        m_moreMenuAboutButton.transform.localScale = m_buttonOffScale;
        m_moreMenuBackButton.transform.localScale = m_buttonOffScale;

        m_moreMenuOptionsButton.SetActive(false);
        m_moreMenuAboutButton.SetActive(false);
        m_moreMenuBackButton.SetActive(false);

        m_creditsMenuTexts.transform.localScale = m_buttonOffScale;
        m_creditsMenuButtons.transform.localScale = m_buttonOffScale;

        m_creditsMenuTexts.SetActive(false);
        m_creditsMenuButtons.SetActive(false);

        m_optionsMenuTexts.transform.localScale = m_buttonOffScale;
        m_optionsMenuBackButton.transform.localScale = m_buttonOffScale;

        m_optionsMenuTexts.SetActive(false);
        m_optionsMenuBackButton.SetActive(false);

        // The reset confirmation controls start hidden. OptionsMenu_ResetButtonPressed is the only
        // path that grows them.
        m_optionsMenuResetSubmenu_question1Label.transform.localScale = m_buttonOffScale;
        m_optionsMenuResetSubmenu_question2Label.transform.localScale = m_buttonOffScale;
        m_optionsMenuResetSubmenu_yesButton.transform.localScale = m_buttonOffScale;
        m_optionsMenuResetSubmenu_BackButton.transform.localScale = m_buttonOffScale;

        m_optionsMenuResetSubmenu_question1Label.SetActive(false);
        m_optionsMenuResetSubmenu_question2Label.SetActive(false);
        m_optionsMenuResetSubmenu_yesButton.SetActive(false);
        m_optionsMenuResetSubmenu_BackButton.SetActive(false);

        // Start always resets the page to 1, so re-entering the scene shows the first page even if
        // another page was open before.
        m_levelSelectPage = 1;

        // Init Camera Fade
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(0, 0);
        
        // JUST ENTERED GAME - First time initialization stuff
        m_currentMenuState = menuSubstatesEnum.MENU_SUBSTATE_UNDEFINED;
        // s_firstInit is static, so it keeps its value across scene reloads. Only the first load
        // in a process plays the intro; later returns jump straight to the main menu.
        if (s_firstInit)
        {
            s_firstInit = false;

            // The intro is entered with a 0.1 s switch delay, and the main menu is requested 3 s
            // later. If another transition is still running at that moment, SetMenuSubstate drops
            // the request.
            SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_INTRO, 0.1f);
            StartCoroutine(SetMenuSubstateAfterDelay(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 3f));
        }
        else
        {
            // Skipping the intro: its container is hidden, the camera is moved 100 units up in its
            // own space, and the main menu is entered with no delay.
            m_introMenuContainer.SetActive(false);
            Camera.main.transform.Translate(0, 100, 0);
            SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0f);
        }
        
        // Get levels quantity
        GetLevelsQuantity();

        // Wait for user interactions - BUTTONS ARE ACTIVATED IN THE MENU SUBSTATE CHANGE. For 
        // every state, once it is entered, the state change will activate the buttons that are
        // going to be accesible by the user

        // --------------
        // Flow check for soundsEnabled persistency
        if (PlayerPrefs.GetInt("s_soundsEnabled",1) == 0)
        {
            // A missing key defaults to 1 (enabled); a stored 0 greys the button. Only the button
            // tint is restored here; the ApplicationInitialSetup flags are not read or written.
            iTween.ColorTo(m_optionsMenuSoundsButton, Color.grey, 0.2f);
        }
        // --------------
        if (PlayerPrefs.GetInt("s_musicEnabled",1) == 0)
        {
            iTween.ColorTo(m_optionsMenuMusicButton, Color.grey, 0.2f);
        }
        else
        {
            // Music starts only when enabled. OptionsMenu_MusicButtonPressed later pauses or plays
            // it.
            m_music.Play();
        }
    }

    void GetLevelsQuantity()
    {
        // Parses the level order text each time it is called. int.Parse throws on non-numeric
        // text, which would stop Start before the sound and music settings below are applied.
        m_parser = new XMLParser();

        XMLNode levelsArrayNode = m_parser.Parse(m_levelOrderXMLFile.ToString());
        m_levelsCount = int.Parse(levelsArrayNode.GetValue("levels>0>numberOfLevels>0>_text"));
    }

    // ---------------------------

    void FixedUpdate()
    {
        // Swipes are polled only while the level select substate is the committed state. During a
        // transition toward it, m_currentMenuState still holds the old value.
        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
        {
            CheckForSwipes();
        }
    }

    void Update()
    {
        // Checked every frame, so rotating the device while the menu is open tweens the camera
        // zoom to the matching value.
        HandleScreenOrientationChange();

        // Handle intial screen fx
        if (m_disableInitialFadeCounter == 10)
        {
            // Once the counter reaches 10 it is no longer incremented, so this branch runs on
            // every later frame and keeps the splash object disabled.
            m_initialFade.SetActive(false);
        }
        else
            if (m_disableInitialFadeCounter == 2)
        {
            // On the third Update (counter 2), start a 2 s fade from fully opaque to clear. The
            // increment here moves the counter past 2, so the fade starts only once.
            iTween.CameraFadeFrom(1.0f, 2f);
            m_disableInitialFadeCounter++;
        }
        else
        {
            m_disableInitialFadeCounter++;
        }

        // Update Reset Confirmation 
        if ( m_resetConfirmationPushing && (Time.time - m_resetConfirmationPushingStartTime >= 3) )
        {
            // Store user progress variables. This allows the menu to work correctly after "delete all data" is called
            m_currentCoins = PlayerPrefs.GetInt("m_currentCoins");

            // Runs once the yes button has been held for 3 s. The hold is started by
            // OptionsMenu_ResetConfirmationButtonPushing and cancelled by release or by
            // OnApplicationPause. The values that must survive the wipe are read again first,
            // because they may have changed since Awake.
            m_moreMultiballsFeaturePurchased = false;
            if (PlayerPrefs.GetInt("m_moreMultiballsFeaturePurchased") != 0)            
            {
                m_moreMultiballsFeaturePurchased = true;
            }

            m_moreMultiballsFeatureActive = false;
            if (PlayerPrefs.GetInt("m_moreMultiballsFeatureActive") != 0)            
            {
                m_moreMultiballsFeatureActive = true;
            }

            m_moreElectricballFeaturePurchased = false;
            if (PlayerPrefs.GetInt("m_moreElectricballFeaturePurchased") != 0)            
            {
                m_moreElectricballFeaturePurchased = true;
            }

            m_moreElectricballFeatureActive = false;
            if (PlayerPrefs.GetInt("m_moreElectricballFeatureActive") != 0)            
            {
                m_moreElectricballFeatureActive = true;
            }

            m_longerMagnetFeaturePurchased = false;
            if (PlayerPrefs.GetInt("m_longerMagnetFeaturePurchased") != 0)            
            {
                m_longerMagnetFeaturePurchased = true;
            }

            m_longerMagnetActive = false;
            if (PlayerPrefs.GetInt("m_longerMagnetActive") != 0)            
            {
                m_longerMagnetActive = true;
            }

            m_bigPaddlePurchased = false;
            if (PlayerPrefs.GetInt("m_bigPaddlePurchased") != 0)            
            {
                m_bigPaddlePurchased = true;
            }

            m_bigPaddleActive = false;
            if (PlayerPrefs.GetInt("m_bigPaddleActive") != 0)            
            {
                m_bigPaddleActive = true;
            }

            m_noSmallBallsPurchased = false;
            if (PlayerPrefs.GetInt("m_noSmallBallsPurchased") != 0)            
            {
                m_noSmallBallsPurchased = true;
            }

            m_noSmallBallsActive = false;
            if (PlayerPrefs.GetInt("m_noSmallBallsActive") != 0)            
            {
                m_noSmallBallsActive = true;
            }

            m_noGluePurchased = false;
            if (PlayerPrefs.GetInt("m_noGluePurchased") != 0)            
            {
                m_noGluePurchased = true;
            }

            m_noGlueActive = false;
            if (PlayerPrefs.GetInt("m_noGlueActive") != 0)            
            {
                m_noGlueActive = true;
            }
   
            // adsDisabled is kept as a raw int. Every other key, including level progress
            // (m_levelToLoad, campaingFinished), high scores and the music and sound settings, is
            // removed by the DeleteAll below.
            int adsDisabled = PlayerPrefs.GetInt("adsDisabled");

            // Delete user data
            PlayerPrefs.DeleteAll();

            // Restore data
            PlayerPrefs.SetInt("m_currentCoins", m_currentCoins);

            // Only true flags are written back. False ones stay absent, which the code reads back
            // as 0. Coins are always written back, even when the value is 0.
            if (m_moreMultiballsFeaturePurchased)            
            {
                PlayerPrefs.SetInt("m_moreMultiballsFeaturePurchased",1);
            }

            if (m_moreMultiballsFeatureActive)            
            {
                PlayerPrefs.SetInt("m_moreMultiballsFeatureActive",1);
            }

            if (m_moreElectricballFeaturePurchased)            
            {
                PlayerPrefs.SetInt("m_moreElectricballFeaturePurchased",1);
            }

            if (m_moreElectricballFeatureActive)            
            {
                PlayerPrefs.SetInt("m_moreElectricballFeatureActive",1);
            }

            if (m_longerMagnetFeaturePurchased)            
            {
                PlayerPrefs.SetInt("m_longerMagnetFeaturePurchased",1);
            }

            if (m_longerMagnetActive)            
            {
                PlayerPrefs.SetInt("m_longerMagnetActive",1);
            }

            if (m_bigPaddlePurchased)            
            {
                PlayerPrefs.SetInt("m_bigPaddlePurchased",1);
            }

            if (m_bigPaddleActive)            
            {
                PlayerPrefs.SetInt("m_bigPaddleActive",1);
            }

            if (m_noSmallBallsPurchased)            
            {
                PlayerPrefs.SetInt("m_noSmallBallsPurchased",1);
            }

            if (m_noSmallBallsActive)            
            {
                PlayerPrefs.SetInt("m_noSmallBallsActive",1);
            }

            if (m_noGluePurchased)            
            {
                PlayerPrefs.SetInt("m_noGluePurchased",1);
            }

            if (m_noGlueActive)            
            {
                PlayerPrefs.SetInt("m_noGlueActive",1);
            }

            // adsDisabled is written back unconditionally, so a key that was missing before the
            // reset now exists with value 0.
            PlayerPrefs.SetInt("adsDisabled", adsDisabled);

            // The hold flag is cleared first so this block runs only once. The confirmation
            // submenu then animates out; that call returns early if a transition is in progress,
            // leaving the submenu visible.
            m_resetConfirmationPushing = false;
            OptionsMenu_ResetConfirmationBackButtonPressed();
        }

        // Android back handler
        if (Input.GetKeyDown(KeyCode.Escape) && m_substateChangeInProgress == false)
        {
            // The back key acts only when no transition is running. It steps back one screen; on
            // the intro and the main menu it opens a localized quit alert instead, at most one at
            // a time.
            switch (m_currentMenuState)
            {
                case menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU:
                    CreditsMenu_BackButtonPressed();
                    break;
                case menuSubstatesEnum.MENU_SUBSTATE_INTRO:
                    if (m_quitingDialogActive == false)
                        {
                            m_quitingDialogActive = true;
                            Prime31.EtceteraAndroid.showAlert( LocalizationScript.Instance.GetLocalizedText("Quit"), LocalizationScript.Instance.GetLocalizedText("Are you sure?"), LocalizationScript.Instance.GetLocalizedText("yes"), LocalizationScript.Instance.GetLocalizedText("no") );
                        }
                    break;
                case menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU:
                    LevelSelectMenu_BackButtonPressed();
                    break;
                case menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU:
                    if (m_quitingDialogActive == false)
                        {
                            m_quitingDialogActive = true;
                            Prime31.EtceteraAndroid.showAlert( LocalizationScript.Instance.GetLocalizedText("Quit"), LocalizationScript.Instance.GetLocalizedText("Are you sure?"), LocalizationScript.Instance.GetLocalizedText("yes"), LocalizationScript.Instance.GetLocalizedText("no") );
                        }
                    break;
                case menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU:
                    MoreMenu_BackButtonPressed();
                    break;
                case menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU:
                    // activeInHierarchy on the submenu back button shows whether the reset
                    // confirmation is open. DisableObjectAfterDelay deactivates the button when
                    // the submenu closes, so Escape then leaves the options screen.
                    if (m_optionsMenuResetSubmenu_BackButton.activeInHierarchy == true)
                    {
                        OptionsMenu_ResetConfirmationBackButtonPressed();
                    }
                    else
                    {
                        OptionsMenu_BackButtonPressed();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The alert plugin passes the label of the clicked button. Comparing it with the localized
    /// "yes" text decides whether to quit, so the alert labels and this comparison must come from
    /// the same localization.
    /// </summary>
    void alertButtonClickedEvent( string positiveButton )
    {
        // Quit the app
        if ( positiveButton.Equals( LocalizationScript.Instance.GetLocalizedText("yes") ) )
        Application.Quit();

        // The flag is reset even when the answer is no, so a later back key press can open the
        // alert again.
        m_quitingDialogActive = false;
    }

    /* 
        SWIPE CONTROLS 
    */
    void HandleScreenOrientationChange()
    {
        // Square screens, where width equals height, count as portrait here, matching the "width
        // less than height" tests used elsewhere.
        bool newHorizontal = false;
        if (Screen.width > Screen.height)
            newHorizontal = true;
        else
            newHorizontal = false;

        // A tween starts only when the orientation actually flips, so calling this every frame
        // costs only the comparison.
        if (newHorizontal != m_horizontal)
        {
            m_horizontal = newHorizontal;
            // Level select uses zoom 1.35 in portrait and 0.8 in landscape; the other substates
            // use 1.5 and 1. Each change tweens from the current zoom over 0.2 s through
            // UpdateZoomFactor.
            if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
            {
                if (Screen.width < Screen.height)
                {
                    LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,1.35f,(.2f));
                }
                else
                {
                    LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,0.8f,(.2f));
                }
            }
            else
            {
                if (Screen.width < Screen.height)
                {
                    LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,1.5f,(.2f));
                }
                else
                {
                    LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,1f,(.2f));
                }
            }
        }
    }
    
    /// <summary>
    /// LeanTween callback that writes each tweened value straight to the camera's ZoomFactor.
    /// Several tweens started close together all write through this method.
    /// </summary>
    public void UpdateZoomFactor(float p_value)
    {
        Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor = p_value;
    }

    /// <summary>
    /// Swipe state persists between calls. The start position recorded at TouchPhase.Began is kept
    /// until the matching Ended phase is seen.
    /// </summary>
    Vector2 firstPressPos;
    Vector2 secondPressPos;
    Vector2 currentSwipe;

    void CheckForSwipes()
    {
        // Only track swipes on the level select screen
        if (Input.touches.Length > 0)
        {
            // Only the first touch is tracked; other fingers are ignored.
            Touch t = Input.GetTouch(0);

            //Check for the beginning of the swipe:
            if (t.phase == TouchPhase.Began)
            {
                firstPressPos = new Vector2(t.position.x, t.position.y);
            }
            if(t.phase == TouchPhase.Ended)
            {
                secondPressPos = new Vector2(t.position.x, t.position.y);
                // The delta is normalized, so the y bounds of plus or minus 0.5 accept swipes
                // within 30 degrees of horizontal. For example, a delta of (-200, 80) normalizes
                // to about (-0.93, 0.37), which counts as a left swipe. A tap with no movement
                // normalizes to zero and matches neither branch.
                currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                currentSwipe.Normalize();

                //swipe left
                if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && m_levelSelectPage < m_numberOfLevelSelectPages)
                {
                    // A leftward swipe moves to the next page, capped at
                    // m_numberOfLevelSelectPages; a rightward swipe goes back, floored at 1. Each
                    // move goes through ChangeLevelSelectPage and its lock.
                    ChangeLevelSelectPage(m_levelSelectPage + 1);
                }

                if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f && m_levelSelectPage > 1)
                {
                    ChangeLevelSelectPage(m_levelSelectPage - 1);
                }
            }
        }
    }

    /* 
        BG AND FLOOR TOOLS 
    */
    IEnumerator SetMenuSubstateAfterDelay(menuSubstatesEnum p_newState, float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        // The switch itself is always scheduled with a 1 s delay, whatever p_delay was. For the
        // intro this gives the camera move and floor rescale their full 1 s.
        SetMenuSubstate(p_newState, 1);
    }

    /// <summary>
    /// Two-phase transition. This method starts the exit animations for the current substate right
    /// away, then schedules _SwitchMenuSubstateAfterDelay to swap containers after p_delay seconds.
    /// A request for the current state, or one made during another transition, is dropped rather
    /// than queued.
    /// </summary>
    void SetMenuSubstate(menuSubstatesEnum p_newState, float p_delay)
    {
        // OPTIMIZER // If were at the same state that we are, don't do nothing. This will also prevent some infinite loops
        if (m_currentMenuState == p_newState)
        {
            return;
        }

        // OPTIMIZER // If were changing current substate to another, don't do nothing
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        // FIRST
        m_substateChangeInProgress = true;

        // For every state change, cleanup the active buttons list
        PadUIControl.CleanActiveButtonsList();

        // SECOND
        if (m_currentMenuState != menuSubstatesEnum.MENU_SUBSTATE_UNDEFINED && m_currentMenuState != menuSubstatesEnum.MENU_SUBSTATE_INTRO)
        {
            // The floor punch is skipped when leaving UNDEFINED or INTRO. Its length is the switch
            // delay plus 0.5 s, so a typical 0.5 s button transition rocks the floors for 1 s.
            PunchBackground(p_delay + 0.5f);
        }

        // BEFORE CHANGING - Finishing first on state behaviour
        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_INTRO)
        {
            // Move camera
            var toArgs = new Hashtable();
            // Leaving the intro: the camera tweens to local y 100 over 1 s, the floors and intro
            // container return to scale 1 after being enlarged on intro entry, and the four floors
            // are tinted to one fixed colour.
            toArgs.Add("position", new Vector3(Camera.main.transform.position.x, 100f, Camera.main.transform.position.z));
            toArgs.Add("time",1f);
            toArgs.Add("isLocal",true);
            toArgs.Add("easetype",iTween.EaseType.easeInOutQuad);

            iTween.MoveTo(Camera.main.gameObject, toArgs);

            var toScaleArgs = new Hashtable();
            toScaleArgs.Add("scale", Vector3.one);
            toScaleArgs.Add("time",1f);
            toScaleArgs.Add("isLocal",true);
            toScaleArgs.Add("easetype",iTween.EaseType.easeInOutQuad);

            iTween.ScaleTo(m_floors, toScaleArgs);
            iTween.ScaleTo(m_introMenuContainer, toScaleArgs);

            iTween.ColorTo(p_floor1,new Color(168f/255f,186f/255f,196f/255f),1f);
            iTween.ColorTo(p_floor2,new Color(168f/255f,186f/255f,196f/255f),1f);
            iTween.ColorTo(p_floor1B,new Color(168f/255f,186f/255f,196f/255f),1f);
            iTween.ColorTo(p_floor2B,new Color(168f/255f,186f/255f,196f/255f),1f);
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
        {
            // Exit stagger delays are 0, 0.075, 0.15 and 0.225 s, plus 0.3 s for the optional
            // button, each collapsing X over 0.15 s. The buttons stay active; the container is
            // deactivated later.
            ScaleOffButton(m_mainMenuPlayButton, m_buttonScalingDuration, m_buttonScalingDelay * 0);
            ScaleOffButton(m_mainMenuLevelSelectButton, m_buttonScalingDuration, m_buttonScalingDelay * 1);
            ScaleOffButton(m_mainMenuMoreButton, m_buttonScalingDuration, m_buttonScalingDelay * 2);
            ScaleOffButton(m_mainMenuGameCenterButtonAndroid, m_buttonScalingDuration, m_buttonScalingDelay * 3);
            if (m_mainMenuGameCenter2Button != null)
                ScaleOffButton(m_mainMenuGameCenter2Button, m_buttonScalingDuration, m_buttonScalingDelay * 4);
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
        {
            // Leaving level select returns the zoom to the values used outside it: 1.5 in
            // portrait, 1 in landscape.
            if (!m_horizontal)
            {
                LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,1.5f,(.2f));
            }
            else
            {
                LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,1f,(.2f));
            }
            // Level slots use half the stagger, 0.0375 s per step. All ten finish by 9 × 0.0375 +
            // 0.15 = 0.4875 s, before a 0.5 s switch. Every slot is collapsed here, including
            // slots that were never grown.
            ScaleOffButton(m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 0));
            ScaleOffButton(m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 1));
            ScaleOffButton(m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 2));
            ScaleOffButton(m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 3));
            ScaleOffButton(m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 4));
            ScaleOffButton(m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 5));
            ScaleOffButton(m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 6));
            ScaleOffButton(m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 7));
            ScaleOffButton(m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
            ScaleOffButton(m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 9));

            ScaleOffButton(m_levelMenuDots, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
            ScaleOffButton(m_levelMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
        {
            // The more-menu logo is collapsed only when heading to credits. The entry block grows
            // it back only when returning from credits, so on other paths it keeps its current
            // scale.
            if (p_newState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
            {
                ScaleOffButton(m_moreMenuLogo, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
                ScaleOffButton(m_moreMenuOptionsButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
                ScaleOffButton(m_moreMenuAboutButton, m_buttonScalingDuration, (m_buttonScalingDelay * 2));
                ScaleOffButton(m_moreMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 3));
            }
            else
            {
                ScaleOffButton(m_moreMenuOptionsButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
                ScaleOffButton(m_moreMenuAboutButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
                ScaleOffButton(m_moreMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 2));
            }
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
        {
            ScaleOffButton(m_creditsMenuTexts, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
            ScaleOffButton(m_creditsMenuButtons, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU)
        {
            ScaleOffButton(m_optionsMenuTexts, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
            ScaleOffButton(m_optionsMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
        }

        // The lock stays set until this coroutine reaches its final line.
        StartCoroutine(_SwitchMenuSubstateAfterDelay(p_newState, p_delay));
    }

    /// <summary>
    /// Runs after p_delay. It hides the old container, commits the new state, shows the new
    /// container and starts its entry tweens, then rebuilds the pad button list and releases the
    /// lock.
    /// </summary>
    IEnumerator _SwitchMenuSubstateAfterDelay(menuSubstatesEnum p_newState, float p_delay)
    {
        yield return new WaitForSeconds(p_delay);

        // BEFORE CHANGING - Finishing first on state behaviour
        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_INTRO)
        {
            // INTRO has its own check, separate from the else-if chain that follows, which covers
            // only the other containers.
            m_introMenuContainer.SetActive(false);
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
        {
            m_mainMenuContainer.SetActive(false);
        }
        else if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
        {
            m_levelMenuContainer.SetActive(false);
        }
        else if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
        {
            m_moreMenuContainer.SetActive(false);
        }
        else if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
        {
            m_creditsMenuContainer.SetActive(false);
        }
        else if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU)
        {
            m_optionsMenuContainer.SetActive(false);
        }

        // ACTUAL STATE CHANGE
        menuSubstatesEnum oldState = m_currentMenuState; // Handle menu load back behaviour
        // oldState is kept so the more menu can tell that it is being entered from credits.
        m_currentMenuState = p_newState;

        // AFTER CHANGING - Prepare new state
        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_INTRO)
        {
            // Intro framing depends on the screen. Tall portrait screens (height/width of at least
            // 1.7, such as 1920/1080 ≈ 1.78) get camera y 200 and scale 1.33. Other portrait
            // screens get y 340 and 1.1. Landscape gets y 540 and 1.75.
            if (Screen.height > Screen.width && (((float)Screen.height) / Screen.width) >= 1.7f)
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 200f, Camera.main.transform.position.z);
                m_floors.transform.localScale = new Vector3 (1.33f, 1.33f, 1f);
                m_introMenuContainer.transform.localScale = new Vector3 (1.33f, 1.33f, 1f);

            }
            else if (Screen.height > Screen.width)
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 340f, Camera.main.transform.position.z);
                m_floors.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
                m_introMenuContainer.transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
            }
            else
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 540f, Camera.main.transform.position.z);
                m_floors.transform.localScale = new Vector3 (1.75f, 1.75f, 1f);
                m_introMenuContainer.transform.localScale = new Vector3 (1.75f, 1.75f, 1f);
            }


            // The overlay fades to transparent over 2 s on a linear curve. It starts as soon as
            // the intro state is committed.
            var ht = new Hashtable();
            ht.Add("amount", 0.0f);
            ht.Add("time", 2f);
            ht.Add("delay", 0f);
            ht.Add("easetype",iTween.EaseType.linear);

            iTween.CameraFadeTo( ht );
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU)
        {
            // If camera rotation is odd, undo it
            if (m_floors.transform.localRotation.x != 0)
            {
                // localRotation.x is a quaternion component, not an angle. Any non-zero value
                // starts a 0.2 s rotation of the floors back to zero.
                iTween.RotateTo(m_floors, Vector3.zero, 0.2f);
            }

            m_mainMenuContainer.SetActive(true);
            ScaleOnButton(m_mainMenuPlayButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
            ScaleOnButton(m_mainMenuLevelSelectButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
            ScaleOnButton(m_mainMenuMoreButton, m_buttonScalingDuration, (m_buttonScalingDelay * 2));
            ScaleOnButton(m_mainMenuGameCenterButtonAndroid, m_buttonScalingDuration, (m_buttonScalingDelay * 3));
            if (m_mainMenuGameCenter2Button != null)
                ScaleOnButton(m_mainMenuGameCenter2Button, m_buttonScalingDuration, (m_buttonScalingDelay * 4));

        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU)
        {
            // The container is activated before UpdateHighScoreValues and the content coroutines
            // touch its children.
            m_levelMenuContainer.SetActive(true);

            UpdateHighScoreValues();

            // A slot is grown only if its level exists. With 45 levels, page 5 grows A1 to A5
            // (levels 41 to 45) and leaves B1 to B5 collapsed.
            if ( ((m_levelSelectPage - 1) * 10) + 1 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 0));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 2 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 1));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 3 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 2));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 4 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 3));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 5 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 4));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 6 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 5));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 7 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 6));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 8 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 7));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 9 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
            }

            if ( ((m_levelSelectPage - 1) * 10) + 10 <= m_levelsCount )
            {
                ScaleOnButton(m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 9));
            }

            // Load current level set into menu buttons
            SwitchLevelButtonContent(m_levelMenuButtonA1, (m_buttonScalingDelay * 0.5f * 1));
            // Each slot's content update runs one stagger step after that slot starts growing;
            // slot k uses k × 0.0375 s. Updates run for all ten slots, including hidden ones.
            SwitchLevelButtonContent(m_levelMenuButtonA2, (m_buttonScalingDelay * 0.5f * 2));
            SwitchLevelButtonContent(m_levelMenuButtonA3, (m_buttonScalingDelay * 0.5f * 3));
            SwitchLevelButtonContent(m_levelMenuButtonA4, (m_buttonScalingDelay * 0.5f * 4));
            SwitchLevelButtonContent(m_levelMenuButtonA5, (m_buttonScalingDelay * 0.5f * 5));
            SwitchLevelButtonContent(m_levelMenuButtonB1, (m_buttonScalingDelay * 0.5f * 6));
            SwitchLevelButtonContent(m_levelMenuButtonB2, (m_buttonScalingDelay * 0.5f * 7));
            SwitchLevelButtonContent(m_levelMenuButtonB3, (m_buttonScalingDelay * 0.5f * 8));
            SwitchLevelButtonContent(m_levelMenuButtonB4, (m_buttonScalingDelay * 0.5f * 9));
            SwitchLevelButtonContent(m_levelMenuButtonB5, (m_buttonScalingDelay * 0.5f * 10));

            // Dots and the back button appear together after a 0.3 s delay, partway through the
            // slot stagger.
            ScaleOnButton(m_levelMenuDots, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
            ScaleOnButton(m_levelMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU)
        {
            m_moreMenuContainer.SetActive(true);

            // Returning from credits also grows the logo, which the exit block collapsed only on
            // the way to credits.
            if (oldState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
            {
                ScaleOnButton(m_moreMenuLogo, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
                ScaleOnButton(m_moreMenuOptionsButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
                ScaleOnButton(m_moreMenuAboutButton, m_buttonScalingDuration, (m_buttonScalingDelay * 2));
                ScaleOnButton(m_moreMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 3));
            }
            else
            {
                ScaleOnButton(m_moreMenuOptionsButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
                ScaleOnButton(m_moreMenuAboutButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
                ScaleOnButton(m_moreMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 2));
            }
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU)
        {
            m_creditsMenuContainer.SetActive(true);
            ScaleOnButton(m_creditsMenuTexts, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
            ScaleOnButton(m_creditsMenuButtons, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
        }

        if (m_currentMenuState == menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU)
        {
            m_optionsMenuContainer.SetActive(true);
            ScaleOnButton(m_optionsMenuTexts, m_buttonScalingDuration, (m_buttonScalingDelay * 0));
            ScaleOnButton(m_optionsMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 1));
        }

        // The pad list is rebuilt after the new buttons are activated. The lock is released last,
        // so input handlers stay blocked until everything above has run.
        PadUIControl.UpdateActiveButtonsList();
        m_substateChangeInProgress = false; // NOTE: Theres no more method calls after this one!
    }

    /* 
        BUTTON FX TOOLS 
    */
    void ScaleOnButton(GameObject p_go, float p_duration, float p_delay)
    {
        // Show button
        if (p_go.activeInHierarchy == false)
        {
            // Activating first lets the collapsed object exist before the tween grows X from its
            // current scale to 1. An already active object is simply tweened again.
            p_go.SetActive(true);
        }

        // Perform animation
        var ht = new Hashtable();
        ht.Add("scale",m_buttonOnScale);
        ht.Add("time",p_duration);
        ht.Add("delay",p_delay);
        ht.Add("easetype",iTween.EaseType.linear);

        iTween.ScaleTo(p_go, ht);
    }

    /// <summary>
    /// Stops any running iTween on the object, snaps it to full scale, then collapses X after
    /// p_delay. Because of the snap, an object caught mid-entry jumps to full size before
    /// shrinking. With p_disableOnFinish it is deactivated at p_delay + p_duration; for example,
    /// the reset button at 0.075 + 0.15 = 0.225 s.
    /// </summary>
    void ScaleOffButton(GameObject p_go, float p_duration, float p_delay, bool p_disableOnFinish = false)
    {
        // Stop any ongoing scale
        iTween.Stop(p_go);
        p_go.transform.localScale = m_buttonOnScale;

        // Perform animation
        var ht = new Hashtable();
        ht.Add("scale",m_buttonOffScale);
        ht.Add("time",p_duration);
        ht.Add("delay",p_delay);
        ht.Add("easetype",iTween.EaseType.linear);

        iTween.ScaleTo(p_go, ht);

        if(p_disableOnFinish)
        {
            StartCoroutine(DisableObjectAfterDelay(p_go, p_delay + p_duration));
        }
    }

    /// <summary>
    /// Started by ScaleOffButton. Once scheduled it is not cancelled, so it deactivates the object
    /// when the delay ends regardless of any later scale calls.
    /// </summary>
    public IEnumerator DisableObjectAfterDelay(GameObject p_go, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        p_go.SetActive(false);
    }

    /// <summary>
    /// Rocks all four floors. The first half tilts Z to 1.5. The second half, delayed by half the
    /// duration, returns Z to the rest value plus a random offset. For a 1 s punch, each half lasts
    /// 0.5 s.
    /// </summary>
    void PunchBackground(float p_duration)
    {
        var ht1 = new Hashtable();
        ht1.Add("rotation", new Vector3(m_floorInitialRotation.x,m_floorInitialRotation.y,1.5f) );
        ht1.Add("time", (p_duration / 2.0f) );
        ht1.Add("delay",0);
        ht1.Add("easetype",iTween.EaseType.easeInOutQuint);

        var ht2 = new Hashtable();
        // Random.Range with ints excludes the maximum, so the offset is one of -20 to 29 divided
        // by 100, that is -0.20 to 0.29 degrees.
        ht2.Add("rotation", new Vector3(m_floorInitialRotation.x,m_floorInitialRotation.y, m_floorInitialRotation.z + (Random.Range(-20,30)) / 100f) );
        ht2.Add("time", (p_duration / 2.0f) );
        ht2.Add("delay",(p_duration / 2.0f));
        ht2.Add("easetype",iTween.EaseType.easeInOutQuint);

        iTween.RotateTo(p_floor1,ht1);
        iTween.RotateTo(p_floor2,ht1);
        iTween.RotateTo(p_floor1,ht2);
        iTween.RotateTo(p_floor2,ht2);
        iTween.RotateTo(p_floor1B,ht1);
        iTween.RotateTo(p_floor2B,ht1);
        iTween.RotateTo(p_floor1B,ht2);
        iTween.RotateTo(p_floor2B,ht2);
    }

    /// <summary>
    /// Fades the overlay to opaque over 0.5 s, waits, then sets the loading flags and loads the
    /// scene by name. Every caller passes 0.5 s, so the load starts as the fade completes.
    /// </summary>
    IEnumerator SwitchSceneAfterDelay(string scene, float seconds)
    {
        var ht = new Hashtable();
        ht.Add("amount", 1.0f);
        ht.Add("time", 0.5f);
        ht.Add("delay", 0f);
        ht.Add("easetype",iTween.EaseType.linear);

        iTween.CameraFadeTo( ht );

        yield return new WaitForSeconds(seconds);

        // Sets the gameplay-loading flag again and clears the main-menu one just before the load,
        // since the loading scene reads these keys.
        PlayerPrefs.SetInt("loadingGameplayScene",1);
        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        Application.LoadLevel ( scene );
    }

    /* 
        LEVEL BUTTON STATUS
    */
    void ChangeLevelSelectPage (int p_newPage)
    {
        // Uses the same lock as substate changes. Outgoing slots are computed from the old
        // m_levelSelectPage, because the new page is committed only in the delayed coroutine.
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        m_substateChangeInProgress = true;

        // For every state change, cleanup the active buttons list
        PadUIControl.CleanActiveButtonsList();

        // Update level page dots
        if (p_newPage == 1)
        {
            // Only pages 1 to 6 recolour the dots: the current page's dot white, the others grey.
            // Any other page number leaves the dots unchanged.
            m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.white;
            m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
        }

        if (p_newPage == 2)
        {
            m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.white;
            m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
        }

        if (p_newPage == 3)
        {
            m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.white;
            m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
        }

        if (p_newPage == 4)
        {
            m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.white;
            m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
        }

        if (p_newPage == 5)
        {
            m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.white;
            m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.gray;
        }

        if (p_newPage == 6)
        {
            m_levelMenuPageDot1.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot2.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot3.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot4.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot5.GetComponentInChildren<tk2dSprite>().color = Color.gray;
            m_levelMenuPageDot6.GetComponentInChildren<tk2dSprite>().color = Color.white;
        }

        // Hide current button list
        if ( ((m_levelSelectPage - 1) * 10) + 1 <= m_levelsCount )
        {
            // Exit stagger of 0 to 0.3375 s. Only slots that were grown on the old page are
            // collapsed; the rest are already at zero width.
            ScaleOffButton(m_levelMenuButtonA1, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 0);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 2 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonA2, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 1);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 3 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonA3, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 2);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 4 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonA4, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 3);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 5 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonA5, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 4);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 6 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonB1, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 5);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 7 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonB2, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 6);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 8 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonB3, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 7);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 9 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonB4, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 8);
        }

        if ( ((m_levelSelectPage - 1) * 10) + 10 <= m_levelsCount )
        {
            ScaleOffButton(m_levelMenuButtonB5, m_buttonScalingDuration, m_buttonScalingDelay * 0.5f * 9);
        }

        // Show new buttons with new buttons content
        StartCoroutine(_SwitchLevelSelectPageAfterDelay(m_buttonScalingDelay * 0.5f * 10, p_newPage));

        // Unblock buttons after animation has ended
        StartCoroutine(_UnblockLevelSelectPageAfterDelay(m_buttonScalingDelay * 0.5f * 21));
    }

    /// <summary>
    /// Fires at 10 × 0.0375 = 0.375 s. It commits the new page, then queues content swaps and entry
    /// tweens one step apart; B5 starts growing at 0.375 + 0.375 = 0.75 s and ends at 0.9 s. The
    /// unblock coroutine fires at 21 × 0.0375 = 0.7875 s.
    /// </summary>
    IEnumerator _SwitchLevelSelectPageAfterDelay(float p_delay, int p_newPage)
    {
        yield return new WaitForSeconds(p_delay);

        // Update internal level info
        m_levelSelectPage = p_newPage;

        // Show buttons
        SwitchLevelButtonContent(m_levelMenuButtonA1, (m_buttonScalingDelay * 0.5f * 1));
        SwitchLevelButtonContent(m_levelMenuButtonA2, (m_buttonScalingDelay * 0.5f * 2));
        SwitchLevelButtonContent(m_levelMenuButtonA3, (m_buttonScalingDelay * 0.5f * 3));
        SwitchLevelButtonContent(m_levelMenuButtonA4, (m_buttonScalingDelay * 0.5f * 4));
        SwitchLevelButtonContent(m_levelMenuButtonA5, (m_buttonScalingDelay * 0.5f * 5));
        SwitchLevelButtonContent(m_levelMenuButtonB1, (m_buttonScalingDelay * 0.5f * 6));
        SwitchLevelButtonContent(m_levelMenuButtonB2, (m_buttonScalingDelay * 0.5f * 7));
        SwitchLevelButtonContent(m_levelMenuButtonB3, (m_buttonScalingDelay * 0.5f * 8));
        SwitchLevelButtonContent(m_levelMenuButtonB4, (m_buttonScalingDelay * 0.5f * 9));
        SwitchLevelButtonContent(m_levelMenuButtonB5, (m_buttonScalingDelay * 0.5f * 10));

        // The level-count checks use the new page, so a partial last page grows only its existing
        // slots.
        if ( ((m_levelSelectPage - 1) * 10) + 1 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonA1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 1));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 2 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonA2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 2));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 3 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonA3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 3));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 4 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonA4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 4));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 5 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonA5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 5));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 6 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonB1, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 6));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 7 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonB2, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 7));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 8 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonB3, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 8));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 9 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonB4, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 9));
        }

        if ( ((m_levelSelectPage - 1) * 10) + 10 <= m_levelsCount )
        {
            ScaleOnButton(m_levelMenuButtonB5, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 10));
        }

        // High scores for the new page are written at once, before the delayed content swaps
        // finish.
        UpdateHighScoreValues();
    }

    /// <summary>
    /// Shared by page changes and the reset submenu. After the delay it rebuilds the pad list and
    /// releases the lock, without touching m_currentMenuState.
    /// </summary>
    IEnumerator _UnblockLevelSelectPageAfterDelay(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        PadUIControl.UpdateActiveButtonsList();
        m_substateChangeInProgress = false;
    }

    /// <summary>
    /// Each slot's content is written after its own delay, so the level number changes while the
    /// button is collapsed or just starting to grow.
    /// </summary>
    void SwitchLevelButtonContent(GameObject p_button, float p_delay)
    {
        StartCoroutine(_SwitchButtonContentAfterDelay(p_button, p_delay));
    }

    /// <summary>
    /// Reads unlock progress at run time. m_levelToLoad, defaulting to 1, is the highest open
    /// level; it becomes 9999 once campaingFinished is non-zero. Each branch matches one slot by
    /// reference, writes its level number and shows or hides lockedCover. Children are matched by
    /// substring, so any child whose name contains the text is affected.
    /// </summary>
    IEnumerator _SwitchButtonContentAfterDelay(GameObject p_button, float p_delay)
    {
        yield return new WaitForSeconds(p_delay);

        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if (p_button.Equals(m_levelMenuButtonA1))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    // Page 2, slot A1 gives 1 + 10 = 11, shown as "11"; on page 1 the format "00"
                    // shows "01".
                    levelNrTextMesh.text = (1 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    // A level is open when its number is at most maxAvailableLevel. With
                    // m_levelToLoad at 14, page 2 shows levels 11 to 14 uncovered and 15 to 20
                    // covered.
                    if (maxAvailableLevel >= (1 + ((m_levelSelectPage - 1) * 10)))
                        {
                            child.gameObject.SetActive(false);
                        }
                        else
                        {
                            child.gameObject.SetActive(true);
                        }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonA2))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (2 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (2 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonA3))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (3 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (3 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }                
            }
        }

        if (p_button.Equals(m_levelMenuButtonA4))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (4 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (4 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonA5))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (5 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (5 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonB1))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (6 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (6 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonB2))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (7 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (7 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonB3))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (8 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (8 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }                
            }
        }

        if (p_button.Equals(m_levelMenuButtonB4))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    levelNrTextMesh.text = (9 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (9 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (p_button.Equals(m_levelMenuButtonB5))
        {
            foreach (Transform child in p_button.transform)
            {
                if (child.name.Contains("levelNr"))
                {
                    tk2dTextMesh levelNrTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                    // B5 is slot 10 of the page, so page 6 shows level 60.
                    levelNrTextMesh.text = (10 + ((m_levelSelectPage - 1) * 10)).ToString("00");
                }

                if (child.name.Contains("lockedCover"))
                {
                    if (maxAvailableLevel >= (10 + ((m_levelSelectPage - 1) * 10)))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills each slot's child named exactly highScore (CompareTo, not the substring match used for
    /// levelNr) with "HS:" and the stored score padded to six digits. The key is LevelHighScore
    /// plus the level number, such as LevelHighScore23 for page 3, slot A3. A level with no saved
    /// score shows HS:000000.
    /// </summary>
    void UpdateHighScoreValues()
    {
        int levelNr = 0;

        // LevelButton A1
        foreach (Transform child in m_levelMenuButtonA1.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 1);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton A2
        foreach (Transform child in m_levelMenuButtonA2.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 2);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton A3
        foreach (Transform child in m_levelMenuButtonA3.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 3);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton A4
        foreach (Transform child in m_levelMenuButtonA4.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 4);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton A5
        foreach (Transform child in m_levelMenuButtonA5.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 5);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton B1
        foreach (Transform child in m_levelMenuButtonB1.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 6);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton B2
        foreach (Transform child in m_levelMenuButtonB2.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 7);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton B3
        foreach (Transform child in m_levelMenuButtonB3.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 8);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton B4
        foreach (Transform child in m_levelMenuButtonB4.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 9);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }

        // LevelButton B5
        foreach (Transform child in m_levelMenuButtonB5.transform)
        { 
            if (child.gameObject.name.CompareTo("highScore") == 0)
            {
                levelNr = (((m_levelSelectPage - 1) * 10) + 10);
                tk2dTextMesh levelHighScoreTextMesh = child.gameObject.GetComponent<tk2dTextMesh>();
                levelHighScoreTextMesh.text = "HS:"+PlayerPrefs.GetInt("LevelHighScore"+levelNr).ToString("000000");
            }
        }
    }

    /* 
        BUTTON SIGNAL HANDLERS
    */
    public void OptionsMenu_MusicButtonPressed()
    {
        // Ignored during transitions. It flips the static ApplicationInitialSetup flag, the saved
        // preference and music playback together, and tints the button white when on and grey when
        // off.
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        if (!ApplicationInitialSetup.s_musicEnabled)
        {
            iTween.ColorTo(m_optionsMenuMusicButton, Color.white, 0.2f);
            ApplicationInitialSetup.s_musicEnabled = true;
            PlayerPrefs.SetInt("s_musicEnabled",1);
            m_music.Play();
        }
        else
        {
            iTween.ColorTo(m_optionsMenuMusicButton, Color.grey, 0.2f);
            ApplicationInitialSetup.s_musicEnabled = false;
            PlayerPrefs.SetInt("s_musicEnabled",0);
            m_music.Pause();
        }
    }

    /// <summary>
    /// Same pattern as music, but only the flag, the preference and the tint change. Other code
    /// reads s_soundsEnabled, such as the load-game sound checks in this class.
    /// </summary>
    public void OptionsMenu_SoundsButtonPressed()
    {
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        if (!ApplicationInitialSetup.s_soundsEnabled)
        {
            iTween.ColorTo(m_optionsMenuSoundsButton, Color.white, 0.2f);
            ApplicationInitialSetup.s_soundsEnabled = true;
            PlayerPrefs.SetInt("s_soundsEnabled",1);
        }
        else
        {
            iTween.ColorTo(m_optionsMenuSoundsButton, Color.grey, 0.2f);
            ApplicationInitialSetup.s_soundsEnabled = false;
            PlayerPrefs.SetInt("s_soundsEnabled",0);
        }
    }

    /// <summary>
    /// Swaps the options controls for the reset confirmation. The outgoing controls collapse and
    /// are deactivated, with delays of 0 to 0.1125 s. The question labels and yes and back controls
    /// grow from 0.15 to 0.2625 s. The lock is released at 8 × 0.0375 = 0.3 s.
    /// </summary>
    public void OptionsMenu_ResetButtonPressed()
    {
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        m_substateChangeInProgress = true;

        // For every state change, cleanup the active buttons list
        PadUIControl.CleanActiveButtonsList();

        // Unblock buttons after animation has ended
        StartCoroutine(_UnblockLevelSelectPageAfterDelay(m_buttonScalingDelay * 0.5f * 8));

        ScaleOffButton(m_optionsMenuMusicButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 0), true);
        ScaleOffButton(m_optionsMenuSoundsButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 1), true);
        ScaleOffButton(m_optionsMenuResetButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 2), true);
        ScaleOffButton(m_optionsMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 3), true);

        ScaleOnButton(m_optionsMenuResetSubmenu_question1Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 4));
        ScaleOnButton(m_optionsMenuResetSubmenu_question2Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 5));
        ScaleOnButton(m_optionsMenuResetSubmenu_yesButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 6));
        ScaleOnButton(m_optionsMenuResetSubmenu_BackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 7));
    }

    /// <summary>
    /// Reverse of OptionsMenu_ResetButtonPressed. It is also called by Update after a completed
    /// reset and by the back key while the submenu is open; in each case it does nothing while the
    /// lock is set.
    /// </summary>
    public void OptionsMenu_ResetConfirmationBackButtonPressed()
    {
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        m_substateChangeInProgress = true;

        // For every state change, cleanup the active buttons list
        PadUIControl.CleanActiveButtonsList();

        // Unblock buttons after animation has ended
        StartCoroutine(_UnblockLevelSelectPageAfterDelay(m_buttonScalingDelay * 0.5f * 8));

        ScaleOffButton(m_optionsMenuResetSubmenu_question1Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 0), true);
        ScaleOffButton(m_optionsMenuResetSubmenu_question2Label, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 1), true);
        ScaleOffButton(m_optionsMenuResetSubmenu_yesButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 2), true);
        ScaleOffButton(m_optionsMenuResetSubmenu_BackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 3), true);

        ScaleOnButton(m_optionsMenuMusicButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 4));
        ScaleOnButton(m_optionsMenuSoundsButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 5));
        ScaleOnButton(m_optionsMenuResetButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 6));
        ScaleOnButton(m_optionsMenuBackButton, m_buttonScalingDuration, (m_buttonScalingDelay * 0.5f * 7));
    }

    /// <summary>
    /// Called while the yes button is held. Only the first call of a hold records the start time,
    /// so repeated calls do not restart the 3 s count. Presses during a transition are ignored.
    /// </summary>
    public void OptionsMenu_ResetConfirmationButtonPushing()
    {
        if (m_substateChangeInProgress == true)
        {
            return;
        }

        if (m_resetConfirmationPushing == false)
        {
            m_resetConfirmationPushingStartTime = Time.time;
        }

        m_resetConfirmationPushing = true;
    }

    public void OptionsMenu_ResetConfirmationButtonReleased()
    {
        // Releasing before 3 s cancels the reset; the next press starts a new count.
        m_resetConfirmationPushing = false;
    }

    void OnApplicationPause(bool pauseStatus) 
    {
        // Pausing or resuming the app cancels a hold, so the 3 s count starts again with the next
        // press.
        m_resetConfirmationPushing = false;
    }

    /// <summary>
    /// Play without choosing a level: singlePlayLevelToLoad is removed so the loading flow gets no
    /// explicit level, a gameplay load is flagged, and LoadingScene loads after a 0.5 s fade. With
    /// sounds on, PersistSounds must carry a DontDestroyMe component.
    /// </summary>
    public void MainMenu_PlayButtonPressed()
    {
        PlayerPrefs.DeleteKey("singlePlayLevelToLoad");
        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void MainMenu_MoreButtonPressed()
    {
        // The 0.5 s delay lets the main menu buttons finish collapsing before the container is
        // switched.
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU, 0.5f);
    }

    public void MainMenu_LevelSelectButtonPressed()
    {
        // The zoom tween to level-select values (1.35 portrait, 0.8 landscape) starts here, before
        // SetMenuSubstate decides whether to accept the change.
        if (!m_horizontal)
        {
            LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,1.35f,(.2f));
        }
        else
        {
            LeanTween.value(this.gameObject,UpdateZoomFactor,Camera.main.gameObject.GetComponent<tk2dCamera>().ZoomFactor,0.8f,(.2f));
        }
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_LEVEL_SELECT_MENU, 0.5f);
    }

    public void MainMenu_ExitButtonPressed()
    {
        Application.Quit();
    }

    // Level Select Menu Buttons

    public void LevelSelectMenu_A1ButtonPressed()
    {
        // Repeats the unlock check from _SwitchButtonContentAfterDelay, so pressing a covered
        // level returns without loading. Otherwise the level number goes into
        // singlePlayLevelToLoad for the loading scene; page 2, slot A1 stores 11.
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (1 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 1 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_A2ButtonPressed()
    {
        // Slot 2 of the page, so page 1 stores level 2 and page 4 stores level 32.
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (2 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 2 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_A3ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (3 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 3 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_A4ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (4 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 4 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_A5ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (5 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 5 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_B1ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        // B1 is slot 6, so page 1 stores level 6 and page 3 stores level 26.
        if ( (6 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 6 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_B2ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (7 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 7 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_B3ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (8 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 8 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_B4ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        if ( (9 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 9 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_B5ButtonPressed()
    {
        int maxAvailableLevel = PlayerPrefs.GetInt("m_levelToLoad",1);
        if (PlayerPrefs.GetInt("campaingFinished") != 0)
        {
            maxAvailableLevel = 9999;
        }

        // B5 is slot 10, so page 3 stores level 30. It loads only when that level is open or the
        // campaign flag is set.
        if ( (10 + ((m_levelSelectPage - 1) * 10)) > maxAvailableLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("singlePlayLevelToLoad", 10 + ((m_levelSelectPage - 1) * 10));

        PlayerPrefs.DeleteKey("loadingMainMenuScene");

        PlayerPrefs.SetInt("loadingGameplayScene",1);
        StartCoroutine (SwitchSceneAfterDelay ("LoadingScene",0.5f));

        if (ApplicationInitialSetup.s_soundsEnabled)
        {
            PersistSounds.GetComponent<DontDestroyMe>().PlayLoadGameSound();
        }
    }

    public void LevelSelectMenu_BackButtonPressed()
    {
        // Leaving level select collapses its slots and restores the non-level-select zoom inside
        // SetMenuSubstate.
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0.5f);
    }

    public void LevelSelectMenu_Dot1Pressed()
    {
        // Pressing the current page's dot does nothing. Any other dot jumps directly to its page
        // without passing through the pages between.
        if (m_levelSelectPage != 1)
        {
            ChangeLevelSelectPage (1);
        }
    }

    public void LevelSelectMenu_Dot2Pressed()
    {
        if (m_levelSelectPage != 2)
        {
            ChangeLevelSelectPage (2);
        }
    }

    public void LevelSelectMenu_Dot3Pressed()
    {
        if (m_levelSelectPage != 3)
        {
            ChangeLevelSelectPage (3);
        }
    }

    public void LevelSelectMenu_Dot4Pressed()
    {
        if (m_levelSelectPage != 4)
        {
            ChangeLevelSelectPage (4);
        }
    }

    public void LevelSelectMenu_Dot5Pressed()
    {
        if (m_levelSelectPage != 5)
        {
            ChangeLevelSelectPage (5);
        }
    }

    public void LevelSelectMenu_Dot6Pressed()
    {
        if (m_levelSelectPage != 6)
        {
            ChangeLevelSelectPage (6);
        }
    }

    // More Menu Buttons
    public void MoreMenu_OptionsButtonPressed()
    {
        // Entered from the more menu. The options container is activated, and its texts and back
        // button grow in on switch.
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_OPTIONS_MENU, 0.5f);
    }

    public void MoreMenu_CreditsButtonPressed()
    {
        // Heading to credits makes SetMenuSubstate collapse the more-menu logo as well as its
        // buttons.
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_CREDITS_MENU, 0.5f);
    }

    public void MoreMenu_BackButtonPressed()
    {
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MAIN_MENU, 0.5f);
    }

    // Credits Menu Buttons

    public void CreditsMenu_BackButtonPressed()
    {
        // Returning to the more menu from credits grows its logo back, because oldState is
        // CREDITS.
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU, 0.5f);
    }

    public void CreditsMenu_PrivacyButtonPressed()
    {
        // Opens a fixed external document in the system browser; menu state does not change.
        Application.OpenURL("http://static.publisher.example/legal/Privacy_Policy.pdf");
    }

    public void CreditsMenu_TermsButtonPressed()
    {
        Application.OpenURL("http://static.publisher.example/legal/Terms_of_Use.pdf");
    }

    public void CreditsMenu_RalratroLinkPressed()
    {
        Application.OpenURL("http://www.studio.example");
    }

    public void CreditsMenu_BulkyLinkPressed()
    {
        Application.OpenURL("http://www.publisher.example");
    }

    // Options Menu Buttons
    public void OptionsMenu_BackButtonPressed()
    {
        // Returns to the more menu. The back key closes an open reset submenu first, because the
        // Escape handler checks the submenu back button before calling this.
        SetMenuSubstate(menuSubstatesEnum.MENU_SUBSTATE_MORE_MENU, 0.5f);
    }

    public void RalratroLogoButtonPressed()
    {
        // Opens a fixed external page in the system browser, like the matching credits link.
        Application.OpenURL("http://www.studio.example");
    }
}
