/*
 * Drives one breakable block in a Unity scene: its type, energy, look, physics constraints, hits,
 * explosions and removal. Start finds the effect pools under GameplayManager once and keeps them
 * in static fields shared by every block, then applies the block type and records the starting
 * energy. Collisions and chained explosions call BlockHitted, which lowers energy and updates the
 * multiplier bar; when energy runs out it calls InitBlockDestruction. That call only starts a 0.1
 * second flash. Update later disables the block, and a coroutine deactivates it two seconds after
 * that.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class BlockControl : MonoBehaviour {
	
	public blockTypesEnum m_blockType;
	/// <summary>
	/// The type picks the material and Rigidbody constraints in SetBlockType and how BlockHitted
	/// and InitBlockDestruction react. BLOCK_TYPE_UNDEFINED matches no branch, so the material and
	/// constraints stay as they are.
	/// </summary>
	public enum blockTypesEnum
	{
		BLOCK_TYPE_UNDEFINED,
		BLOCK_TYPE_DESTROYABLE,
		BLOCK_TYPE_DESTROYABLE_EXPLODING,
		BLOCK_TYPE_CONCRETE,
		BLOCK_TYPE_INVISIBLE,
		BLOCK_TYPE_DESTROYABLE_NOT_MOVABLE
	}
	
	public float m_blockEnergy;
	/// <summary>
	/// Copied from m_blockEnergy at the end of Start and never lowered, so InitBlockDestruction can
	/// score a block by its full starting energy after hits have used it up.
	/// </summary>
	private float m_initialBlockEnergy;
	public float m_explosionRadius = 6.0f;
	public float m_explosionForce = 40000.0f;
	private float m_miniExplosionRadius = 4.0f;
	private float m_miniExplosionForce = 45000.0f;
	
	/// <summary>
	/// Shared by all blocks and filled only by the first block that runs Start in play mode; the
	/// _optimized pools are used only at QUALITY_LOW.
	/// </summary>
	private static GameObject s_destroyParticlesPool = null;
	private static GameObject s_explosionParticlesPool = null;
	private static GameObject s_smallExplosionParticlesPool = null;
	
	private static GameObject s_destroyParticlesPool_optimized = null;
	private static GameObject s_explosionParticlesPool_optimized = null;
	private static GameObject s_smallExplosionParticlesPool_optimized = null;
	
	/// <summary>
	/// Set by the first BlockHittedAfterDelay request and reset only in Start, so chained
	/// explosions queue at most one delayed hit on this block.
	/// </summary>
	private bool m_waitingForExplosion;
	
	private static GameObject s_gameplayManager = null;
	
	public Material m_destroyableBlockMaterial = null;
	public Material m_destroyableBlockMaterial_optimized = null;
	public Material m_destroyableHittedBlockMaterial = null;
	public Material m_destroyableHittedBlockMaterial_optimized = null;
	public Material m_destroyableExplodingBlockMaterial = null;
	public Material m_frozenBlockMaterial = null;
	public Material m_hitBlockMaterial = null;
	private Material m_materialBeforeFreezing = null;
	
	public bool m_isEnabled;
	/// <summary>
	/// Gives each block a distinct index in Start order; ResetLevel sets it back to zero.
	/// </summary>
	private static int s_blockIndexCounter;
	public bool m_isInGameplay = true;
	private int m_blockIndex;
	/// <summary>
	/// Counts frames so each block runs the costly bounds test only on the frame that matches its
	/// index, which spreads the tests across frames.
	/// </summary>
	private int m_frameCounter;
	private bool m_changeMaterialToDamaged;
	private bool m_disableBlockAfterFlash;
	private float m_hitMaterialActivationTime;
	private float m_lastColorSwitchTime;
	private Color m_newOutlineColor;
	private Color m_middleOutlineColor;
	/// <summary>
	/// When false, SetBlockType leaves the Rigidbody constraints as they were set on the object.
	/// </summary>
	public bool m_resetRigidbodyConstraints = true;
	
	public AudioSource m_hitSfx;
	
	private void Start() {
		
		// The s_gameplayManager null check makes only the first block do the child-name search; in
		// edit mode it is skipped, and the pools stay null.
		if(Application.isPlaying && s_gameplayManager == null)
		{
			s_gameplayManager = GameObject.Find("GameplayManager");
			
			foreach (Transform child in s_gameplayManager.transform)
			{
	            if(child.name.CompareTo("BlockBigExplosionFXsPool") == 0)
				{
					s_explosionParticlesPool = child.gameObject;
				}
				else if(child.name.CompareTo("BlockSmallExplosionFXsPool") == 0)
				{
					s_smallExplosionParticlesPool = child.gameObject;
				}
				else if(child.name.CompareTo("BlockDestructionFXsPool") == 0)
				{
					s_destroyParticlesPool = child.gameObject;
				}
				else if(child.name.CompareTo("BlockBigExplosionFXsPool_optimized") == 0)
				{
					s_explosionParticlesPool_optimized = child.gameObject;
				}
				else if(child.name.CompareTo("BlockSmallExplosionFXsPool_optimized") == 0)
				{
					s_smallExplosionParticlesPool_optimized = child.gameObject;
				}
				else if(child.name.CompareTo("BlockDestructionFXsPool_optimized") == 0)
				{
					s_destroyParticlesPool_optimized = child.gameObject;
				}
			}
		}
		
		// Restores what DisableBlock turned off, so a block whose Start runs again is live and
		// falls under gravity.
		gameObject.GetComponent<Renderer>().enabled = true;
		gameObject.GetComponent<Collider>().enabled = true;
		gameObject.GetComponent<Rigidbody>().useGravity = true;
		
		m_waitingForExplosion = false;
		m_isEnabled = true;
		m_blockIndex = s_blockIndexCounter;
		s_blockIndexCounter++;
		m_frameCounter = 0;
		m_changeMaterialToDamaged = false;
		m_disableBlockAfterFlash = false;
		m_hitMaterialActivationTime = 0.0f;
		
		SetBlockType(m_blockType);
		
		// Runs after SetBlockType, so the value recorded is the energy set on the object before
		// any hit.
		m_initialBlockEnergy = m_blockEnergy;
	}
	
	public static void ResetLevel()
	{
		// Call before a level's blocks run Start, so their indices begin at zero again and match
		// the frame counter cycle in Update.
		s_blockIndexCounter = 0;
	}
	
	void FixedUpdate() {
		
	}
	
	void Update() {
		
		if(!m_isEnabled)
			return;
		
		// The counter goes 1, 2, …, N, where N is GetNumberOfInitialBlocks, then -1, 0, …, N. With
		// N = 10, a block with index 3 is tested once every 11 frames. A block whose index is
		// above N never reaches the test.
		m_frameCounter++;
		if(m_frameCounter == m_blockIndex && Application.isPlaying)
		{
			if(IsOutsideGameplayArea())
			{
	            InitBlockDestruction();
			}
		}
		
		if(m_frameCounter >= LevelControl.GetNumberOfInitialBlocks() ) {
			m_frameCounter = -1;
		}
		
		if(Application.isPlaying)
		{
			// Two 0.1 second timers run off m_hitMaterialActivationTime. A pending destruction
			// takes priority over the plain damaged-material swap.
			if(m_disableBlockAfterFlash)
			{
				if(Time.time - m_hitMaterialActivationTime >= 0.1f)
				{
					if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
					{
						GetComponent<Renderer>().material = m_destroyableHittedBlockMaterial_optimized;
					}
					else
					{
						GetComponent<Renderer>().material = m_destroyableHittedBlockMaterial;
					}

					m_disableBlockAfterFlash = false;
					DisableBlock();
					// DisableBlock hides the block and stops its collisions at once; the coroutine
					// deactivates the GameObject two seconds later.
					StartCoroutine(DestroyBlockAfterDelay());
				}
			}
			else if(m_changeMaterialToDamaged)
			{
				if(Time.time - m_hitMaterialActivationTime >= 0.1f)
				{
					if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
					{
						GetComponent<Renderer>().material = m_destroyableHittedBlockMaterial_optimized;
					}
					else
					{
						GetComponent<Renderer>().material = m_destroyableHittedBlockMaterial;
					}
					
					m_changeMaterialToDamaged = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Materials use the _optimized versions at both QUALITY_LOW and QUALITY_MEDIUM. CONCRETE
	/// freezes all motion, NOT_MOVABLE freezes only position, and the other destroyable types clear
	/// all constraints.
	/// </summary>
	public void SetBlockType(blockTypesEnum type)
	{
		m_blockType = type;
		GetComponent<Renderer>().enabled = true;
		
		if(type == blockTypesEnum.BLOCK_TYPE_DESTROYABLE)
		{
			if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
			{
				GetComponent<Renderer>().material = m_destroyableBlockMaterial_optimized;
			}
			else
			{
				GetComponent<Renderer>().material = m_destroyableBlockMaterial;
			}

			if(m_resetRigidbodyConstraints)
			{
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING)
		{
			GetComponent<Renderer>().material = m_destroyableExplodingBlockMaterial;
			if(m_resetRigidbodyConstraints)
			{
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_CONCRETE)
		{
			GetComponent<Renderer>().material = m_frozenBlockMaterial;
			if(m_resetRigidbodyConstraints)
			{
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			}
		} 
		else if(type == blockTypesEnum.BLOCK_TYPE_INVISIBLE)
		{
			if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM)
			{
				GetComponent<Renderer>().material = m_destroyableBlockMaterial_optimized;
			}
			else
			{
				GetComponent<Renderer>().material = m_destroyableBlockMaterial;
			}
			
			if(m_resetRigidbodyConstraints)
			{
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}

			// An invisible block gets the normal destroyable material but a disabled renderer;
			// BlockHitted turns the renderer back on at the first hit.
			GetComponent<Renderer>().enabled = false;
		}
		else if(type == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_NOT_MOVABLE)
		{
			if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW || ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_MEDIUM) 
			{
				GetComponent<Renderer>().material = m_destroyableBlockMaterial_optimized;
			}
			else
			{
				GetComponent<Renderer>().material = m_destroyableBlockMaterial;
			}
		
			if(m_resetRigidbodyConstraints)
			{
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
			}
		}
	}
	
	public blockTypesEnum GetBlockType()
	{
		return m_blockType;
	}
	
	/// <summary>
	/// Returns true when the block has fallen below y = -15, whatever its state. Otherwise it
	/// returns true only for an enabled block in gameplay whose collider bounds intersect any
	/// collider from GetLevelBoundsColliders.
	/// </summary>
	private bool IsOutsideGameplayArea()
	{
		Vector3 blockLocalPosition = gameObject.transform.position;
		if(blockLocalPosition.y < -15.0f) 
		{
			return true;
		}
		
		if(!m_isInGameplay || !m_isEnabled) {
			return false; 
		}
		
		GameObject[] gameplayAreaColliders = s_gameplayManager.GetComponent<LevelControl>().GetLevelBoundsColliders().ToArray();
		foreach(GameObject gameplayArea in gameplayAreaColliders)
		{
			Bounds areaBounds = gameplayArea.GetComponent<Collider>().bounds;
			if(areaBounds.Intersects(gameObject.GetComponent<Collider>().bounds))
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Turns off rendering, collision and gravity but keeps the GameObject active, so the coroutine
	/// started right after it in Update can still run.
	/// </summary>
	private void DisableBlock()
	{
		m_isEnabled = false;
		gameObject.GetComponent<Renderer>().enabled = false;
		gameObject.GetComponent<Collider>().enabled = false;
		gameObject.GetComponent<Rigidbody>().useGravity = false;
	}
	
	private void DestroyBlock()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A specialHittingPower of exactly 1.0 means there is no special power. A zero hittingPosition
	/// means the hit point is unknown, and the block's own position is used.
	/// </summary>
	public void BlockHitted(bool afterBallHit, GameObject hittingBall, float specialHittingPower = 1.0f, Vector3 hittingPosition = new Vector3())
	{
		if(!m_isEnabled)
			return;
		
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_CONCRETE) {
			return;
		}
		
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_INVISIBLE) {
			gameObject.GetComponent<Renderer>().enabled = true;
		}
		
		// A block that is already at zero energy or below ignores further hits, so destruction is
		// not started twice from here.
		if(m_blockEnergy <= 0.0f) { 
			return; 
		}
		
		if(afterBallHit) {
			
			// The bouncy-wall action and the exploding-ball bonus each take energy on top of the
			// normal per-hit cost applied further down.
			if(hittingBall.GetComponent<BallControl>().IsBouncyWallActionActive())
			{
				float deductedMultipler = 1.0f;
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(deductedMultipler);
				m_blockEnergy--;
			}

			if(s_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL)) {
				if(hittingPosition == Vector3.zero)
					CreateMiniExplosion(transform.position);
				else
					CreateMiniExplosion(hittingPosition);
				
				// The bar gain is the block's remaining energy, capped at 10 and at least 1, while
				// energy always drops by 10. With 4 energy left, the bar gets 4 and energy becomes
				// -6.
				float deductedMultipler = 10.0f;
				if(m_blockEnergy < deductedMultipler)
				{
					deductedMultipler = m_blockEnergy;
				}
				if(deductedMultipler < 1.0f)
				{
					deductedMultipler = 1.0f;
				}
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(deductedMultipler);
				m_blockEnergy -= 10.0f;
			}
		}
		
		if(afterBallHit) 
		{
			// The plain hit sound is skipped while the exploding-ball bonus is active, because
			// CreateMiniExplosion has already played the explosion sound.
			if(ApplicationInitialSetup.s_soundsEnabled && m_hitSfx != null && !s_gameplayManager.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_EXPLODING_BALL))
			{
				m_hitSfx.Play();
			}
			
			if(BallControl.s_isMagnetic)
			{
				s_gameplayManager.GetComponent<SoundsManager>().PlayMagneticBallHitSound(transform.position);
			}
		}
		
		// Special hits add their power to the bar, capped at the remaining energy and with no
		// lower limit. With power 5 and energy 3, the bar gets 3 and energy becomes -2.
		if(specialHittingPower != 1.0f) {
			
			float deductedMultipler = specialHittingPower;
			if(m_blockEnergy < deductedMultipler)
			{
				deductedMultipler = m_blockEnergy;
			}
			GameplayManagerScript.mInstance.AddMultiplerFillBarValue(deductedMultipler);
			m_blockEnergy -= specialHittingPower;
			
		} else if(afterBallHit) {
			if(hittingBall.GetComponent<BallControl>().m_isSmallBall) {
			
				// A small ball removes 0.5 energy but always adds at least 0.5 to the bar. With
				// 0.2 left, the bar gets 0.5 and energy becomes -0.3.
				float deductedMultipler = 0.5f;
				if(m_blockEnergy < deductedMultipler)
				{
					deductedMultipler = m_blockEnergy;
				}
				if(deductedMultipler < 0.5f)
				{
					deductedMultipler = 0.5f;
				}
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(deductedMultipler);
				m_blockEnergy -= 0.5f;
				
			} else {
				
				// A normal ball hit adds between 1 and the remaining energy to the bar, at least
				// 1, and removes 1 energy. With 0.4 left, the bar gets 1 and energy becomes -0.6.
				float deductedMultipler = 1.0f;
				if(m_blockEnergy < deductedMultipler)
				{
					deductedMultipler = m_blockEnergy;
				}
				if(deductedMultipler < 1.0f)
				{
					deductedMultipler = 1.0f;
				}
				GameplayManagerScript.mInstance.AddMultiplerFillBarValue(deductedMultipler);
				m_blockEnergy--;
				
			}
		} else {
			
			// Hits that come from BlockHittedAfterDelay, or from other callers with afterBallHit
			// false, follow the same 1-point rule as a normal ball hit.
			float deductedMultipler = 1.0f;
			if(m_blockEnergy < deductedMultipler)
			{
				deductedMultipler = m_blockEnergy;
			}
			if(deductedMultipler < 1.0f)
			{
				deductedMultipler = 1.0f;
			}
			GameplayManagerScript.mInstance.AddMultiplerFillBarValue(deductedMultipler);
			m_blockEnergy--;
		}
		
		if(afterBallHit) 
		{
			s_gameplayManager.GetComponent<BonusControl>().SpawnBonusEventually(transform.position);
		}
		
		// Every hit that gets past the early returns resets this shared bonus-probability value to
		// 1.
		BonusControl.s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = 1.0f;
		
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING) {
			if(m_blockEnergy <= 0.0f)  {
				CreateExplosion(transform.position, afterBallHit);
			}
		} else if(m_blockType == blockTypesEnum.BLOCK_TYPE_DESTROYABLE || m_blockType == blockTypesEnum.BLOCK_TYPE_INVISIBLE) {
			// Destroyable and invisible blocks flash the hit material; Update swaps in the damaged
			// material 0.1 seconds later.
			GetComponent<Renderer>().material = m_hitBlockMaterial;
			m_changeMaterialToDamaged = true;
			m_hitMaterialActivationTime = Time.time;
		}
		
		// This runs after the material flash above, so InitBlockDestruction replaces that pending
		// swap with its own flash and disable step.
		if(m_blockEnergy <= 0.0f)  {
			InitBlockDestruction(hittingPosition);
			if(BallControl.s_isMagnetic)
			{
				GameplayManagerScript.mInstance.mHUDControl.GetComponent<HUDConrolScript>().m_countMagneticBallTime = true;
			}
		}
	}
	
	/// <summary>
	/// The m_disableBlockAfterFlash guard makes repeat calls do nothing while destruction is
	/// pending. Exploding blocks get no particles or destroy sound here, because CreateExplosion
	/// already played them.
	/// </summary>
	public void InitBlockDestruction(Vector3 hittingPosition = new Vector3())
	{
		if(!m_isEnabled)
			return;
		
		if(m_disableBlockAfterFlash) {
			return;
		}
		
		if(m_blockType != blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING) {
			if(hittingPosition == Vector3.zero) {
				// Particles use the optimized pool only at QUALITY_LOW, while materials also
				// switch at QUALITY_MEDIUM.
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW) {
					s_destroyParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
				} else {
					s_destroyParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
				}
			} else {
				if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW) {
					s_destroyParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(hittingPosition, 1.0f);
				} else {
					s_destroyParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(hittingPosition, 1.0f);
				}
			}
		}
		
		GetComponent<Renderer>().material = m_hitBlockMaterial;
		
		m_disableBlockAfterFlash = true;
		m_hitMaterialActivationTime = Time.time;
		
		// Points equal the starting energy, at least 1, and ten times that for exploding blocks. A
		// block that started with 0.5 gives 1 point; an exploding block that started with 3 gives
		// 30.
		float addPoints = m_initialBlockEnergy;
		if(addPoints < 1.0f)
		{
			addPoints = 1.0f;
		}
		if(m_blockType == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING) {
			addPoints *= 10.0f;
		}
		
		GameplayManagerScript.mInstance.AddPoints(addPoints);
		
		s_gameplayManager.GetComponent<GameplayManagerScript>().BlockDestroyed(gameObject);
		
		if(m_blockType != blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING) {
			s_gameplayManager.GetComponent<SoundsManager>().PlayBlockDestroyedSound(transform.position);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(!m_isEnabled)
			return;
		
		// A block placed outside gameplay joins it when it first touches the floor, which turns on
		// the bounds check in IsOutsideGameplayArea.
		if(!m_isInGameplay && collision.gameObject.CompareTag("floor")) {
			m_isInGameplay = true;
		}
		
		if(collision.gameObject.CompareTag("ball")) {
			if(m_blockEnergy <= 0.0f) {
				return;
			}
			
			// The first contact point becomes the hit position, so effects appear where the ball
			// struck.
			BlockHitted(true, collision.gameObject, 1.0f, collision.contacts[0].point);
			
			// The ball's direction, with y removed and x flipped, becomes a small camera bounce. A
			// velocity of (3, 0, 4) normalizes to (0.6, 0, 0.8) and bounces the camera by (-0.036,
			// 0, 0.048).
			Vector3 hitVelocity = collision.gameObject.GetComponent<Rigidbody>().velocity.normalized;
			hitVelocity.y = 0.0f;
			hitVelocity.x *= -1;

			hitVelocity *= 0.06f;
			Camera.main.GetComponent<ObjectShake>().Bounce(hitVelocity);
		} else if(collision.gameObject.CompareTag("floor") || collision.gameObject.CompareTag("border")) {
			s_gameplayManager.GetComponent<SoundsManager>().PlayBlockFallSound(transform.position);
		}
	}

	/// <summary>
	/// With the default radius of 6, blocks within 6.6 units are pushed with 1.2 times the force,
	/// and exploding blocks within 4.2 units are set to go off after a delay.
	/// </summary>
	private void CreateExplosion(Vector3 explosionCenter, bool afterBallHit) {
		
		GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayExplosionSound(transform.position);
		Camera.main.GetComponent<ObjectShake>().Shake(0.1f);
		
		if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW) {
			s_explosionParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
		} else {
			s_explosionParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(transform.position, 1.0f);
		}
		
		Collider[] hitColliders = Physics.OverlapSphere(explosionCenter, m_explosionRadius * 1.1f);
		
		// Random.Range on ints returns -10 to 9, so each axis moves by -0.10 to 0.09. The overlap
		// query above runs before this jitter and uses the exact center.
		explosionCenter.x += Random.Range(-10,10)/100.0f;
		explosionCenter.y += Random.Range(-10,10)/100.0f;
		explosionCenter.z += Random.Range(-10,10)/100.0f;
		
		foreach (Collider col in hitColliders) {
			// Every force source sits 2 units below the jittered center, which pushes blocks
			// upward as well as outward.
			if(col.gameObject != gameObject && col.gameObject.tag.Contains("Block") && col.GetComponent<Rigidbody>() != null)
				col.GetComponent<Rigidbody>().AddExplosionForce(m_explosionForce * 1.2f, explosionCenter + Vector3.down * 2.0f , m_explosionRadius * 1.1f);
		}
		
		Collider[] closeHitColliders = Physics.OverlapSphere(explosionCenter, m_explosionRadius * 0.7f);
		
		foreach (Collider col in closeHitColliders) {
			if(col.gameObject != gameObject && col.gameObject.tag.Contains("Block") && col.GetComponent<Rigidbody>() != null && col.gameObject.GetComponent<BlockControl>().GetBlockType() == blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING) {
				if(afterBallHit) {
					// Integer Random.Range(3, 5) gives 3 or 4, so chained blocks go off after 0.3
					// or 0.4 seconds after a ball hit, or after 0.2 or 0.3 seconds otherwise. The
					// coroutine runs on this block while the hit is applied to the neighbour.
					StartCoroutine(col.gameObject.GetComponent<BlockControl>().BlockHittedAfterDelay(Random.Range(3, 5) / 10.0f));
				} else {
					StartCoroutine(col.gameObject.GetComponent<BlockControl>().BlockHittedAfterDelay(Random.Range(2, 4) / 10.0f));
				}
			}
		}
	}
	
	/// <summary>
	/// Used by the exploding-ball bonus. It only pushes nearby blocks and never lowers their
	/// energy.
	/// </summary>
	private void CreateMiniExplosion(Vector3 explosionCenter) {
		
		GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayExplosiveBallExplosionSound(explosionCenter);
		Camera.main.GetComponent<ObjectShake>().Shake(0.1f);
		
		if(ApplicationInitialSetup.s_qualitySettings == EDeviceQuality.QUALITY_LOW) {
			s_smallExplosionParticlesPool_optimized.GetComponent<SimplePoolScript>().ActivateObject(explosionCenter, 1.0f);
		} else {
			s_smallExplosionParticlesPool.GetComponent<SimplePoolScript>().ActivateObject(explosionCenter, 1.0f);
		}
		
		Collider[] hitColliders = Physics.OverlapSphere(explosionCenter, m_miniExplosionRadius);
		
		explosionCenter.x += Random.Range(-10,10)/100.0f;
		explosionCenter.y += Random.Range(-10,10)/100.0f;
		explosionCenter.z += Random.Range(-10,10)/100.0f;
		
		foreach (Collider col in hitColliders) {
			if(col.gameObject != gameObject && col.gameObject.tag.Contains("Block") && col.GetComponent<Rigidbody>() != null)
				col.GetComponent<Rigidbody>().AddExplosionForce(m_miniExplosionForce, explosionCenter + Vector3.down * 2.0f , m_miniExplosionRadius);
		}
	}

	IEnumerator BlockHittedAfterDelay(float delay)
	{
		// A second request while one is pending ends after one frame without a hit, so overlapping
		// explosions count only once.
		if(m_waitingForExplosion) {
			yield return null;
		} else {
			m_waitingForExplosion = true;
			yield return new WaitForSeconds(delay);
			// Passes afterBallHit false, so the block loses 1 energy and spawns no bonus. If that
			// brings an exploding block to zero, it explodes in turn and the chain goes on.
			BlockHitted(false, null);
		}
	}
	
	/// <summary>
	/// Started from Update after DisableBlock; deactivating the GameObject ends the block's part in
	/// the level.
	/// </summary>
	IEnumerator DestroyBlockAfterDelay()
	{
		yield return new WaitForSeconds(2.0f);
		DestroyBlock();
	}

	IEnumerator DisableObjectAfterDelay(GameObject p_object, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		p_object.SetActive(false);
	}
}
