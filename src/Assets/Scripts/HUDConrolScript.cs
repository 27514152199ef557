/*
 * Runs the in-game HUD: the magnet power's charge bar, flashing, activation and timeouts, a
 * vertical stack of bonus icons with fill clipping, the pause slide animation, the life dots, and
 * the score and multiplier labels. During main gameplay, Update starts the recharge once enough
 * blocks are destroyed, fills the clip from elapsed time, flashes the button once the delay has
 * passed, and switches the magnet off when either timeout expires. MagnetButtonPressed turns the
 * magnet on and restamps the timers. The m_magneticStartTime field is shared by the charge bar,
 * the recharge delay and the idle timeout, so any write to it restarts all three. Awake clones the
 * life dots, and Start calls Reset, which must run before bonus icons are used because it
 * allocates their position array.
 */
using UnityEngine;
using System.Collections;

public class HUDConrolScript : MonoBehaviour
{
	/// <summary>
	/// One timestamp drives three clocks. It is written when the recharge starts, when the button
	/// is pressed, every frame while the magnet is on and not counting, and at either timeout. It
	/// is read by the fill fraction, the 15 s delay check and the idle timeout.
	/// </summary>
	private float	m_magneticStartTime;
	/// <summary>
	/// Written only by MagnetButtonPressed and by the hard timeout itself, so this clock measures
	/// time since the magnet was switched on.
	/// </summary>
	private float	m_magneticStartTime_noMatterIfBallHittedOrNot;
	/// <summary>
	/// The idle timeout runs only while this is true. While it is false, Update restamps
	/// m_magneticStartTime every frame, so the idle clock effectively starts from the frame it
	/// turns true. MagnetButtonPressed sets it false.
	/// </summary>
	public bool		m_countMagneticBallTime;
	public GameObject m_magneticButtonDisabled;
	public GameObject m_magneticButton;
	public GameObject m_magneticButtonProgressingClip;
	/// <summary>
	/// Both timeouts are scaled by the modifier. With the upgrade, the idle limit is 1.75 × 1.6 =
	/// 2.8 s and the hard limit is 5 × 1.6 = 8 s.
	/// </summary>
	private float	m_magneticDuration = 1.75f;					// if the ball is not hitted for this duration (and m_countMagneticBallTime is true), the magnet deactivates	
	private float	m_magneticDuration_noMatterIfBallHittedOrNot = 5.0f;	// if timer does not get set again, the magnet deactivates after this time even when the ball hits the pad ot something
	private float	m_magneticDurationModifier = 1.0f;			// if magnet longer upgrade is active, this becomes 1.6f
	/// <summary>
	/// Also the divisor of the charge fraction, so after exactly 15 s the bar shows 0.8, the same
	/// moment the button becomes eligible to flash.
	/// </summary>
	private float	m_magneticDelay = 15.0f;					// the button will light up after this much time after the magnet has been last used
	/// <summary>
	/// Set true by ActivateMagneticBallRechargeProgressBar and cleared only by ResetMagneticButton.
	/// Once started, the fill is therefore recomputed every main-gameplay frame until the next
	/// Reset.
	/// </summary>
	private bool	m_rechargingMagnet;
	/// <summary>
	/// Clip height fraction for the charge sprite. It is not clamped: 30 s after the stamp it
	/// reaches 1.6.
	/// </summary>
	private float	m_magnetChargePrecentage;
	
	public GameObject m_hudBonusItem_bigBall;
	public GameObject m_hudBonusItem_smallBall;
	public GameObject m_hudBonusItem_sealGap;
	public GameObject m_hudBonusItem_bigPad;
	public GameObject m_hudBonusItem_smallPad;
	public GameObject m_hudBonusItem_explodingBall;
	public GameObject m_hudBonusItem_drunkBall;
	public GameObject m_hudBonusItem_stickyPad;
	public GameObject m_hudBonusItem_charge;
	public GameObject m_hudBonusItem_electricBall;
	/// <summary>
	/// Local Y offset of each bonus icon, indexed by the bonus type constant. Reset reallocates it,
	/// so every entry starts at 0, the top slot.
	/// </summary>
	private int[]	m_hudBonusIconsPositions;
	/// <summary>
	/// Count of icons currently stacked. The next icon goes to -(count-1) × spacing.
	/// </summary>
	private int		m_currentlyVisibleHudBonusIcons;
	/// <summary>
	/// Vertical gap between stacked icons in local units.
	/// </summary>
	private int		m_distanceBetweenBonuses = 115;
	
	public GameObject m_pauseHUD;
	public GameObject m_tutorialHUD;
	
