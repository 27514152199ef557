/*
 * Moves each ball rigidbody through three modes chosen in FixedUpdate: pinned above the pad before
 * launch, carried by a sticky pad, or moving freely. When free, the ball is held at a shared
 * target speed that grows every physics step, and active bonuses, bouncy walls and charge kicks
 * scale that speed. Collisions set one-shot flags that FixedUpdate turns into small pushes on the
 * next step, so near-axis bounces get steeper. Static fields are shared by every ball instance:
 * the pool, the learned speeds, the start-state flags and the captured initial scale, mass and
 * position. Start registers the ball and captures those values, Reset keeps only this ball, and
 * AddKickOutForce launches it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallControl : MonoBehaviour
{
	public GameObject m_speedDisplayObject;
	private Vector3 m_afterCollisionVelocity;
	/// <summary>
	/// Added to the captured initial z whenever the ball is placed on the pad, in Reset and in the
	/// pinned mode of FixedUpdate. LevelFinished and OnLevelWasLoaded set it back to 0.
	/// </summary>
	public static float s_restartBallZTranslate;
	/// <summary>
	/// Captured by the first Start that runs while this is still zero. Its y and z fix where the
	/// ball sits over the pad, while x follows the pad.
	/// </summary>
	public static Vector3 s_initialBallPosition;
	/// <summary>
	/// Counts consecutive bounces inside a correction band. Each count adds 0.175 to the corrective
	/// velocity change, so the third bounce in a row pushes by 0.525.
	/// </summary>
	private int m_bounceAngleCorrectionModifierX;
	private int m_bounceAngleCorrectionModifierZ;
	private float m_bounceAngleCorrectionBaseVal = 0.175f;
	/// <summary>
	/// Half-widths in degrees of the correction bands. X covers 80–100° from Vector3.back, which is
	/// mostly sideways motion. Z covers within 4° of 0° or 180°, which is nearly straight along z.
	/// </summary>
	private float m_bounceAngleCorrectionStartRadiusX = 10;
	private float m_bounceAngleCorrectionStartRadiusZ = 4;
	public GameObject m_pad;
	public GameObject m_gameplayManager;
	public GameObject m_lineRenderer;
	/// <summary>
	/// A bouncy wall starts the ball at 2.2 times its speed, and that boost fades linearly to none
	/// over 0.55 s.
	/// </summary>
	private float m_bouncyWallActionSpeedModifier = 2.2f;
	private float m_bouncyWallActionDuration = 0.55f;
	private bool m_bouncyWallActionActive;
	private float m_bouncyWallActionStartTime;
	/// <summary>
	/// The rigidbody mass is set to this while the bouncy-wall action runs, and
	/// StopBouncyWallAction sets it back to s_initialBallMass.
	/// </summary>
	private float m_bouncyWallBallMass = 350;
	/// <summary>
	/// One-shot flags set in OnCollisionEnter. FixedUpdate clears each one right after applying its
	/// push, so a collision pushes only once.
	/// </summary>
	private bool m_decreaseBouncingAngleX;
	private bool m_increaseBouncingAngleX;
	private bool m_decreaseBouncingAngleZ;
	private bool m_increaseBouncingAngleZ;
	public bool m_isSmallBall;
	public static bool s_isMagnetic;
    private Vector3 m_tempVector3;
    /// <summary>
    /// Number of ramp triggers the ball is inside. A counter rather than a bool keeps overlapping
    /// ramps correct, and OnTriggerExit clamps it at zero.
    /// </summary>
    private int m_collidingWithRampCounter;
    public bool m_stickyPadCatchedBall;
    /// <summary>
    /// Sticky-pad state. The ball copies the pad's per-step displacement, and the velocities saved
    /// on catch are restored on release.
    /// </summary>
    private Vector3 m_padDeltaPosition;
    private Vector3 m_previousPadPosition;
    private Vector3 m_velocityBeforeStickedToPad;
    private Vector3 m_angularVelocityBeforeStickedToPad;
    /// <summary>
    /// While true, FixedUpdate applies the fading speed boost and the same pull toward blocks that
    /// s_isMagnetic enables.
    /// </summary>
    private bool m_instantChargeKick;
    private float m_instantChargeActionSpeedModifier = 2.2f;
    private float m_instantChargeActionDuration = 1.5f;
    private float m_instantChargeActionStartTime;
    private float m_electricBallRadius = 4.5f;
    private float m_magneticForce = 5000;
    private float m_magneticForceRadius = 100f;
    /// <summary>
    /// Reused by the ramp raycast in FixedUpdate to find the surface below the ball.
    /// </summary>
    private RaycastHit hitInfo;

	/// <summary>
	/// Twelve trail variants cover plain or exploding, three sizes, and full or optimized.
	/// UpdateTrailBasedOnBallType leaves the renderers of exactly one of them enabled.
	/// </summary>
	public GameObject m_normalTrailFX;
	public GameObject m_bigTrailFX;
	public GameObject m_smallTrailFX;
	
	public GameObject m_exploding_normalTrailFX;
	public GameObject m_exploding_bigTrailFX;
	public GameObject m_exploding_smallTrailFX;
	
	public GameObject m_normalTrailFX_optimized;
	public GameObject m_bigTrailFX_optimized;
	public GameObject m_smallTrailFX_optimized;
	
	public GameObject m_exploding_normalTrailFX_optimized;
	public GameObject m_exploding_bigTrailFX_optimized;
	public GameObject m_exploding_smallTrailFX_optimized;
	
    public GameObject m_ballBounceFX;
    private float m_bounceFXInitTime;
    public GameObject m_ballInstantChargeFX;
    public GameObject m_sealGapDisableFX;
    private float m_sealGapDisableFXDuration = 0.25f;
    private float m_sealGapDisableFXInitTime;
    private float m_wallBounceFXDuration = 0.25f;
    /// <summary>
    /// Pool of wall-hit effects. The start times are static and are indexed in parallel with each
    /// ball's own array, and the array is sized from the first ball whose Start finds it missing or
    /// empty.
    /// </summary>
    public GameObject[] m_wallBounceFxsArray;
    private static float[] s_wallBounceFXsArrayInitTimes;
    public GameObject m_wallsFlashIgniter;
    /// <summary>
    /// Target speed magnitude shared by all balls. Zero means it has not been learned yet, and
    /// FixedUpdate learns it from the first launch.
    /// </summary>
    private static float s_desiredBallVelocityMagnitude = 0;
    private static float s_initialBallVelocityMagnitude = 0;
    /// <summary>
    /// Zero works as "not captured yet", so only the first Start after a load records the scale and
    /// mass.
    /// </summary>
    public static Vector3 s_initialBallScale = Vector3.zero;
	public static float s_initialBallMass = 0;
	private int m_floorLayerMask = 1 << 8;

	/// <summary>
	/// Set by the first real launch in AddKickOutForce and cleared by Reset and LevelFinished.
	/// </summary>
	private static bool s_isAnyBallStarted = false;
	/// <summary>
	/// While true, every ball is pinned above the pad in FixedUpdate and is not moved by physics.
	/// </summary>
	public static bool s_isInStickingToPadModeOnBallStart = true;

    /// <summary>
    /// Every ball adds itself here in Start, and Reset cuts the list back to one ball. Destroyed
    /// balls can leave entries that compare equal to null, so the static queries skip null entries.
    /// </summary>
    public static List<GameObject> s_ballsPool = null;

    /// <summary>
    /// Unity calls this after a level loads. It clears the scale, mass and z-offset captures so the
    /// next Start records them again. s_initialBallPosition is not cleared here, so the position
    /// captured earlier is kept.
    /// </summary>
    void OnLevelWasLoaded(int p_level)
	{
        s_initialBallScale = Vector3.zero;
        s_initialBallMass = 0;
        s_restartBallZTranslate = 0;
		m_decreaseBouncingAngleX = false;
        m_increaseBouncingAngleX = false;
        m_decreaseBouncingAngleZ = false;
        m_increaseBouncingAngleZ = false;
        m_tempVector3 = Vector3.zero;
        m_stickyPadCatchedBall = false;

        LevelFinished();
		
		// All twelve trail objects are activated so that UpdateTrailBasedOnBallType only has to
		// switch child renderers on and off.
		m_exploding_normalTrailFX.SetActive(true);
		m_exploding_bigTrailFX.SetActive(true);
		m_exploding_smallTrailFX.SetActive(true);

		m_normalTrailFX.SetActive(true);
		m_bigTrailFX.SetActive(true);
		m_smallTrailFX.SetActive(true);
		
		m_exploding_normalTrailFX_optimized.SetActive(true);
		m_exploding_bigTrailFX_optimized.SetActive(true);
		m_exploding_smallTrailFX_optimized.SetActive(true);
		
		m_normalTrailFX_optimized.SetActive(true);
		m_bigTrailFX_optimized.SetActive(true);
		m_smallTrailFX_optimized.SetActive(true);
	}

	/// <summary>
	/// Static, so it can be called without a ball instance. It returns the shared speed to "not
	/// learned" and puts every ball back into pinned-to-pad mode.
	/// </summary>
	public static void LevelFinished()
	{
		s_desiredBallVelocityMagnitude = 0;
		s_initialBallVelocityMagnitude = 0;
		s_isAnyBallStarted = false;
		s_isInStickingToPadModeOnBallStart = true;
		s_isMagnetic = false;
		s_restartBallZTranslate = 0;
	}

    void Start()
    {
        this.gameObject.SetActive(true);
        // Only the first ball to start records these values. Later balls keep them even if their
        // own scale or mass differs.
        if (s_initialBallScale == Vector3.zero)
        {
            s_initialBallScale = this.transform.localScale;
        }
		if (s_initialBallMass == 0)
		{
			s_initialBallMass = this.GetComponent<Rigidbody>().mass;
		}
        m_bounceFXInitTime = 0;
        // The pool is created lazily by the first ball and then shared.
        if (s_ballsPool == null)
        {
            s_ballsPool = new List<GameObject>();
        }
        s_ballsPool.Add(this.gameObject);
        if (s_initialBallPosition == Vector3.zero)
        {
            s_initialBallPosition = this.gameObject.transform.position;
        }
        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        m_bounceAngleCorrectionModifierX = 0;
        m_bounceAngleCorrectionModifierZ = 0;
        m_bouncyWallActionActive = false;
        m_decreaseBouncingAngleX = false;
        m_increaseBouncingAngleX = false;
        m_decreaseBouncingAngleZ = false;
        m_increaseBouncingAngleZ = false;
        m_isSmallBall = false;
        m_instantChargeKick = false;
        m_collidingWithRampCounter = 0;
        // The timing array is created once and shared by all balls, with every start time at 0 so
        // no effect looks recently started.
        if (s_wallBounceFXsArrayInitTimes == null ||
            s_wallBounceFXsArrayInitTimes.Length == 0)
        {
            s_wallBounceFXsArrayInitTimes = new float[m_wallBounceFxsArray.Length];

            for (int i = 0; i < s_wallBounceFXsArrayInitTimes.Length; ++i)
            {
                s_wallBounceFXsArrayInitTimes[i] = 0;
            }
        }
        StopTweens();
        UpdateTrailBasedOnBallType();
        // Passing false gives the normal collider radius of 0.5.
        UpdateCollidersBasedOnBallType(false);
        m_ballInstantChargeFX.SetActive(false);
        m_sealGapDisableFX.SetActive(false);
    }

    /// <summary>
    /// Destroys every other ball and leaves this one as the only pool entry. It then restores the
    /// captured mass and scale, zeroes motion, returns to pinned mode above the pad's x, and resets
    /// the speed according to p_resetOnNewLevel.
    /// </summary>
    public void Reset(bool p_resetOnNewLevel=true)
    {
		this.GetComponent<Rigidbody>().mass = s_initialBallMass;
        this.transform.localScale = s_initialBallScale;
        this.gameObject.SetActive(true);
        // Destroy does not change the list, so destroying while iterating is fine, and the list is
        // cleared afterwards.
        foreach (GameObject ball in s_ballsPool)
        {
            if (ball != this.gameObject)
            {
                Destroy(ball);
            }
        }
        s_ballsPool.Clear();
        s_ballsPool.Add(this.gameObject);
		this.GetComponent<Rigidbody>().mass = s_initialBallMass;
        this.transform.localScale = s_initialBallScale;
        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        m_bounceAngleCorrectionModifierX = 0;
        m_bounceAngleCorrectionModifierZ = 0;
        s_isAnyBallStarted = false;
        s_isInStickingToPadModeOnBallStart = true;
        ResetBallSpeed(p_resetOnNewLevel);
        m_bouncyWallActionActive = false;
        m_decreaseBouncingAngleX = false;
        m_increaseBouncingAngleX = false;
        m_decreaseBouncingAngleZ = false;
        m_increaseBouncingAngleZ = false;
        m_isSmallBall = false;
        // Same placement that FixedUpdate uses in pinned mode, so the ball does not jump on the
        // next step.
        this.transform.position = new Vector3(m_pad.transform.position.x,
                                              s_initialBallPosition.y,
                                              s_initialBallPosition.z + s_restartBallZTranslate);
        s_isMagnetic = false;
        m_stickyPadCatchedBall = false;
        m_instantChargeKick = false;
        m_collidingWithRampCounter = 0;
        UpdateTrailBasedOnBallType();
        UpdateCollidersBasedOnBallType(false);
        m_ballInstantChargeFX.SetActive(false);
    }

    /// <summary>
    /// Two cases. A ball held by the sticky pad gets back the velocities saved in
    /// StickyPadCatchedBall. Otherwise the ball is launched along +z with a velocity change of
    /// (s_initialBallForce + 500) / 1000, so a force of 1500 gives 2.
    /// </summary>
    public void AddKickOutForce()
    {
        if (m_stickyPadCatchedBall == true)
        {
            m_stickyPadCatchedBall = false;
            this.gameObject.GetComponent<Rigidbody>().velocity = m_velocityBeforeStickedToPad;
            this.gameObject.GetComponent<Rigidbody>().angularVelocity = m_angularVelocityBeforeStickedToPad;
        }
        else
        {
            this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            this.gameObject.GetComponent<Rigidbody>().AddForce(0, 0, ((LevelControl.s_initialBallForce + 500) / 1000), ForceMode.VelocityChange);
            s_isAnyBallStarted = true;
            // Leaving pinned mode lets FixedUpdate take the free-movement branch for all balls,
            // because this flag is static.
            s_isInStickingToPadModeOnBallStart = false;
        }
        m_gameplayManager.GetComponent<SoundsManager>().PlayBallReleaseSound();
    }

    /// <summary>
    /// With true, the target speed goes back to the learned initial speed, unless it is still 0 and
    /// so not learned yet. With false, half of the speed gained is kept: initial 20 and desired 30
    /// give 25.
    /// </summary>
    public void ResetBallSpeed(bool p_resetOnNewLevel)
    {
        if (p_resetOnNewLevel)
        {
            if (s_desiredBallVelocityMagnitude != 0)
            {
                s_desiredBallVelocityMagnitude = s_initialBallVelocityMagnitude;
            }
        }
        else
        {
            float diff = s_desiredBallVelocityMagnitude - s_initialBallVelocityMagnitude;
            s_desiredBallVelocityMagnitude = s_initialBallVelocityMagnitude + diff / 2;
        }
    }
	
	void Update()
    {
        if (m_speedDisplayObject.activeInHierarchy == true)
        {
            // Shows the target speed as a percentage of the initial speed plus the actual speed.
            // Target 30 and initial 20 show 150 %.
            m_speedDisplayObject.GetComponent<GUIText>().text = "Ball speed: " + (int)((s_desiredBallVelocityMagnitude / s_initialBallVelocityMagnitude) * 100) + " %, " +
                                                           this.gameObject.GetComponent<Rigidbody>().velocity.magnitude + " m/s";
        }
        if (m_sealGapDisableFX.activeInHierarchy == true)
        {
            // The seal-gap effect hides itself 0.25 s after OnCollisionEnter set its start time.
            if (Time.time - m_sealGapDisableFXInitTime >= m_sealGapDisableFXDuration)
            {
                m_sealGapDisableFX.SetActive(false);
            }
        }
        // A ball that left the area is deactivated, which also stops its own Update. A life is
        // lost only when no active ball remains in the pool.
        if (IsOutsideGameplayArea() == true)
        {
            m_gameplayManager.GetComponent<SoundsManager>().PlayBallLoseSound();
            this.gameObject.SetActive(false);
            if (GetActiveBallsCount() <= 0)
            {
                GameplayManagerScript.mInstance.LiveLost();
            }
        }
        for (int i = 0; i < m_wallBounceFxsArray.Length; ++i)
        {
            if (m_wallBounceFxsArray[i].activeInHierarchy == true)
            {
                // Each active wall-hit effect hides 0.25 s after the start time stored for its
                // slot.
                if (Time.time - s_wallBounceFXsArrayInitTimes[i] >= m_wallBounceFXDuration)
                {
                    m_wallBounceFxsArray[i].SetActive(false);
                }
            }
        }
    }
	
	/// <summary>
	/// First picks one of three modes: pinned to the pad, carried by the sticky pad, or free. After
	/// that, in every mode, it grows the shared speed, applies pending bounce corrections, pulls
	/// toward blocks when magnetic or charged, and runs the electric-ball zapping.
	/// </summary>
	void FixedUpdate()
	{
		if (s_isInStickingToPadModeOnBallStart)
        {
            // Follows the pad's x every step, with y and z fixed to the captured start point plus
            // the restart offset.
            this.transform.position = new Vector3(m_pad.transform.position.x,
                                                        s_initialBallPosition.y,
                                                        s_initialBallPosition.z + s_restartBallZTranslate);
        }
        else if (m_stickyPadCatchedBall == true)
        {
            // The ball moves by the pad's displacement since the last step, so it keeps the offset
            // it had when caught. Once the sticky-pad bonus is no longer active, it is released
            // with its saved velocity.
            m_padDeltaPosition = m_pad.transform.position - m_previousPadPosition;
            m_previousPadPosition = m_pad.transform.position;
            this.transform.position += m_padDeltaPosition;
            this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            if (GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD) == false)
            {
                AddKickOutForce();
            }
        }
        else
        {
            // A ball whose velocity has only a y part, with x and z exactly zero, is lifted 0.3
            // and given velocity (1, 1, 1) so it starts moving across the plane again.
            if (this.gameObject.GetComponent<Rigidbody>().velocity.y != 0)
            {
                if (this.gameObject.GetComponent<Rigidbody>().velocity.x == 0)
                {
                    if (this.gameObject.GetComponent<Rigidbody>().velocity.z == 0)
                    {
                        Debug.Log("brown fixing");
                        this.transform.Translate(0, 0.3f, 0,  Space.World);
                        this.GetComponent<Rigidbody>().velocity = Vector3.one;
                    }
                }
            }
            // Away from ramps, upward velocity is removed so the ball stays on the play plane.
            if (this.gameObject.GetComponent<Rigidbody>().velocity.y > 0 &&
                m_collidingWithRampCounter == 0)
            {
                m_tempVector3 = this.gameObject.GetComponent<Rigidbody>().velocity;
                m_tempVector3.y = 0;
                this.gameObject.GetComponent<Rigidbody>().velocity = m_tempVector3;
            }
            else if (m_collidingWithRampCounter > 0)
            {
                // On a ramp, the ball is snapped onto the surface hit straight below it, plus half
                // its collider height, and its vertical velocity is removed.
                if (Physics.Raycast(this.transform.position, Vector3.down, out hitInfo))
                {
                    m_tempVector3.x = this.transform.position.x;
                    m_tempVector3.y = hitInfo.point.y + this.transform.GetComponent<Collider>().bounds.size.y / 2;
                    m_tempVector3.z = this.transform.position.z;
                    this.transform.position = m_tempVector3;
                    m_tempVector3 = this.gameObject.GetComponent<Rigidbody>().velocity;
                    m_tempVector3.y = 0;
                    this.gameObject.GetComponent<Rigidbody>().velocity = m_tempVector3;
                }
            }
            // The speed is learned once: the first free step with z velocity above 4 while the
            // target is 0 records the current magnitude as both the target and the 100 %
            // reference.
            if (this.gameObject.GetComponent<Rigidbody>().velocity.z > 4 &&
                s_desiredBallVelocityMagnitude == 0)
            {
                s_desiredBallVelocityMagnitude = this.gameObject.GetComponent<Rigidbody>().velocity.magnitude;
                s_initialBallVelocityMagnitude = this.gameObject.GetComponent<Rigidbody>().velocity.magnitude;
            }
            else if (this.GetComponent<Rigidbody>().velocity.magnitude != s_desiredBallVelocityMagnitude)
            {
                if (s_desiredBallVelocityMagnitude != 0)
                {
                    if (this.GetComponent<Rigidbody>().velocity.magnitude != 0)
                    {
                        this.GetComponent<Rigidbody>().velocity = this.GetComponent<Rigidbody>().velocity.normalized * s_desiredBallVelocityMagnitude;
                    }
                }
                if (m_bouncyWallActionActive == true)
                {
                    // The factor is v·2.2m + v·(1−m) = v·(1 + 1.2m), where m falls from 1 to 0
                    // over 0.55 s. That gives 2.2× at the start, 1.6× at 0.275 s and 1× at the
                    // end, and then the action stops and the mass is restored.
                    float timeSpent = (Time.time - m_bouncyWallActionStartTime);
                    float speedModifier = (m_bouncyWallActionDuration - timeSpent) / m_bouncyWallActionDuration;
                    if (speedModifier < 0)
                    {
                        speedModifier = 0;
                    }
                    this.GetComponent<Rigidbody>().velocity = this.GetComponent<Rigidbody>().velocity * (m_bouncyWallActionSpeedModifier * speedModifier) +
                                                              this.GetComponent<Rigidbody>().velocity * (1 - speedModifier);
                    if (timeSpent >= m_bouncyWallActionDuration)
                    {
                        StopBouncyWallAction();
                    }
                }
                if (m_instantChargeKick == true)
                {
                    // Same fading formula over 1.5 s: 1.6× at 0.75 s, then StopInstantChargeAction
                    // runs once the time has passed.
                    float timeSpent = (Time.time - m_instantChargeActionStartTime);
                    float speedModifier = (m_instantChargeActionDuration - timeSpent) / m_instantChargeActionDuration;
                    if (speedModifier < 0)
                    {
                        speedModifier = 0;
                    }
                    this.GetComponent<Rigidbody>().velocity = this.GetComponent<Rigidbody>().velocity * (m_instantChargeActionSpeedModifier * speedModifier) +
                                                              this.GetComponent<Rigidbody>().velocity * (1 - speedModifier);
                    if (timeSpent >= m_instantChargeActionDuration)
                    {
                        StopInstantChargeAction();
                    }
                }
                // These multipliers stack: small ball plus fast ball gives 1.3 × 1.3 = 1.69 times
                // the target.
                if (m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_SMALL_BALL) == true)
                {
                    this.GetComponent<Rigidbody>().velocity *= 1.3f;
                }
                if (m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_SLOW_BALL_DONT_USE_ME) == true)
                {
                    this.GetComponent<Rigidbody>().velocity *= 0.75f;
                }
                if (m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_FAST_BALL) == true)
                {
                    this.GetComponent<Rigidbody>().velocity *= 1.3f;
                }
                if (m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_DRUNK_BALL) == true)
                {
                    // The integer Random.Range excludes its upper bound, so each random x and z
                    // change runs from −2.0 to 1.8 in steps of 0.2.
                    this.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-10, 10) / 5f, 0, Random.Range(-10, 10) / 5f), ForceMode.VelocityChange);
                }
                if (m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_MULTI_BALL_MINI) == true)
                {
                    this.GetComponent<Rigidbody>().velocity *= 1.25f;
                }
            }
        }
        // The shared target grows by initial × factor on each step where this ball has any z
        // velocity. Every ball adds to it, so two moving balls double the growth. For example,
        // with initial 20 and factor 0.0005 the target rises by 0.01 per step.
        if (this.GetComponent<Rigidbody>().velocity.z != 0)
        {
            s_desiredBallVelocityMagnitude += s_initialBallVelocityMagnitude * LevelControl.s_ballForceIncreasingFactor;
        }
        // An X-band bounce gets a push along z in the direction of its existing z motion. At 85°
        // the z velocity is negative and the push is −z, which steepens the bounce. A Z-band
        // bounce gets a push along x of 0.175 times its streak count.
        if (m_decreaseBouncingAngleX == true)
        {
            this.GetComponent<Rigidbody>().AddForce(0, 0, -(m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierX), ForceMode.VelocityChange);
            m_decreaseBouncingAngleX = false;
        }
        if (m_increaseBouncingAngleX == true)
        {
            this.GetComponent<Rigidbody>().AddForce(0, 0, (m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierX), ForceMode.VelocityChange);
            m_increaseBouncingAngleX = false;
        }
        if (m_decreaseBouncingAngleZ == true)
        {
            this.GetComponent<Rigidbody>().AddForce((m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierZ), 0, 0, ForceMode.VelocityChange);
            m_decreaseBouncingAngleZ = false;
        }
        if (m_increaseBouncingAngleZ == true)
        {
            this.GetComponent<Rigidbody>().AddForce(-(m_bounceAngleCorrectionBaseVal * m_bounceAngleCorrectionModifierZ), 0, 0, ForceMode.VelocityChange);
            m_increaseBouncingAngleZ = false;
        }
        if (s_isMagnetic == true || m_instantChargeKick == true)
        {
            GameObject closestBlock = null;
            float distanceToBlock;
            // Any real block distance is below this starting value, so the first block that passes
            // the tests replaces it.
            float closestDistanceToBlock = 99999;
            // find closest block
            foreach (GameObject block in LevelControl.s_blocksPool)
            {
                // Only live, enabled, non-concrete blocks count, and only if they are within 2
                // units in height or at least 4 units tall.
                if(block.activeInHierarchy == true &&
                   block.GetComponent<BlockControl>().m_blockEnergy > 0 &&
                   block.GetComponent<BlockControl>().m_isEnabled &&
                   block.GetComponent<BlockControl>().GetBlockType() != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE &&
                   (Mathf.Abs(this.transform.position.y - block.transform.position.y) <= 2 || block.GetComponent<Collider>().bounds.size.y >= 4))
                 {
                    distanceToBlock = Vector3.Distance(this.transform.position, block.transform.position);
                    if (distanceToBlock < closestDistanceToBlock)
                    {
                        closestDistanceToBlock = distanceToBlock;
                        closestBlock = block;
                    }
                 }
            }
            // is it in radius? yes -> do magnetic force !
            if (closestBlock != null && closestDistanceToBlock < m_magneticForceRadius)
            {
                // The negative explosion force pulls the ball toward the block, stronger the
                // closer it is. At distance 40 with mass 1: 5000 × 60 / 100 / 1.5 × 1 / 20 = 100.
                this.GetComponent<Rigidbody>().AddExplosionForce(-1 * m_magneticForce * (m_magneticForceRadius - closestDistanceToBlock) / m_magneticForceRadius / 1.5f * this.GetComponent<Rigidbody>().mass / 20,
                                                    closestBlock.transform.position,
                                                    m_magneticForceRadius);
            }
        }
        if (GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_ELECTRIC_BALL) == true)
        {
            Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, m_electricBallRadius);
            // Every physics step, the line's 20 points collapse onto the ball and get random
            // widths, so the LineRenderer needs at least 20 positions.
            for (int i = 0; i < 20; ++i)
            {
                m_lineRenderer.GetComponent<LineRenderer>().SetPosition(i, this.gameObject.transform.position);
                m_lineRenderer.GetComponent<LineRenderer>().SetWidth(Random.Range(0, 200) / 100f, Random.Range(0, 200) / 100f);
            }
            bool lineRendereractive = false;
            int lineRendererDestinationIndex = 0;
            int currentDestroyedBlocksCount = 0;
            // Each non-concrete Block-tagged collider within 4.5 units is hit on every step it
            // stays in range, and it gets a line point at an even index. Points go at 2, 4, …, 18,
            // and the tenth block wraps back to 2.
            foreach (Collider hitCollider in hitColliders)
            {
                if (hitCollider.gameObject.tag.Contains("Block") &&
						hitCollider.gameObject.GetComponent<BlockControl>().GetBlockType() != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE)
                {
                    lineRendereractive = true;
                    lineRendererDestinationIndex += 2;
                    ++currentDestroyedBlocksCount;
                    if (lineRendererDestinationIndex >= 20)
                    {
                        lineRendererDestinationIndex = 2;
                    }
                    m_lineRenderer.GetComponent<LineRenderer>().SetPosition(lineRendererDestinationIndex, hitCollider.gameObject.transform.position);
                    hitCollider.gameObject.GetComponent<BlockControl>().BlockHitted(false, gameObject);
                }
            }
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().UpdateElectricBallSound(currentDestroyedBlocksCount);
			// The line is shown when something is hit. It stays active, even in steps with no
			// hits, until the electric bonus ends.
			if (lineRendereractive == true)
            {
                if (m_lineRenderer.activeInHierarchy == false)
                {
                    // activate line renderer if something is destroyed !
                    m_lineRenderer.SetActive(true);
                }
            }
        }
        else
        {
            if (m_lineRenderer.activeInHierarchy == true)
            {
                m_lineRenderer.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Saves the motion to restore on release and seeds the previous pad position, so the first
    /// carried step moves the ball by zero.
    /// </summary>
    public void StickyPadCatchedBall()
    {
        m_velocityBeforeStickedToPad = this.gameObject.GetComponent<Rigidbody>().velocity;
        m_angularVelocityBeforeStickedToPad = this.gameObject.GetComponent<Rigidbody>().angularVelocity;
        m_stickyPadCatchedBall = true;
        m_padDeltaPosition = m_pad.transform.position;
        m_previousPadPosition = m_pad.transform.position;
    }

    /// <summary>
    /// Only sets the flag. Unlike StartInstantChargeAction, it leaves the mass and the boost start
    /// time unchanged.
    /// </summary>
    public void InstantChargeKick()
    {
        m_instantChargeKick = true;
    }

    public void StopTweens()
    {
        iTween.Stop(m_wallsFlashIgniter);
    }
	
	/// <summary>
	/// Does four things: restarts the bounce effect, places a wall-hit effect (quality above 1),
	/// plays sounds by tag, and updates the bounce-correction streaks and flags that the next
	/// FixedUpdate consumes.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
        if (collision.gameObject.tag.CompareTo("border") == 0 ||
            collision.gameObject.tag.CompareTo("bouncyWall") == 0 ||
            collision.gameObject.tag.CompareTo("SealGapObject") == 0 ||
            collision.gameObject.tag.CompareTo("destroyableBlock") == 0)
        {
            m_bounceFXInitTime = Time.time;
            if (m_ballBounceFX != null)
            {
                // Deactivating first makes the effect get re-enabled even when it is already
                // showing.
                if (m_ballBounceFX.activeInHierarchy == true)
                {
                    m_ballBounceFX.SetActive(false);
                }
                m_ballBounceFX.SetActive(true);
            }
        }
        if (ApplicationInitialSetup.s_qualitySettings > 1)
        {
            if (collision.gameObject.tag.CompareTo("border") == 0 ||
                (collision.gameObject.tag.Contains("Block") &&
                 collision.gameObject.GetComponent<BlockControl>().GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE))
            {
                // Takes the first inactive slot. If every slot is busy, slot 0 is reused and
                // restarted.
                int smallestBallFXIndex = 0;
                for (int i = 0; i < m_wallBounceFxsArray.Length; ++i)
                {
                    if (m_wallBounceFxsArray[i].activeInHierarchy == false)
                    {
                        smallestBallFXIndex = i;
                        break;
                    }
                }
                s_wallBounceFXsArrayInitTimes[smallestBallFXIndex] = Time.time;
                m_wallBounceFxsArray[smallestBallFXIndex].SetActive(true);
                // Placed at the first contact point, moved 0.2 along the collision's relative
                // velocity direction, then lifted 0.5.
                Vector3 fxPosition = collision.contacts[0].point;
                fxPosition += (collision.relativeVelocity.normalized * 0.2f);
                m_wallBounceFxsArray[smallestBallFXIndex].transform.position = fxPosition;
                m_wallBounceFxsArray[smallestBallFXIndex].transform.Translate(0, 0.5f, 0);
                Vector3 contactDirection = collision.contacts[0].point - this.gameObject.transform.position;
                m_wallBounceFxsArray[smallestBallFXIndex].transform.rotation = Quaternion.identity;
                // Faces the effect by the dominant horizontal axis from the ball to the contact:
                // yaw 90 for −x, 270 for +x, 180 for +z and 0 for −z. The 360° about x is a full
                // turn and changes nothing.
                if (Mathf.Abs(contactDirection.x) > Mathf.Abs(contactDirection.z))
                {
                    if(contactDirection.x < 0)
                    {
                        m_wallBounceFxsArray[smallestBallFXIndex].transform.Rotate(360, 90, 0);
                    }
                    else
                    {
                        m_wallBounceFxsArray[smallestBallFXIndex].transform.Rotate(360, 270, 0);
                    }
                }
                else
                {
                    if (contactDirection.z > 0)
                    {
                        m_wallBounceFxsArray[smallestBallFXIndex].transform.Rotate(360, 180, 0);
                        // opacny
                   }
                    else
                    {
                        m_wallBounceFxsArray[smallestBallFXIndex].transform.Rotate(360, 0, 0);
                    }
                }
            }
        }
		if (collision.gameObject.tag == "border")
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBorderHitSound(this.transform.position);
		}
		if (collision.gameObject.tag.Contains("Block") &&
            collision.gameObject.GetComponent<BlockControl>().GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE)
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayFrozenBlockHitSound(this.transform.position);
		}
		if (collision.gameObject.tag == "bouncyWall")
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBouncyWallInitSound(this.transform.position);
		}
		if (collision.gameObject.tag == "concreteBlock")
		{
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayConcreteBlockHitSound(this.transform.position);
		}
        // The time is recorded so Update can hide the effect after 0.25 s, and then both managers
        // are told the seal gap was hit.
        if (collision.gameObject.tag == "SealGapObject")
        {
            m_sealGapDisableFX.SetActive(true);
            m_sealGapDisableFXInitTime = Time.time;
            m_gameplayManager.GetComponent<BonusControl>().SealGapHitted();
            GameplayManagerScript.mInstance.SealGapDeactivated();
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlaySealGapHitSound(this.transform.position);
        }  
        else if (collision.gameObject.tag == "border" ||
                 collision.gameObject.tag.Contains("bouncyWall") ||
                 collision.gameObject.tag == "switch" ||
                (collision.gameObject.tag.Contains("Block") &&
                collision.gameObject.GetComponent<BlockControl>().GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE))
        {
            // Vector3.Angle gives 0–180°. At 85° a third straight hit makes the X modifier 3 and
            // sets the decrease flag, and a bounce outside both bands clears both streaks.
            float bounceAngle = Vector3.Angle(Vector3.back, this.GetComponent<Rigidbody>().velocity);
            if (bounceAngle > (90 - m_bounceAngleCorrectionStartRadiusX) &&
                bounceAngle < (90 + m_bounceAngleCorrectionStartRadiusX))
            {
                ++m_bounceAngleCorrectionModifierX;
                if (bounceAngle < 90)
                {
                    m_decreaseBouncingAngleX = true;
                }
                else
                {
                    m_increaseBouncingAngleX = true;
                }
                // A streak on one axis resets the other, so only same-band bounces in a row build
                // up the push.
                m_bounceAngleCorrectionModifierZ = 0;
            }
            else if ((bounceAngle > (-m_bounceAngleCorrectionStartRadiusZ) &&
                 bounceAngle < (m_bounceAngleCorrectionStartRadiusZ)) ||
                (bounceAngle > (180 - m_bounceAngleCorrectionStartRadiusZ) &&
                 bounceAngle < (180 + m_bounceAngleCorrectionStartRadiusZ)))
            {
                ++m_bounceAngleCorrectionModifierZ;
                if (bounceAngle < 0 ||
                    bounceAngle > 180)
                {
                    m_decreaseBouncingAngleZ = true;
                }
                else
                {
                    m_increaseBouncingAngleZ = true;
                }
                m_bounceAngleCorrectionModifierX = 0;
            }
            else
            {
                m_bounceAngleCorrectionModifierX = 0;
                m_bounceAngleCorrectionModifierZ = 0;
            }
        }
        else if (collision.gameObject.tag != "floor")
        {
            m_bounceAngleCorrectionModifierX = 0;
            m_bounceAngleCorrectionModifierZ = 0;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Every trigger the ball enters is passed to each ScriptedActionController under the
        // current level layout, and those controllers are looked up again on each entry.
        ScriptedActionController[] actionControllers = GameplayManagerScript.mInstance.m_currentLevelLayout.GetComponentsInChildren<ScriptedActionController>();
        foreach(ScriptedActionController control in actionControllers)
        {
            control.TriggerEnter(collider.gameObject);
        }
        if (collider.gameObject.tag.Contains("Ramp"))
        {
            ++m_collidingWithRampCounter;
        }
		// Pad triggers restart the bounce effect the same way collisions do.
		if (collider.gameObject.tag.Contains("pad_"))
        {
			m_bounceFXInitTime = Time.time;
            if (m_ballBounceFX != null)
            {
                if (m_ballBounceFX.activeInHierarchy == true)
                {
                    m_ballBounceFX.SetActive(false);
                }
                m_ballBounceFX.SetActive(true);
            }
        }
	}

	void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag.Contains("Ramp"))
        {
            --m_collidingWithRampCounter;
            // The clamp keeps an exit with no matching entry from pushing the count below zero,
            // which would break the ramp check in FixedUpdate.
            if (m_collidingWithRampCounter < 0)
            {
                m_collidingWithRampCounter = 0;
            }
        }
    }

    /// <summary>
    /// A ball counts as active exactly when it is not outside the play area. Whether its GameObject
    /// is active is checked separately by the callers.
    /// </summary>
    public bool IsBallActive()
    {
        if (IsOutsideGameplayArea() == true)
        {
            return false;
        }
        return true;
    }

    public void StartBouncyWallAction()
    {
        m_bouncyWallActionActive = true;
        // The start time drives the fade in FixedUpdate. Stopping restores s_initialBallMass, not
        // whatever mass the ball had before.
        this.gameObject.GetComponent<Rigidbody>().mass = m_bouncyWallBallMass;
        m_bouncyWallActionStartTime = Time.time;
    }

    public void StopBouncyWallAction()
    {
        m_bouncyWallActionActive = false;
        this.gameObject.GetComponent<Rigidbody>().mass = s_initialBallMass;
    }

    public void StartInstantChargeAction()
    {
        m_instantChargeKick = true;
        // Ten times the captured initial mass while charged, and StopInstantChargeAction restores
        // it.
        this.gameObject.GetComponent<Rigidbody>().mass = s_initialBallMass * 10;
        m_instantChargeActionStartTime = Time.time;
    }

    public void StopInstantChargeAction()
    {
        m_instantChargeKick = false;
        this.gameObject.GetComponent<Rigidbody>().mass = s_initialBallMass;
    }

    public bool IsBouncyWallActionActive()
    {
        return m_bouncyWallActionActive;
    }

    /// <summary>
    /// Returns the first pool entry, in insertion order, that exists, is active and is inside the
    /// area, or null when there is none.
    /// </summary>
    public static GameObject GetFirstActiveBall()
    {
        foreach (GameObject ball in s_ballsPool)
        {
            if (ball != null)
            {
                if (ball.activeInHierarchy == true &&
                    ball.GetComponent<BallControl>().IsBallActive() == true)
                {
                    return ball;
                }
            }
        }
        return null;
    }

    public static int GetActiveBallsCount()
    {
        int counter = 0;

        foreach (GameObject ball in s_ballsPool)
        {
            if (ball != null)
            {
                if (ball.activeInHierarchy == true &&
                    ball.GetComponent<BallControl>().IsBallActive() == true)
                {
                    ++counter;
                }
            }
        }
        return counter;
    }
	
	/// <summary>
	/// Counts like GetActiveBallsCount but also requires m_isSmallBall, which Start and Reset set
	/// to false.
	/// </summary>
	public static int GetActiveMiniBallsCount()
    {
        int counter = 0;

        foreach (GameObject ball in s_ballsPool)
        {
            if (ball != null)
            {
                if (ball.activeInHierarchy == true &&
                    ball.GetComponent<BallControl>().IsBallActive() == true &&
					ball.GetComponent<BallControl>().m_isSmallBall)
                {
                    ++counter;
                }
            }
        }
        return counter;
    }

    public static bool IsAnyBallStarter()
    {
		return s_isAnyBallStarted;
    }

    /// <summary>
    /// True when some active ball inside the area has non-zero z velocity. Motion only along x or y
    /// does not count.
    /// </summary>
    public static bool InAnyBallInRealMove()
    {
        foreach (GameObject ball in s_ballsPool)
        {
            if (ball != null)
            {
                if (ball.activeInHierarchy == true &&
                    ball.GetComponent<BallControl>().IsBallActive() == true)
                {
                    Vector3 v = ball.GetComponent<Rigidbody>().velocity;
                    if (v.z != 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public static void SetMagnetic(bool p_enabled)
    {
        s_isMagnetic = p_enabled;
    }
	
	/// <summary>
	/// First disables the particle renderers under all twelve trail objects, then enables one set.
	/// The size comes from localScale.x (exactly 1 or forced gives normal, above 1 big, below 1
	/// small), the exploding bonus picks the exploding set, and low or medium quality picks the
	/// optimized set. A 0.5 scale with the exploding bonus on high quality gives
	/// m_exploding_smallTrailFX.
	/// </summary>
	public void UpdateTrailBasedOnBallType(bool p_forceToNormalSize = false)
	{
		foreach (Transform child in m_exploding_normalTrailFX.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_exploding_bigTrailFX.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_exploding_smallTrailFX.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		
		foreach (Transform child in m_normalTrailFX.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_bigTrailFX.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_smallTrailFX.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		
		foreach (Transform child in m_exploding_normalTrailFX_optimized.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_exploding_bigTrailFX_optimized.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_exploding_smallTrailFX_optimized.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		
		foreach (Transform child in m_normalTrailFX_optimized.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_bigTrailFX_optimized.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		foreach (Transform child in m_smallTrailFX_optimized.transform)
        {
			child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
		}
		
		// This is an exact float comparison, so a scale of 1.0001 falls into the big branch.
		if(this.gameObject.transform.localScale.x == 1 || p_forceToNormalSize == true)
		{
			if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
				{
					m_exploding_normalTrailFX_optimized.SetActive(true);
					foreach (Transform child in m_exploding_normalTrailFX_optimized.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
				else
				{
					m_exploding_normalTrailFX.SetActive(true);
					foreach (Transform child in m_exploding_normalTrailFX.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
			}
			else
			{
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
				{
					m_normalTrailFX_optimized.SetActive(true);
					foreach (Transform child in m_normalTrailFX_optimized.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
				else
				{
					m_normalTrailFX.SetActive(true);
					foreach (Transform child in m_normalTrailFX.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
			}
		}
		else if(this.gameObject.transform.localScale.x > 1)
		{
			if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
				{
					m_exploding_bigTrailFX_optimized.SetActive(true);
					foreach (Transform child in m_exploding_bigTrailFX_optimized.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
				else
				{
					m_exploding_bigTrailFX.SetActive(true);
					foreach (Transform child in m_exploding_bigTrailFX.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
			}
			else
			{
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
				{
					m_bigTrailFX_optimized.SetActive(true);
					foreach (Transform child in m_bigTrailFX_optimized.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
				else
				{
					m_bigTrailFX.SetActive(true);
					foreach (Transform child in m_bigTrailFX.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
			}
		}
		else if(this.gameObject.transform.localScale.x < 1)
		{
			if(m_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
				{
					m_exploding_smallTrailFX_optimized.SetActive(true);
					foreach (Transform child in m_exploding_smallTrailFX_optimized.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
				else
				{
					m_exploding_smallTrailFX.SetActive(true);
					foreach (Transform child in m_exploding_smallTrailFX.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
			}
			else
			{
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
				{
					m_smallTrailFX_optimized.SetActive(true);
					foreach (Transform child in m_smallTrailFX_optimized.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
				else
				{
					m_smallTrailFX.SetActive(true);
					foreach (Transform child in m_smallTrailFX.transform)
			        {
						child.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = true;
					}
				}
			}
		}
	}

    /// <summary>
    /// True gives radius 1 and false gives 0.5, and Start and Reset pass false.
    /// </summary>
    public void UpdateCollidersBasedOnBallType(bool p_setSmalLBallCollider)
    {
        if (p_setSmalLBallCollider)
        {
            this.gameObject.GetComponent<SphereCollider>().radius = 1f;
        }
        else
        {
            this.gameObject.GetComponent<SphereCollider>().radius = 0.5f;
        }
    }

    /// <summary>
    /// The ball is outside when its bounding box overlaps any level boundary collider except the
    /// bottom one, or when it falls below y = −15. Update calls this every frame, and each pool
    /// query calls it once per ball.
    /// </summary>
    bool IsOutsideGameplayArea()
    {
        GameObject[] bounds = m_gameplayManager.GetComponent<LevelControl>().GetLevelBoundsColliders_withoutBottomCollider().ToArray();
        foreach (GameObject go in bounds)
        {
            Bounds b = go.GetComponent<Collider>().bounds;
            if (b.Intersects(this.gameObject.GetComponent<Collider>().bounds) == true)
            {
                return true;
            }
        }
        if (this.gameObject.transform.position.y < -15)
        {
            return true;
        }
        return false;
    }
}