	public GameObject m_liveDot1;
	/// <summary>
	/// Clones of m_liveDot1 made by SetupLivesDots. A null m_liveDot2 means the clones do not exist
	/// yet.
	/// </summary>
	private GameObject m_liveDot2;
	private GameObject m_liveDot3;
	private GameObject m_liveDot4;
	private GameObject m_liveDot5;
	
	public GameObject m_scoresLabel;
	
	public GameObject m_multiplerLabel;
	public tk2dUIProgressBar m_multiplerProgressBar;
	
	public GameObject m_cameraOutgame;
	
	/// <summary>
	/// Compared with Time.realtimeSinceStartup in EnableAfterDelay, so it is read as an unscaled
	/// real-time stamp.
	/// </summary>
	private float m_pauseStartTime;
	private bool m_flashingMagnetButton;
	
	/// <summary>
	/// Blocks PauseButtonPressed while the slide runs. Cleared only by PauseAnimationComplete, the
	/// iTween completion callback of this object's move.
	/// </summary>
	private bool m_pauseCurrentlyAnimating;
	
	void Awake()
	{
		// Creating the dots here lets UpdateLivesOnHUD run from other objects' Start.
		// UpdateLivesOnHUD also creates them itself if they are still missing.
		SetupLivesDots();
	}
	
	void Start ()
	{
		Reset();
	}
	
	/// <summary>
	/// Reinitialises per-level HUD state. The button goes back to uncharged, all icon slots go to 0
	/// with none visible, flags are cleared, the pause HUD is parked off screen, and the upgrade
	/// modifier is reread.
	/// </summary>
	public void Reset()
	{
		ResetMagneticButton();
		
		m_hudBonusIconsPositions = new int[BonusControl.s_numberOfBonuses];
		m_currentlyVisibleHudBonusIcons = 0;
		m_flashingMagnetButton = false;
		m_pauseCurrentlyAnimating = false;
		// Parks the pause HUD at twice the screen height, the same off-screen Y the unpause slide
		// targets. For example, a 960 px tall screen gives 1920.
		m_pauseHUD.transform.position = new Vector3(m_pauseHUD.transform.position.x, Screen.height*2, m_pauseHUD.transform.position.z);
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so without the saved flag the modifier
		// stays 1.0.
		if(PlayerPrefs.GetInt("m_longerMagnetActive") != 0)
		{
			Debug.Log("m_longerMagnetActive");
			m_magneticDurationModifier = 1.6f;
		}
		else
		{
			m_magneticDurationModifier = 1.0f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The order inside matters. Starting the recharge stamps m_magneticStartTime, so the fill
		// computed just after reads 0. The button check then needs a further 15 s from that same
		// stamp.
		if(GameplayManagerScript.mInstance.IsGameplayStopped() == false && GameplaySubstatesManager.GetCurrentGameplaySubstate() == GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
		{
			if(ShouldActivateMagneticBallRechargeProgressBar())
			{
				ActivateMagneticBallRechargeProgressBar();
			}
			
			if(IsMagneticBallRechargeProgressBarActive())
			{
				FillMagneticBallRechargeProgressBar();
			}
			
			if(ShouldActivateMagneticBallButton())
			{
				ActivateMagneticBallButton();
			}
			
			if(BallControl.s_isMagnetic)
			{
				// Keeps the idle clock at zero until counting is enabled, so only un-hit time
				// after that counts toward the 1.75 s limit.
				if(m_countMagneticBallTime == false)
				{
					m_magneticStartTime = Time.time;
				}
				
				// Example: counting is true, there is no upgrade, and the stamp is t=10. The
				// magnet switches off on the first frame with t ≥ 11.75.
				if(m_countMagneticBallTime
				&& Time.time - m_magneticStartTime >= m_magneticDuration*m_magneticDurationModifier)
				{
					// Restamping here starts the 15 s recharge delay from the moment the magnet
					// switches off.
					m_magneticStartTime = Time.time;
					BallControl.SetMagnetic(false);
					GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayMagnetOffSound();
				}
				
				// Applies whether or not counting is on. For example, a press at t=20 forces the
				// magnet off at t ≥ 25, or t ≥ 28 with the upgrade. Both clocks are restamped.
				if(Time.time - m_magneticStartTime_noMatterIfBallHittedOrNot >= m_magneticDuration_noMatterIfBallHittedOrNot*m_magneticDurationModifier)
				{
					m_magneticStartTime_noMatterIfBallHittedOrNot = Time.time;
					m_magneticStartTime = Time.time;
					BallControl.SetMagnetic(false);
					GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayMagnetOffSound();
				}
			}
		}
	}
	
	/// <summary>
	/// True only when all five conditions hold: the block threshold is met, no flash is running,
	/// the collider is still off (not yet charged), the magnet is off, and 15 s have passed since
	/// m_magneticStartTime.
	/// </summary>
	bool ShouldActivateMagneticBallButton()
	{
		// Example: 40 initial blocks with a modificator of 1 needs 20 destroyed blocks.
		if(LevelControl.GetNumberOfBlocksDestroyed() >= (LevelControl.GetNumberOfInitialBlocks()/2)*LevelControl.s_magnetChargeInitModificator	// enough blocks destroyed
		&& m_flashingMagnetButton == false
		&& m_magneticButton.GetComponent<Collider>().enabled == false
		&& BallControl.s_isMagnetic == false
		&& Time.time - m_magneticStartTime >= m_magneticDelay)	// enough time elapsed since last use of magnetic ball
		{
			return true;
		}
		return false;
	}
	
	void ActivateMagneticBallButton()
	{
		// StartCoroutine runs the coroutine up to its first yield straight away, so
		// m_flashingMagnetButton is already true before the next Update. This keeps the flash and
		// the sound to once per charge.
		StartCoroutine(FlashMagnetButton());
		GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayMagnetChargedSound();
	}
	
	/// <summary>
	/// Enables the button's collider, then blinks the button twelve times at 0.075 s steps. It ends
	/// visible after about 1.0 s in total. Every toggle is skipped once the magnet is on, so a
	/// press during the flash leaves the button as MagnetButtonPressed set it.
	/// </summary>
	IEnumerator FlashMagnetButton()
	{		
		// Set before any yield, so ShouldActivateMagneticBallButton sees it on the next frame and
		// does not start a second flash.
		m_flashingMagnetButton = true;
		
		// In levels 1 and 2 the collider stays off until tutorial step 3 has been shown. In that
		// case the end of this coroutine enables it together with starting that step.
		if(GameplayManagerScript.mInstance.GetCurrentLevel() == 1 || GameplayManagerScript.mInstance.GetCurrentLevel() == 2)
		{
			if(GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().TutorialStep3AlreadyDisplayed() == true)
			{
				m_magneticButton.GetComponent<Collider>().enabled = true;	// only real magnet button has collider so that the user can't press it until charged
			}
		}
		else
		{
			m_magneticButton.GetComponent<Collider>().enabled = true;	// only real magnet button has collider so that the user can't press it until charged
		}

		yield return new WaitForSeconds(0.075f);
		// Checked before each toggle. The magnet may have been switched on during the previous
		// wait.
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(true);
		}

		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.075f);
		if(BallControl.s_isMagnetic == false)
		{
			m_magneticButton.SetActive(true);
		}
		
		// The last wait is 0.1 s, so the blink totals 12 × 0.075 + 0.1 = 1.0 s.
		yield return new WaitForSeconds(0.1f);
		if(BallControl.s_isMagnetic == false)
		{
			if(GameplayManagerScript.mInstance.GetCurrentLevel() == 1 || GameplayManagerScript.mInstance.GetCurrentLevel() == 2)
			{
				// The collider check makes sure the tutorial step starts only when the button was
				// still held back, and only once per charge.
				if(GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().TutorialStep3AlreadyDisplayed() == false
				&& m_magneticButton.GetComponent<Collider>().enabled == false)
				{
					m_magneticButton.SetActive(true);
					m_magneticButton.GetComponent<Collider>().enabled = true;
					GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().InitTutorialStep(3, 0f);
				}
			}
		}
		
		// Cleared at the end. From here the now-enabled collider keeps
		// ShouldActivateMagneticBallButton false until the next press disables it.
		m_flashingMagnetButton = false;
	}
	
	/// <summary>
	/// Uses the same block threshold as the button check. Because m_rechargingMagnet is cleared
	/// only in ResetMagneticButton, this returns true at most once between Resets.
	/// </summary>
	bool ShouldActivateMagneticBallRechargeProgressBar()
	{
		if(LevelControl.GetNumberOfBlocksDestroyed() >= (LevelControl.GetNumberOfInitialBlocks()/2)*LevelControl.s_magnetChargeInitModificator	// enough blocks destroyed
		&& BallControl.s_isMagnetic == false
		&& m_rechargingMagnet == false)
		{
			return true;
		}
		return false;
	}
	
	void ActivateMagneticBallRechargeProgressBar()
	{
		// Stamping here makes the bar and the 15 s delay both count from the frame the block
		// threshold is reached.
		m_magneticStartTime = Time.time;
		
		m_magnetChargePrecentage = 0.0f;
		
		m_rechargingMagnet = true;
	}
	
	bool IsMagneticBallRechargeProgressBarActive()
	{
		return m_rechargingMagnet;
	}
	
	/// <summary>
	/// Computes elapsed / 15 × 0.8. For example, 7.5 s gives 0.5 × 0.8 = 0.4, and 15 s gives 0.8.
	/// With p_setValue false, the stored fraction is reapplied without recomputing, which is how
	/// ResetMagneticButton uses it.
	/// </summary>
	void FillMagneticBallRechargeProgressBar(bool p_setValue = true)
	{
		if(p_setValue)
		{
			m_magnetChargePrecentage = (Time.time - m_magneticStartTime)/m_magneticDelay;
			m_magnetChargePrecentage *= 0.8f;
		}
		
		// Keeps full width and clips the sprite's height to the fraction.
		m_magneticButtonProgressingClip.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, m_magnetChargePrecentage);
	}
	
	// MAGNETIC BALL
	public void MagnetButtonPressed()
	{
		if(m_magneticButton.activeInHierarchy == false)	// gameobject has to be active in hierarchy
		{
			return;
		}
		
		if(m_magneticButton.GetComponent<Collider>().enabled == false)	// button has to be enabled
		{
			return;
		}
		
		if(GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)	// this can't be used in levels finish/init/intro/outro
		{
			return;
		}
		
		if(BallControl.IsAnyBallStarter() == false)
		{
			GameplayManagerScript.mInstance.PushBall(false);
		}
		
		// Tutorial step 3 is shown while the game is paused, so using the magnet is what closes
		// it.
		if(GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().IsTutorialActive()
		&& GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().GetCurrentTutorialStep() == 3
		&& GameplayManagerScript.mInstance.IsPaused())	// first magnetic ball tutorial step, tutorial is displayed only when magnet is charged and not awailable, close it when using the ball
		{
			GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().FinishTutorialStep(3, false);
		}
		
		// Makes the button visible again in case a flash toggle left it hidden.
		m_magneticButton.SetActive(true);
		BallControl.SetMagnetic(true);
		GameplayManagerScript.mInstance.MagnetActivated();
		// With counting off, Update keeps pushing this stamp forward while the magnet is on. The
		// 15 s delay for the next charge therefore only begins after a timeout switches the magnet
		// off.
		m_magneticStartTime = Time.time;
		m_magneticStartTime_noMatterIfBallHittedOrNot = Time.time;
		m_countMagneticBallTime = false;
		
		// Disabling the collider both blocks repeat presses and re-arms
		// ShouldActivateMagneticBallButton for the next charge.
		m_magneticButton.GetComponent<Collider>().enabled = false;
		
		m_magnetChargePrecentage = 0.0f;
		
		m_magneticButtonProgressingClip.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, m_magnetChargePrecentage);
		
		// Keeps the tap that hit the button from also being handled by the pad.
		GameplayManagerScript.mInstance.m_padObject.GetComponent<PadControl>().IgnoreCurrentTouch();
		
		GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayMagnetOnSound();
	}
	
	/// <summary>
	/// Puts the button back to uncharged. The stamp is set to now, the collider is disabled, the
	/// clip is set to 0 height, and the recharge flag is cleared so the threshold check can start a
	/// new recharge.
	/// </summary>
	void ResetMagneticButton()
	{
		m_magneticStartTime = Time.time;
		m_magneticButton.GetComponent<Collider>().enabled = false;
		
		m_magneticButtonProgressingClip.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 0);
			
		m_rechargingMagnet = false;
		
		m_magnetChargePrecentage = 0.0f;
		FillMagneticBallRechargeProgressBar(false);
	}


	// BONUSES
	public void SetBonusIconActive(int p_bonus, bool p_active)
	{
		if(p_bonus == BonusControl.BONUS_TYPE_BIG_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_DRUNK_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_ELECTRIC_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_EXPLODING_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_FAST_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_INSTANT_CHARGE
		|| p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP
		|| p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP_3SEC
		|| p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_SMALL_PAD
		|| p_bonus == BonusControl.BONUS_TYPE_STICKY_PAD
		|| p_bonus == BonusControl.BONUS_TYPE_WIDE_PAD)
		{
			if(p_active == true)
			{
				// A slot is assigned only if BonusControl does not yet report the bonus active.
				// The caller must therefore show the icon before the bonus is marked active, and
				// re-showing an active bonus reuses its old slot.
				if(GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(p_bonus) == false)
				{
					m_currentlyVisibleHudBonusIcons++;
					// Example: adding a third icon makes the count 3 and the offset -(3-1) × 115 =
					// -230.
					m_hudBonusIconsPositions[p_bonus] = -(m_currentlyVisibleHudBonusIcons-1)*m_distanceBetweenBonuses;
				}
			}
			else
			{
				// An icon that is already hidden returns early, so a repeated hide does not shrink
				// the count or shift the stack twice.
				if(p_bonus == BonusControl.BONUS_TYPE_BIG_BALL)
				{
					if(m_hudBonusItem_bigBall.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_DRUNK_BALL)
				{
					if(m_hudBonusItem_drunkBall.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_ELECTRIC_BALL)
				{
					if(m_hudBonusItem_electricBall.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_EXPLODING_BALL)
				{
					if(m_hudBonusItem_explodingBall.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_FAST_BALL
				|| p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL)
				{
					if(m_hudBonusItem_smallBall.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_INSTANT_CHARGE)
				{
					if(m_hudBonusItem_charge.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP
				|| p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP_3SEC)
				{
					if(m_hudBonusItem_sealGap.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL)
				{
					if(m_hudBonusItem_smallBall.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_SMALL_PAD)
				{
					if(m_hudBonusItem_smallPad.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_STICKY_PAD)
				{
					if(m_hudBonusItem_stickyPad.activeInHierarchy == false)
					{
						return;
					}
				}
				else if(p_bonus == BonusControl.BONUS_TYPE_WIDE_PAD)
				{
					if(m_hudBonusItem_bigPad.activeInHierarchy == false)
					{
						return;
					}
				}
				
				m_currentlyVisibleHudBonusIcons--;
				// The count is clamped at zero so an unmatched hide cannot make it negative.
				if(m_currentlyVisibleHudBonusIcons < 0)
				{
					m_currentlyVisibleHudBonusIcons = 0;
				}
				
				// Every entry below the removed one moves up one gap. Example: icons at 0, -115
				// and -230; removing -115 turns -230 into -115 and leaves 0 alone.
				int removedIconPosition = m_hudBonusIconsPositions[p_bonus];
				for(int i=0; i<m_hudBonusIconsPositions.Length; i++)
				{
					if(m_hudBonusIconsPositions[i] < removedIconPosition)
					{
						m_hudBonusIconsPositions[i] += m_distanceBetweenBonuses;
					}
				}
				
				if(m_hudBonusItem_bigBall.activeInHierarchy == true)
				{
					// Each visible icon has any running tween cancelled first, so an earlier move
					// does not fight the new target. It then glides to its slot over 0.5 s.
					LeanTween.cancel(m_hudBonusItem_bigBall);
					LeanTween.moveLocalY(m_hudBonusItem_bigBall, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_BIG_BALL], 0.5f);
				}
				if(m_hudBonusItem_smallBall.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_smallBall);
					LeanTween.moveLocalY(m_hudBonusItem_smallBall, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_SMALL_BALL], 0.5f);
				}
				if(m_hudBonusItem_sealGap.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_sealGap);
					LeanTween.moveLocalY(m_hudBonusItem_sealGap, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_SEAL_GAP], 0.5f);
				}
				if(m_hudBonusItem_bigPad.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_bigPad);
					LeanTween.moveLocalY(m_hudBonusItem_bigPad, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_WIDE_PAD], 0.5f);
				}
				if(m_hudBonusItem_smallPad.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_smallPad);
					LeanTween.moveLocalY(m_hudBonusItem_smallPad, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_SMALL_PAD], 0.5f);
				}
				if(m_hudBonusItem_explodingBall.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_explodingBall);
					LeanTween.moveLocalY(m_hudBonusItem_explodingBall, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_EXPLODING_BALL], 0.5f);
				}
				if(m_hudBonusItem_drunkBall.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_drunkBall);
					LeanTween.moveLocalY(m_hudBonusItem_drunkBall, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_DRUNK_BALL], 0.5f);
				}
				if(m_hudBonusItem_stickyPad.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_stickyPad);
					LeanTween.moveLocalY(m_hudBonusItem_stickyPad, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_STICKY_PAD], 0.5f);
				}
				if(m_hudBonusItem_charge.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_charge);
					LeanTween.moveLocalY(m_hudBonusItem_charge, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_INSTANT_CHARGE], 0.5f);
				}
				if(m_hudBonusItem_electricBall.activeInHierarchy == true)
				{
					LeanTween.cancel(m_hudBonusItem_electricBall);
					LeanTween.moveLocalY(m_hudBonusItem_electricBall, m_hudBonusIconsPositions[BonusControl.BONUS_TYPE_ELECTRIC_BALL], 0.5f);
				}
			}
		}
		
		// On show, the icon jumps straight to its slot with no tween. On hide, it is only
		// deactivated; the layout was already handled above.
		if(p_bonus == BonusControl.BONUS_TYPE_BIG_BALL)
		{
			if(p_active == true)
			{
				m_hudBonusItem_bigBall.SetActive(true);
				m_hudBonusItem_bigBall.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_bigBall.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_DRUNK_BALL)
		{
			if(p_active == true)
			{
				m_hudBonusItem_drunkBall.SetActive(true);
				m_hudBonusItem_drunkBall.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_drunkBall.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_ELECTRIC_BALL)
		{
			if(p_active == true)
			{
				m_hudBonusItem_electricBall.SetActive(true);
				m_hudBonusItem_electricBall.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_electricBall.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_EXPLODING_BALL)
		{
			if(p_active == true)
			{
				m_hudBonusItem_explodingBall.SetActive(true);
				m_hudBonusItem_explodingBall.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_explodingBall.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_FAST_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL)
		{
			if(p_active == true)
			{
				m_hudBonusItem_smallBall.SetActive(true);
				m_hudBonusItem_smallBall.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_smallBall.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_INSTANT_CHARGE)
		{
			if(p_active == true)
			{
				m_hudBonusItem_charge.SetActive(true);
				m_hudBonusItem_charge.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_charge.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP
		|| p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP_3SEC)
		{
			if(p_active == true)
			{
				m_hudBonusItem_sealGap.SetActive(true);
				m_hudBonusItem_sealGap.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_sealGap.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL)
		{
			if(p_active == true)
			{
				m_hudBonusItem_smallBall.SetActive(true);
				m_hudBonusItem_smallBall.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_smallBall.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_SMALL_PAD)
		{
			if(p_active == true)
			{
				m_hudBonusItem_smallPad.SetActive(true);
				m_hudBonusItem_smallPad.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_smallPad.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_STICKY_PAD)
		{
			if(p_active == true)
			{
				m_hudBonusItem_stickyPad.SetActive(true);
				m_hudBonusItem_stickyPad.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_stickyPad.SetActive(false);
			}
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_WIDE_PAD)
		{
			if(p_active == true)
			{
				m_hudBonusItem_bigPad.SetActive(true);
				m_hudBonusItem_bigPad.transform.localPosition = new Vector3(0, m_hudBonusIconsPositions[p_bonus], 0);
			}
			else
			{
				m_hudBonusItem_bigPad.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Clips each icon to 1 - p_fillLevel of its height, so the visible part shrinks as the level
	/// rises. For example, 0.25 leaves 0.75 visible, and 1 leaves none.
	/// </summary>
	public void SetBonusFillPrecentage(int p_bonus, float p_fillLevel)
	{
		if(p_bonus == BonusControl.BONUS_TYPE_BIG_BALL)
		{
			m_hudBonusItem_bigBall.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_DRUNK_BALL)
		{
			m_hudBonusItem_drunkBall.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_ELECTRIC_BALL)
		{
			m_hudBonusItem_electricBall.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_EXPLODING_BALL)
		{
			m_hudBonusItem_explodingBall.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_FAST_BALL
		|| p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL)
		{
			m_hudBonusItem_smallBall.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_INSTANT_CHARGE)
		{
			m_hudBonusItem_charge.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP
		|| p_bonus == BonusControl.BONUS_TYPE_SEAL_GAP_3SEC)
		{
			m_hudBonusItem_sealGap.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_SMALL_BALL)
		{
			m_hudBonusItem_smallBall.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_SMALL_PAD)
		{
			m_hudBonusItem_smallPad.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_STICKY_PAD)
		{
			m_hudBonusItem_stickyPad.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
		else if(p_bonus == BonusControl.BONUS_TYPE_WIDE_PAD)
		{
			m_hudBonusItem_bigPad.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1.0f, 1.0f - p_fillLevel);
		}
	}


	// UI
	public void PauseButtonPressed()
	{
		if(m_pauseCurrentlyAnimating)
		{
			return;
		}
		
		if(GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
		{
			return;
		}
		
		// While tutorial step 3 holds the game paused, the pause button does nothing, so that step
		// is left only by pressing the magnet.
		if(GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().IsTutorialActive()
		&& GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().GetCurrentTutorialStep() == 3
		&& GameplayManagerScript.mInstance.IsPaused())
		{
			return;
		}
		
		m_pauseCurrentlyAnimating = true;
		
		// Stops any pause HUD tween still running before a new one starts.
		iTween.Stop(m_pauseHUD);
		
		if(m_pauseHUD.activeInHierarchy == false)
		{
			m_pauseHUD.SetActive(true);
		}
		GameplayManagerScript.mInstance.PauseGame(true);
		
		Hashtable parameters = new Hashtable();
		Hashtable tutorialHUDParameters = new Hashtable();
		Hashtable pauseHUDParameters = new Hashtable();
	
		if(GameplayManagerScript.mInstance.IsPaused() == true)
		{
			// Paused: this HUD and the tutorial HUD slide to twice the screen height below, and
			// the pause HUD slides in to Y 0.
			parameters.Add("position", new Vector3(gameObject.transform.position.x, -Screen.height*2, gameObject.transform.position.z));
			tutorialHUDParameters.Add("position", new Vector3(m_tutorialHUD.transform.position.x, -Screen.height*2, m_tutorialHUD.transform.position.z));
			pauseHUDParameters.Add("position", new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z));
			ApplicationControlScript.mInstance.FadeOutScreen();
		}
		else
		{
			// Resumed: the reverse. The pause HUD is deactivated after 0.55 s, before its 0.75 s
			// slide ends.
			parameters.Add("position", new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z));
			tutorialHUDParameters.Add("position", new Vector3(m_tutorialHUD.transform.position.x, 0, m_tutorialHUD.transform.position.z));
			pauseHUDParameters.Add("position", new Vector3(gameObject.transform.position.x, Screen.height*2, gameObject.transform.position.z));
			StartCoroutine(DisableAfterDelay(m_pauseHUD, 0.55f));
			ApplicationControlScript.mInstance.FadeInScreen();
		}
		
		parameters.Add("time", 0.75f);
		parameters.Add("islocal", false);
		parameters.Add("ignoretimescale", true);
		parameters.Add("easetype", iTween.EaseType.easeOutQuad);
		// Only this object's tween has a completion callback. The method name is passed as a
		// string, so renaming PauseAnimationComplete breaks the unlock.
		parameters.Add("oncomplete", "PauseAnimationComplete");
		parameters.Add("oncompletetarget", gameObject);
		iTween.MoveTo(gameObject, parameters);
		
		tutorialHUDParameters.Add("time", 0.75f);
		tutorialHUDParameters.Add("islocal", false);
		tutorialHUDParameters.Add("ignoretimescale", true);
		tutorialHUDParameters.Add("easetype", iTween.EaseType.easeOutQuad);
		iTween.MoveTo(m_tutorialHUD, tutorialHUDParameters);
		
		pauseHUDParameters.Add("time", 0.75f);
		pauseHUDParameters.Add("islocal", false);
		pauseHUDParameters.Add("ignoretimescale", true);
		pauseHUDParameters.Add("easetype", iTween.EaseType.easeOutQuad);
		iTween.MoveTo(m_pauseHUD, pauseHUDParameters);
	}
	
	/// <summary>
	/// Called by iTween when this HUD's pause slide finishes. It re-allows pause presses.
	/// </summary>
	public void PauseAnimationComplete()
	{
		m_pauseCurrentlyAnimating = false;
	}
	
	/// <summary>
	/// Waits in real time, which the time scale does not affect, until p_delay seconds have passed
	/// since m_pauseStartTime. It waits one more frame, then activates go and toggles the pause
	/// slide.
	/// </summary>
	IEnumerator EnableAfterDelay(GameObject go, float p_delay)
	{
		while(Time.realtimeSinceStartup - this.m_pauseStartTime < p_delay)
		{
			yield return null;
		}
		
		yield return null;
		
		go.SetActive(true);
		
		PauseButtonPressed();
	}
	
	IEnumerator DisableAfterDelay(GameObject go, float p_delay)
	{
		// WaitForSeconds counts scaled game time.
		yield return new WaitForSeconds(p_delay);
		go.SetActive(false);
	}
	
	/// <summary>
	/// Toggles the pause slide back before switching to level init. If a slide is still animating,
	/// PauseButtonPressed returns early, but the substate switch still happens.
	/// </summary>
	public void RestartButtonPressed()
	{
		if(GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
		{
			return;
		}
		
		PauseButtonPressed();
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_INIT, true);
	}
	
	/// <summary>
	/// Unlike restart, this switches substate without touching the pause slide.
	/// </summary>
	public void ExitToMenuButtonPressed()
	{
		if(GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
		{
			return;
		}
		
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_SWITCH_TO_MAIN_MENU, false);
	}
	
	
	// LIVES	
	public void UpdateLivesOnHUD()
	{
		if(m_liveDot2 == null)
		{
			SetupLivesDots();
		}
		
		int lives = GameplayManagerScript.mInstance.m_lives;
		
		if(lives == 5)
		{
			m_liveDot1.SetActive(true);
			m_liveDot2.SetActive(true);
			m_liveDot3.SetActive(true);
			m_liveDot4.SetActive(true);
			m_liveDot5.SetActive(false);
		}
		
		if(lives == 4)
		{
			m_liveDot1.SetActive(true);
			m_liveDot2.SetActive(true);
			m_liveDot3.SetActive(true);
			m_liveDot4.SetActive(false);
			m_liveDot5.SetActive(false);
		}
		
		if(lives == 3)
		{
			m_liveDot1.SetActive(true);
			m_liveDot2.SetActive(true);
			m_liveDot3.SetActive(false);
			m_liveDot4.SetActive(false);
			m_liveDot5.SetActive(false);
		}
		
		if(lives == 2)
		{
			m_liveDot1.SetActive(true);
			m_liveDot2.SetActive(false);
			m_liveDot3.SetActive(false);
			m_liveDot4.SetActive(false);
			m_liveDot5.SetActive(false);
		}
		
		if(lives == 1)
		{
			m_liveDot1.SetActive(false);
			m_liveDot2.SetActive(false);
			m_liveDot3.SetActive(false);
			m_liveDot4.SetActive(false);
			m_liveDot5.SetActive(false);
		}
		
		if(lives == 0)
		{
			m_liveDot1.SetActive(false);
			m_liveDot2.SetActive(false);
			m_liveDot3.SetActive(false);
			m_liveDot4.SetActive(false);
			m_liveDot5.SetActive(false);
		}
	}
	
	/// <summary>
	/// Makes four copies of the first dot under the same parent, stepped 30, 60, 90 and 120 world
	/// units to its left. The null check makes repeat calls do nothing. The final UpdateLivesOnHUD
	/// call does not come back here, because m_liveDot2 is already set.
	/// </summary>
	void SetupLivesDots()
	{
		if(m_liveDot2 != null)
		{
			return;
		}
		
		m_liveDot2 = Instantiate(m_liveDot1);
		m_liveDot3 = Instantiate(m_liveDot1);
		m_liveDot4 = Instantiate(m_liveDot1);
		m_liveDot5 = Instantiate(m_liveDot1);		
		
		m_liveDot2.transform.parent = m_liveDot1.transform.parent;
		m_liveDot3.transform.parent = m_liveDot1.transform.parent;
		m_liveDot4.transform.parent = m_liveDot1.transform.parent;
		m_liveDot5.transform.parent = m_liveDot1.transform.parent;
		
		// The world position is copied first so every offset below is measured from the original
		// dot.
		m_liveDot2.transform.position = m_liveDot1.transform.position;
		m_liveDot3.transform.position = m_liveDot1.transform.position;
		m_liveDot4.transform.position = m_liveDot1.transform.position;
		m_liveDot5.transform.position = m_liveDot1.transform.position;
		
		m_liveDot2.transform.Translate(-30, 0, 0, Space.World);
		m_liveDot3.transform.Translate(-60, 0, 0, Space.World);
		m_liveDot4.transform.Translate(-90, 0, 0, Space.World);
		m_liveDot5.transform.Translate(-120, 0, 0, Space.World);
		
		UpdateLivesOnHUD();
	}


	// SCORES
	public void UpdateScoreOnHUD(string p_label)
	{
		m_scoresLabel.GetComponent<tk2dTextMesh>().text = p_label;
	}
	
	
	// MULTIPLIER
	public void UpdateMultiplerOnHUD(string p_label, float p_progressBarValue)
	{
		// A null label leaves the current text, but the progress bar is always updated.
		if(p_label != null)
		{
			m_multiplerLabel.GetComponent<tk2dTextMesh>().text = p_label;
		}
		
		m_multiplerProgressBar.Value = p_progressBarValue;
	}
	
	
	// DEBUG
	public void OnFinishLevelDebugButtonPressed()
	{
		if(GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY)
		{
			return;
		}
		
		if(GameplayManagerScript.mInstance.IsPaused() == true)
		{
			return;
		}
		
		GameplaySubstatesManager.mInstance.SwitchGameplaySubstate(GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_LEVEL_FINISHED, false);
	}
}
