/*
 * Runs the bonus system of a ball-and-pad game: it keeps per-bonus state in parallel arrays
 * indexed by the BONUS_TYPE ids, spawns pickable bonus items when blocks break, and turns bonus
 * effects on and off. SpawnBonusEventually rolls a per-thousand chance for each available bonus
 * and instantiates a pickable item that is tracked in m_pickableBonusesPool. BonusCatched then
 * routes the caught type to SetBonusActive, which dispatches to one Activate* method and records
 * the flag and start time. Update ends timed bonuses and multiballs and removes out-of-range
 * pickups. FixedUpdate runs the thunder strike sequence, a deferred small-ball step and the growth
 * of the lonely-blocks modifier. Reset must run before any of this, and it runs from Awake for the
 * first level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusControl : MonoBehaviour {

	private GameObject m_sealGapObject;            //  seal gap object (used to activate it ofter seal gap pick up)
    public GameObject m_padObject;                  //  used when shooting bonus is on
    
	//	Id for every bonus type that exist
	public static int    BONUS_TYPE_MULTI_BALL2=0;  
	public static int    BONUS_TYPE_MULTI_BALL3=1;  
	public static int    BONUS_TYPE_BIG_BALL =2;  
	public static int    BONUS_TYPE_SMALL_BALL =3;  
	public static int    BONUS_TYPE_SEAL_GAP=4;  
	public static int    BONUS_TYPE_SEAL_GAP_3SEC=5;
	public static int    BONUS_TYPE_WIDE_PAD=6;  
	public static int    BONUS_TYPE_SMALL_PAD=7;  
	public static int    BONUS_TYPE_FROG_VIEW=8;  
	public static int    BONUS_TYPE_EXPLODING_BALL=9;  
	public static int    BONUS_TYPE_SLOW_BALL_DONT_USE_ME=10;	//slow ball not implemented and removed from bonus
	public static int    BONUS_TYPE_FAST_BALL=11;  
	public static int    BONUS_TYPE_DRUNK_BALL=12;  
	public static int    BONUS_TYPE_MULTI_BALL_MINI=13;  
	public static int    BONUS_TYPE_MAGNETIC_BLOCKS=14; 
	public static int    BONUS_TYPE_STICKY_PAD=15;  
	public static int    BONUS_TYPE_INSTANT_CHARGE=16;  		
	public static int    BONUS_TYPE_ELECTRIC_BALL=17;  
	public static int    BONUS_TYPE_THUNDER_STRIKE=18;  
	public static int    BONUS_TYPE_EXTRA_LIVE=19;  
	
	/// <summary>
	/// Size of every per-bonus array; it must be greater than the highest BONUS_TYPE id, which is
	/// currently 19.
	/// </summary>
	public static int s_numberOfBonuses = 20;


	/// <summary>
	/// Recounted by SetBonusAvailableOnLevel from m_bonusAvailable and set to zero by Reset.
	/// </summary>
	public int  m_numberOfBonusesAvailableOnCurrentLevel = 0;
	/// <summary>
	/// Static, so it is shared by every instance. Reset sets it to 1, and FixedUpdate multiplies it
	/// by 1.003 on each fixed step while BallControl.IsAnyBallStarter() is true. It scales the
	/// spawn chance of bonuses flagged in m_isBonusHelpfullOnHitingLonelyBlocks: after 100 such
	/// steps it is about 1.349.
	/// </summary>
	public static float s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = 0;
	
	
	//	Each bonus pickable item has his own object stored
	public GameObject m_pickableBonusItem_multi2;
	public GameObject m_pickableBonusItem_multi3;
	public GameObject m_pickableBonusItem_multi5;
	public GameObject m_pickableBonusItem_bigBall;
	public GameObject m_pickableBonusItem_smallBall;
    public GameObject m_pickableBonusItem_sealGap;
	public GameObject m_pickableBonusItem_bigPad;
	public GameObject m_pickableBonusItem_smallPad;
	public GameObject m_pickableBonusItem_explodingBall;
	public GameObject m_pickableBonusItem_drunkBall;
	public GameObject m_pickableBonusItem_stickyPad;
	public GameObject m_pickableBonusItem_charge;
	public GameObject m_pickableBonusItem_electricBall;
	/// <summary>
	/// Fallback prefab for any bonus type without its own item, and the prefab for the 15% mystery
	/// drops in SpawnBonusEventually.
	/// </summary>
	public GameObject m_pickableBonusItem_unknown;
	public GameObject m_pickableBonusItem_extraLive;

	public GameObject m_HUD;                                   //  object to store HUD prefab

    public GameObject m_mainCamera;                                   //  object to store main camera
	public GameObject m_frogCamera;                                   //  object to store frog camera

    public GameObject m_currentLevelLayout;              //  stored reference to layout on current level

	/// <summary>
	/// Toggled by BonusSpawningSwitched; when false, SpawnBonusEventually returns without rolling.
	/// </summary>
	private bool m_bonusSpawningActive;
	private Vector3 m_initialCameraPosition;
	private Quaternion m_initialFrogCameraRotation;
	private Quaternion m_initialMainCameraRotation;
	/// <summary>
	/// Pickable items currently in play. The size of this list lowers spawn chances, Update removes
	/// items whose m_outOfRange is set, and Reset destroys every item in it.
	/// </summary>
	private List<GameObject> m_pickableBonusesPool;
	public GameObject m_thunderStrike;
	/// <summary>
	/// Counts strike attempts, whether or not they succeed, during one thunder strike activation;
	/// compared with m_thunderStrikesNumber.
	/// </summary>
	private int m_thunderStrikesCount;

	/// <summary>
	/// Values are in seconds and are compared against Time.time minus m_bonusStartTime.
	/// </summary>
	private int[] 			m_bonusTimeLimit	  = new int[s_numberOfBonuses];            	// stores maximum time for currently active bonus
	private float[] 		m_bonusStartTime	  = new float[s_numberOfBonuses];            // stores last bonus activation time
	private bool[] 			m_bonusActive 		  = new bool[s_numberOfBonuses];				// stores if given bonus is currently active
	private bool[]  		m_timedBonus 		  = new bool[s_numberOfBonuses];				// true if given bonus is time limited
	private bool[] 			m_bonusAvailable 	  = new bool[s_numberOfBonuses];
	/// <summary>
	/// Values are per thousand: SpawnBonusEventually compares them with Random.Range(0,1000), so 10
	/// means a 1% roll for each broken block.
	/// </summary>
	private int[] 			m_bonusSpawningProbability = new int[s_numberOfBonuses];
	/// <summary>
	/// Bonuses flagged here have their spawn chance multiplied by
	/// s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator.
	/// </summary>
	private bool[] 			m_isBonusHelpfullOnHitingLonelyBlocks = new bool[s_numberOfBonuses];

	

	/// <summary>
	/// Records the starting camera rotations before calling Reset, because Reset and
	/// ActivateFrogView rotate the cameras back to these stored values.
	/// </summary>
	private void Awake() {
		m_initialCameraPosition = m_mainCamera.transform.position;
		
		if (m_frogCamera != null)
		{
			m_initialFrogCameraRotation = m_frogCamera.transform.localRotation;
		}
		
		m_initialMainCameraRotation = m_mainCamera.transform.localRotation;
		m_bonusSpawningActive = true;
		
		// reser bonus control for level 0
		Reset();
	}
	
	
	/// <summary>
	/// Restores per-level defaults. It switches back to the main camera, ends every active bonus
	/// through SetBonusActive so each effect is undone, marks all bonuses unavailable, and destroys
	/// all pickups. It relies on GameplayManagerScript.mInstance already reporting the new level.
	/// </summary>
	public void Reset() {
		
		m_mainCamera.SetActive(true);
		if ( m_frogCamera != null) m_frogCamera.SetActive(false);
		
		if ( m_frogCamera != null) m_frogCamera.transform.localRotation = m_initialFrogCameraRotation;
		m_mainCamera.transform.localRotation = m_initialMainCameraRotation;

		// Cancels any pending small-ball step left over from a mini multiball.
		m_activateLightBallInNextFrame = false;
		
		if (m_sealGapObject != null) m_sealGapObject.SetActive(false);   
			
		for (int i=0; i<s_numberOfBonuses; i++) {
			if (m_bonusActive[i]) {
				SetBonusActive(i,false);
			}
			
			m_bonusAvailable[i] = false;
			
			
			// Every bonus starts out timed with a 15-second limit; the lines below override this
			// for the non-timed bonuses and for different durations.
			m_bonusStartTime[i] = Time.time;
			m_bonusTimeLimit[i] = 15;
			m_timedBonus[i] = true;
			m_isBonusHelpfullOnHitingLonelyBlocks[i] = false;
		}
		
		// Multiball bonuses end when the ball count drops (see Update), instant charge has no
		// duration, and thunder strike is ended by its strike count in FixedUpdate.
		m_timedBonus[BONUS_TYPE_MULTI_BALL2] = false;
		m_timedBonus[BONUS_TYPE_MULTI_BALL3] = false;
		m_timedBonus[BONUS_TYPE_MULTI_BALL_MINI] = false;
		m_timedBonus[BONUS_TYPE_INSTANT_CHARGE] = false;
		m_timedBonus[BONUS_TYPE_THUNDER_STRIKE] = false;
		
		
		// Both seal gap entries drive the same object. Picking the 3-second one while the
		// 20-second one is active does not cut the longer one short (see SetBonusActive).
		m_bonusTimeLimit[BONUS_TYPE_SEAL_GAP_3SEC] = 3;						
		m_bonusTimeLimit[BONUS_TYPE_SEAL_GAP] = 20;
        m_bonusTimeLimit[BONUS_TYPE_STICKY_PAD] = 30;
			
		// Frog view is still a timed bonus, but with a 9999-second limit, so the timer does not
		// end it in practice.
		m_bonusTimeLimit[BONUS_TYPE_FROG_VIEW] = 9999;						
		m_bonusTimeLimit[BONUS_TYPE_EXPLODING_BALL] = 8;		

		
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MULTI_BALL2] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MULTI_BALL3] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_BIG_BALL] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MAGNETIC_BLOCKS] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_MULTI_BALL_MINI] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_STICKY_PAD] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_ELECTRIC_BALL] = true;
		m_isBonusHelpfullOnHitingLonelyBlocks[BONUS_TYPE_THUNDER_STRIKE] = true;
			
		
		m_numberOfBonusesAvailableOnCurrentLevel = 0;
			

		// On the first level every bonus, including extra live, is made available with a 1% roll.
		// On other levels nothing is available until SetBonusAvailableOnLevel is called for it.
		// The probabilities of unavailable bonuses are never read by SpawnBonusEventually, so they
		// are not cleared here.
		if (GameplayManagerScript.mInstance.GetCurrentLevel()==0) { //level 1
			for (int i=0; i<s_numberOfBonuses; i++) {
				m_bonusAvailable[i] = true;
				m_bonusSpawningProbability[i] = 10;
			}
		}
		s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator = 1;
		
		
		// The pool is created lazily on the first Reset. Later calls destroy the leftover pickups,
		// skipping entries that are already destroyed, and then empty the list.
		if (m_pickableBonusesPool == null) {
			m_pickableBonusesPool = new List<GameObject>();
		} else {
			foreach (GameObject bonusObject in m_pickableBonusesPool) {
				if (bonusObject != null) Destroy(bonusObject);  //destroy all pickable bonuses
			}
			
			m_pickableBonusesPool.Clear();                      //clear array of pickable bonuses
		}

		
		m_thunderStrikesCount = 0;
		
	}
	
	/// <summary>
	/// Marks one bonus as spawnable on the current level with a per-thousand probability. It then
	/// applies options stored as non-zero PlayerPrefs integers. For example, multi ball 2
	/// registered with 30 while m_moreMultiballsFeatureActive is set ends up at 60.
	/// </summary>
	public void SetBonusAvailableOnLevel(int p_bonus,int p_probability) {
		m_bonusAvailable[p_bonus] = true;
		m_bonusSpawningProbability[p_bonus] = p_probability;
		
		if (PlayerPrefs.GetInt("m_moreMultiballsFeatureActive")!=0) {
			if (p_bonus==BONUS_TYPE_MULTI_BALL2) {
				Debug.Log("m_moreMultiballsFeatureActive 2");
				m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL2] *= 2;
			}
			if (p_bonus==BONUS_TYPE_MULTI_BALL3) {
				m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL3] *= 2;
				Debug.Log("m_moreMultiballsFeatureActive 3");
			}
			if (p_bonus==BONUS_TYPE_MULTI_BALL_MINI) {
				m_bonusSpawningProbability[BONUS_TYPE_MULTI_BALL_MINI] *= 2;
				Debug.Log("m_moreMultiballsFeatureActive 5");
			}			
		}
		
		if (PlayerPrefs.GetInt("m_moreElectricballFeatureActive")!=0) {
			if (p_bonus==BONUS_TYPE_ELECTRIC_BALL) {
				Debug.Log("m_moreElectricballFeatureActive");
				m_bonusSpawningProbability[BONUS_TYPE_ELECTRIC_BALL] *= 2;
			}	
		}
		
		// Zeroing the probability keeps the bonus counted as available, but Random.Range(0,1000)
		// is never below 0, so it never spawns.
		if (PlayerPrefs.GetInt("m_noGlueActive")!=0) {
			if (p_bonus==BONUS_TYPE_STICKY_PAD) {
				Debug.Log("m_noGlueActive");
				m_bonusSpawningProbability[BONUS_TYPE_STICKY_PAD] = 0;
			}	
		}
		
		
		// Registering either small ball or fast ball zeroes both. If the other one is registered
		// later, it first gets its given probability, and then this same branch zeroes it again.
		if (PlayerPrefs.GetInt("m_noSmallBallsActive")!=0) {
			if (p_bonus==BONUS_TYPE_SMALL_BALL || p_bonus == BONUS_TYPE_FAST_BALL) {
				Debug.Log("m_noSmallBallsActive");
				m_bonusSpawningProbability[BONUS_TYPE_SMALL_BALL] = 0;
				m_bonusSpawningProbability[BONUS_TYPE_FAST_BALL] = 0;
			}	
		}
		
		
		
		// Recounted from scratch on each call, so registering the same bonus twice does not count
		// it twice.
		m_numberOfBonusesAvailableOnCurrentLevel = 0;
		for (int i=0; i<s_numberOfBonuses; i++) {
			if (m_bonusAvailable[i]) m_numberOfBonusesAvailableOnCurrentLevel++;
		}

	}
	
	public bool IsBonusAvailableOnLevel(int p_bonus) {
		return m_bonusAvailable[p_bonus];
	}

	/// <summary>
	/// Ends every active bonus when a life is lost. Availability, probabilities, the pickup pool
	/// and the modifier are kept, unlike in Reset.
	/// </summary>
	public void ResetOnLiveLose() {
		for (int i=0; i<s_numberOfBonuses; i++) {
			if (m_bonusActive[i]) {
				SetBonusActive(i,false);
			}
		}
	}

	
	/// <summary>
	/// Runs once per frame. It advances the HUD timers and ends bonuses whose time or ball count
	/// has run out, then removes at most one out-of-range pickup.
	/// </summary>
	private void Update() {
		
		for (int i=0; i<s_numberOfBonuses; i++) {
			if (m_bonusActive[i]) {
				if (m_timedBonus[i]) {
					// The fill is the fraction of time used: sticky pad with 12 of its 30 seconds
					// elapsed gives 0.4.
					m_HUD.GetComponent<HUDConrolScript>().SetBonusFillPrecentage(i,(Time.time-m_bonusStartTime[i])/m_bonusTimeLimit[i]);
					if (Time.time-m_bonusStartTime[i]>=m_bonusTimeLimit[i]) {
						SetBonusActive(i,false);
					}
				} else {
					// Multiball bonuses are not timed. They stay active until at most one ball
					// (or, for the mini version, one mini ball) is left in play.
					if (i==BONUS_TYPE_MULTI_BALL2 || i==BONUS_TYPE_MULTI_BALL3) {
						if (BallControl.GetActiveBallsCount()<=1)
							SetBonusActive(i,false);
					}
					if (i==BONUS_TYPE_MULTI_BALL_MINI) {
						if (BallControl.GetActiveMiniBallsCount()<=1)
							SetBonusActive(i,false);
					}
				}
			}
		}
		
		//destroying dead bonus items in bonus pool
		foreach (GameObject pickableObject in m_pickableBonusesPool) {
			// Each pool entry must still exist and carry BonusPickableControl here, because this
			// reads the component on every entry.
			if (pickableObject.GetComponent<BonusPickableControl>().m_outOfRange) {
				m_pickableBonusesPool.Remove(pickableObject);
				
				Destroy(pickableObject);
				// Returning right after Remove stops the foreach before it can continue over the
				// changed list; any other out-of-range items are handled on later frames.
				return;                                             // Just one per frame 
			}
		}

	}
	
	
	/// <summary>
	/// Seconds to wait between thunder strikes; re-randomised after each strike that lands.
	/// </summary>
	private float m_thunderStrikesDelay = 0.3f;
	private float m_thunderStrikesInitialDelay = 0.3f;
	/// <summary>
	/// Number of strike attempts before the thunder strike bonus ends itself.
	/// </summary>
	private int m_thunderStrikesNumber = 7;
	
	/// <summary>
	/// Set by the mini multiball so that ActivateSmallBall runs on the next FixedUpdate, after the
	/// newly created balls exist.
	/// </summary>
	private bool m_activateLightBallInNextFrame;
	
	


	/// <summary>
	/// Runs on each physics step. It finds the seal gap object in the level layout if none is
	/// stored yet, grows the lonely-blocks modifier, performs the deferred small-ball step and runs
	/// the thunder strike sequence.
	/// </summary>
	private void FixedUpdate() {
        
        //find seal gap object on new level
        if (m_sealGapObject == null) {					
            // The object starts hidden once found, and searching stops once one is stored. A seal
            // gap activation needs this to have found the object first.
            m_sealGapObject = FindObjectInChildrensByTag("SealGapObject",m_currentLevelLayout);
            if (m_sealGapObject != null) m_sealGapObject.SetActive(false);   
        }
		

		if (BallControl.IsAnyBallStarter()) {
			s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator *= 1.003f;
		}
		
		
		// The flag is cleared after the single call, so the shrink happens once per mini
		// multiball.
		if (m_activateLightBallInNextFrame) {
			ActivateSmallBall(true);
			m_activateLightBallInNextFrame = false;
		}
		
		// Thunder strike is not timed, so Update never ends it; this block both fires the strikes
		// and ends the bonus.
		if (GetBonusActive(BONUS_TYPE_THUNDER_STRIKE)) {
			if (Time.time-m_bonusStartTime[BONUS_TYPE_THUNDER_STRIKE]>=m_thunderStrikesDelay) {
				m_thunderStrikesCount += 1;
				
				Vector3 thunderPosition = BallControl.GetFirstActiveBall().transform.position;
				
				bool foundPlaceForStrike = false;


				int tries = 0;
				// Up to 99 random tries per strike. Each try starts 20 units below the first
				// active ball, offset by an integer from -50 to 49 on x and z, and casts a ray
				// straight up.
				while (tries<99) {
					tries++;

					thunderPosition = BallControl.GetFirstActiveBall().transform.position;
					thunderPosition.y -= 20;
					thunderPosition.x += Random.Range(-50,50);
					thunderPosition.z += Random.Range(-50,50);
				
					RaycastHit hitInfo;
				
					if (Physics.Raycast(thunderPosition,Vector3.up,out hitInfo)) {
						// A try is accepted only if the first collider hit upward has a tag
						// containing "floor" or "Block".
						if (hitInfo.collider.gameObject.tag.Contains("floor") || hitInfo.collider.gameObject.tag.Contains("Block")) {

							foundPlaceForStrike = true;
							break;
						}
					}
				}
				
				if (foundPlaceForStrike) {
					// Moves the point back up to the ball's height, so the strike appears at the
					// ball's height above the hit surface.
					thunderPosition.y += 20;
					
					GameObject newThunderObject = Instantiate(m_thunderStrike, thunderPosition, m_thunderStrike.transform.rotation);
					newThunderObject.SetActive(true);
					
					m_bonusStartTime[BONUS_TYPE_THUNDER_STRIKE] = Time.time;
					// The next delay is 0.3 × (50..149)/100, which gives 0.15 to about 0.447
					// seconds. If no place was found, the start time is not reset, so another
					// attempt happens on the next fixed step.
					m_thunderStrikesDelay = m_thunderStrikesInitialDelay * Random.Range(50, 150) / 100f;
				}
			
			
				// The count includes failed attempts, so fewer than seven strikes may actually
				// appear before the bonus ends.
				if (m_thunderStrikesCount >= m_thunderStrikesNumber) {
					m_thunderStrikesCount = 0;
					SetBonusActive(BONUS_TYPE_THUNDER_STRIKE,false);
					m_thunderStrikesDelay = m_thunderStrikesInitialDelay;
				}
			}
		}
	}

	
	//spawns bonus on block destruction if other bonus is not already on field in active mode
	public void SpawnBonusEventually(Vector3 p_position) {
		
		// Walks the bonuses in id order and gives each available one its own roll, so lower ids
		// get the first chance; the first success spawns one item and returns. Example: base 40 on
		// a helpful bonus with the modifier at 1.5 gives 60; if that bonus is already active it
		// becomes 6; with three pickups on the field it becomes 6/6 = 1, which is a 0.1% chance.
		int spawningProbability = 0;
		
		if (!m_bonusSpawningActive) return; //doing nothing if bonus spawning is turned off
		
		for (int i=0; i<s_numberOfBonuses; i++) {
			if (m_bonusAvailable[i]) {

				
				// Instant charge is skipped while the first active ball is scaled below 1 on x,
				// which is the case after a small ball bonus.
				if (i == BONUS_TYPE_INSTANT_CHARGE && BallControl.GetFirstActiveBall().transform.localScale.x<1) {
					continue;
				}
				
				spawningProbability = m_bonusSpawningProbability[i];
					
				if (m_isBonusHelpfullOnHitingLonelyBlocks[i]) {
					spawningProbability = (int)( spawningProbability * s_helpfullOnHittingLonelyBlocksBonusProbabilityModificator );
				}
				
				if (m_bonusActive[i]) {
					spawningProbability = spawningProbability/10;
				}
				
				int numberOfActiveBonusesOnField = m_pickableBonusesPool.Count;
				// The reduction applies only from two pickups upward; with one pickup on the field
				// the chance is unchanged.
				if (numberOfActiveBonusesOnField>1) {
					spawningProbability = spawningProbability/(numberOfActiveBonusesOnField*2);
				}
				
				int probabilityValue = Random.Range(0,1000);
				if (probabilityValue<spawningProbability) {     //spawning bonus
					
					// Pickups always spawn at a fixed height of 1.11, whatever the height of the
					// broken block.
					p_position.y = 1.11f;
				
					GameObject newBonusObject = null;
					
					// Types without a dedicated prefab, such as frog view or thunder strike, keep
					// the mystery-item prefab. Fast ball reuses the small-ball prefab.
					GameObject bonusObjectToSpawn = m_pickableBonusItem_unknown;
					
					if (i==BONUS_TYPE_MULTI_BALL2) {
						bonusObjectToSpawn = m_pickableBonusItem_multi2;
					} else if (i==BONUS_TYPE_MULTI_BALL3) {
						bonusObjectToSpawn = m_pickableBonusItem_multi3;
					} else if (i==BONUS_TYPE_BIG_BALL) {
						bonusObjectToSpawn = m_pickableBonusItem_bigBall;
					} else if (i==BONUS_TYPE_SMALL_BALL || i==BONUS_TYPE_FAST_BALL) {
						bonusObjectToSpawn = m_pickableBonusItem_smallBall;
					} else if (i==BONUS_TYPE_SEAL_GAP) {
						bonusObjectToSpawn = m_pickableBonusItem_sealGap;
					} else if (i==BONUS_TYPE_WIDE_PAD) {
						bonusObjectToSpawn = m_pickableBonusItem_bigPad;
					} else if (i==BONUS_TYPE_SMALL_PAD) {
						bonusObjectToSpawn = m_pickableBonusItem_smallPad;
					} else if (i==BONUS_TYPE_EXPLODING_BALL) {
						bonusObjectToSpawn = m_pickableBonusItem_explodingBall;
					} else if (i==BONUS_TYPE_DRUNK_BALL) {
						bonusObjectToSpawn = m_pickableBonusItem_drunkBall;
					} else if (i==BONUS_TYPE_MULTI_BALL_MINI) {
						bonusObjectToSpawn = m_pickableBonusItem_multi5;
					} else if (i==BONUS_TYPE_STICKY_PAD) {
						bonusObjectToSpawn = m_pickableBonusItem_stickyPad;
					} else if (i==BONUS_TYPE_INSTANT_CHARGE) {
						bonusObjectToSpawn = m_pickableBonusItem_charge;
					} else if (i==BONUS_TYPE_ELECTRIC_BALL) {
						bonusObjectToSpawn = m_pickableBonusItem_electricBall;
					}

					
					
					//spawn unknown bonus
					if (Random.Range(0,100)<15) {
						
						newBonusObject = Instantiate(m_pickableBonusItem_unknown, p_position, m_pickableBonusItem_unknown.transform.rotation);
						
						newBonusObject.GetComponent<BonusPickableControl>().SetBonusType(i);
					}
					//spawn extra live 
					else if (Random.Range(0,100)<4 && GameplayManagerScript.mInstance.m_lives < GameplayManagerScript.mInstance.m_initialLives ) {
						newBonusObject = Instantiate(m_pickableBonusItem_extraLive, p_position, m_pickableBonusItem_extraLive.transform.rotation);
						
						newBonusObject.GetComponent<BonusPickableControl>().SetBonusType(BONUS_TYPE_EXTRA_LIVE);
					}
					//spawn regular bonus
					else {
						newBonusObject = Instantiate(bonusObjectToSpawn, p_position, bonusObjectToSpawn.transform.rotation);
						
						newBonusObject.GetComponent<BonusPickableControl>().SetBonusType(i);
					}
					
					
					// Parenting the pickup under this object keeps all pickups grouped under it.
					newBonusObject.transform.parent = transform;
					newBonusObject.SetActive(true);
					
					
					m_pickableBonusesPool.Add(newBonusObject);
					
					return;
				}
			}
		}
	}
	
	
	
	//called in catch function of BonusPickableControl
	public void BonusCatched(int p_bonusType,GameObject p_pickableBonusObject) {
		
		// Called when a pickup is caught. Extra live adds a life; any other type is reported to
		// the gameplay manager and activated. The item leaves the pool either way, so Update and
		// Reset no longer touch it.
		if (p_bonusType==BONUS_TYPE_EXTRA_LIVE) {
			GameplayManagerScript.mInstance.AddExtraLive();
		} else {
			GameplayManagerScript.mInstance.BonusActivated();
			SetBonusActive(p_bonusType,true);
		}
		
		m_pickableBonusesPool.Remove(p_pickableBonusObject);
		
	}
	
	/// <summary>
	/// Ends both seal gap entries at once, so the shared seal gap object is hidden even when both
	/// are active.
	/// </summary>
	public void SealGapHitted() {
		SetBonusActive(BONUS_TYPE_SEAL_GAP,false);
		SetBonusActive(BONUS_TYPE_SEAL_GAP_3SEC,false);
	}
	
	
	
	/// <summary>
	/// Splits the first active ball into several. A sticky-held source ball gets a kick-out force
	/// and its tweens stopped before cloning. The clones use identity rotation, so Translate moves
	/// them along world axes, offset to either side based on the angle between the ball's velocity
	/// and Vector3.left.
	/// </summary>
	private void ActivateMultiball(int numberOfBalls,bool p_activate) {
		
		if (p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedMultiball3Sound();
			if (BallControl.GetActiveBallsCount()>0) {
				GameObject multiballSourceBall = BallControl.GetFirstActiveBall();
				
				if (multiballSourceBall.GetComponent<BallControl>().m_stickyPadCatchedBall) {
					multiballSourceBall.GetComponent<BallControl>().AddKickOutForce();
				}
				multiballSourceBall.GetComponent<BallControl>().StopTweens();
				
                // Two-ball version: two clones are offset by 0.55 of the ball size and pushed with
                // the source velocity turned by +7.5° and -7.5° around Y. The source is then
                // deactivated, which leaves two balls where there was one.
                if (numberOfBalls == 2) {
                	GameObject newBall2 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					float angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.x*0.55f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*0.5f);
					else 
						newBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*0.55f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*0.5f);
					newBall2.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, 7.5f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall2.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall2.SetActive(true);
					newBall2.transform.parent = multiballSourceBall.transform.parent;
					
					GameObject newBall3 = null;
					newBall3 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*0.55f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*0.5f);
					else 
						newBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*0.55f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*0.5f);
					newBall3.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, -7.5f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall3.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall3.SetActive(true);
					newBall3.transform.parent = multiballSourceBall.transform.parent;
					
					newBall2.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall3.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					
					multiballSourceBall.SetActive(false);
					
					
                } else if (numberOfBalls == 3) {
					
                	GameObject newBall2 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					float angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					else 
						newBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					newBall2.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, 15f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall2.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall2.SetActive(true);
					newBall2.transform.parent = multiballSourceBall.transform.parent;
					
					GameObject newBall3 = null;
					newBall3 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					else 
						newBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					newBall3.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, -15f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall3.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall3.SetActive(true);
					newBall3.transform.parent = multiballSourceBall.transform.parent;
					
					multiballSourceBall.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall2.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall3.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					
				} else if (numberOfBalls == 5) {
					
					GameObject newBall2 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					float angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					else 
						newBall2.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					newBall2.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, 15f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall2.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall2.SetActive(true);
					newBall2.transform.parent = multiballSourceBall.transform.parent;
					
					GameObject newBall3 = null;
					newBall3 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					else 
						newBall3.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*1.1f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*1.1f);
					newBall3.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, -15f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall3.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall3.SetActive(true);
					newBall3.transform.parent = multiballSourceBall.transform.parent;
					
					GameObject newBall4 = null;
					newBall4 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall4.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*2.2f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*2.2f);
					else 
						newBall4.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*2.2f, 0, Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*2.2f);
					newBall4.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, 30f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall4.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall4.SetActive(true);
					newBall4.transform.parent = multiballSourceBall.transform.parent;
					
					GameObject newBall5 = null;
					newBall5 = Instantiate(multiballSourceBall, multiballSourceBall.transform.position, Quaternion.identity);
					angle = Vector3.Angle(Vector3.left, multiballSourceBall.GetComponent<Rigidbody>().velocity);
					if (multiballSourceBall.GetComponent<Rigidbody>().velocity.z > 0)
						newBall5.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(-angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*2.2f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*2.2f);
					else 
						newBall5.transform.Translate(Mathf.Sin(Mathf.Deg2Rad*(angle))*multiballSourceBall.GetComponent<Collider>().bounds.size.x*2.2f, 0, -Mathf.Cos(Mathf.Deg2Rad*angle)*multiballSourceBall.GetComponent<Collider>().bounds.size.z*2.2f);
					newBall5.GetComponent<Rigidbody>().AddForce(Quaternion.Euler(0, -30f, 0)*multiballSourceBall.GetComponent<Rigidbody>().velocity);
					newBall5.GetComponent<Rigidbody>().angularVelocity = multiballSourceBall.GetComponent<Rigidbody>().angularVelocity;
					newBall5.SetActive(true);
					newBall5.transform.parent = multiballSourceBall.transform.parent;
					
					multiballSourceBall.GetComponent<BallControl>().m_isSmallBall = true;
					newBall2.GetComponent<BallControl>().m_isSmallBall = true;
					newBall4.GetComponent<BallControl>().m_isSmallBall = true;
					newBall3.GetComponent<BallControl>().m_isSmallBall = true;
					newBall5.GetComponent<BallControl>().m_isSmallBall = true;
					
					multiballSourceBall.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall2.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall3.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall4.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					newBall5.GetComponent<BallControl>().UpdateTrailBasedOnBallType(false);
					
					m_activateLightBallInNextFrame =true;
				}
			}
			
		} else {
		
			// The deactivation branch ignores numberOfBalls. It restores normal mass, scale and
			// colliders only when exactly one mini ball is still active.
			if (BallControl.GetActiveMiniBallsCount()==1) {
				foreach (GameObject ball in BallControl.s_ballsPool) {
					if (ball != null && ball.GetComponent<BallControl>().IsBallActive() && ball.GetComponent<BallControl>().m_isSmallBall) {
						ball.GetComponent<Rigidbody>().mass = BallControl.s_initialBallMass;
						iTween.ScaleTo(ball,BallControl.s_initialBallScale,0.1f);	
						ball.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);
						
						ball.GetComponent<BallControl>().m_isSmallBall = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Big and small ball exclude each other: activating big first ends small ball. All active
	/// balls get mass 250 and are tweened to 1.5 scale over 0.1 seconds.
	/// </summary>
	private void ActivateBigBall(bool p_activate) {
		
		if (p_activate) {

			if (GetBonusActive(BONUS_TYPE_SMALL_BALL)) {
				SetBonusActive(BONUS_TYPE_SMALL_BALL,false);
			}
			
			foreach (GameObject ball in BallControl.s_ballsPool) {
				if (ball != null && ball.GetComponent<BallControl>().IsBallActive()) {
					ball.GetComponent<Rigidbody>().mass = 250;
					iTween.ScaleTo(ball,new Vector3(1.5f,1.5f,1.5f),0.1f);					
					ball.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);
				}
			}
			
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedBigBallSound();
			
		} else {
		
			foreach (GameObject ball in BallControl.s_ballsPool) {
				if (ball != null && ball.GetComponent<BallControl>().IsBallActive()) {
					ball.GetComponent<Rigidbody>().mass = BallControl.s_initialBallMass;
					iTween.ScaleTo(ball,BallControl.s_initialBallScale,0.1f);					
					ball.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);
					// On deactivation the trail is forced back to normal size 0.2 seconds later,
					// after the 0.1-second scale tween has finished.
					StartCoroutine(UpdateBallTrailsAfterDelay(ball,0.2f,true));
				}
			}
		}
	}

	/// <summary>
	/// Ends big ball first, then sets every active ball to mass 1 and half scale with the
	/// small-ball collider setup. The mini multiball also uses this to shrink its balls.
	/// </summary>
	private void ActivateSmallBall(bool p_activate) {
		
		if (p_activate) {
			
			if (GetBonusActive(BONUS_TYPE_BIG_BALL)) {
				SetBonusActive(BONUS_TYPE_BIG_BALL,false);
			}
			
			foreach (GameObject ball in BallControl.s_ballsPool) {
				if (ball != null && ball.GetComponent<BallControl>().IsBallActive()) {
					ball.GetComponent<Rigidbody>().mass = 1;
					iTween.ScaleTo(ball,new Vector3(0.5f,0.5f,0.5f),0.1f);
					ball.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(true);
					
					ball.GetComponent<BallControl>().m_isSmallBall = true;
				}
			}
			
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSmallBallSound();
			
		} else {
		
			foreach (GameObject ball in BallControl.s_ballsPool) {
				if (ball != null && ball.GetComponent<BallControl>().IsBallActive()) {
					ball.GetComponent<Rigidbody>().mass = BallControl.s_initialBallMass;
					iTween.ScaleTo(ball,BallControl.s_initialBallScale,0.1f);					
					ball.GetComponent<BallControl>().UpdateCollidersBasedOnBallType(false);
					StartCoroutine(UpdateBallTrailsAfterDelay(ball,0.2f,true));
					
					ball.GetComponent<BallControl>().m_isSmallBall = false;
				}
			}
		}
	}

    /// <summary>
    /// Both seal gap entries share this one object, and SetBonusActive decides when it may be
    /// hidden. m_sealGapObject must already be found here, since it is used without a check.
    /// </summary>
    private void ActivateSealGap(bool p_activate) {
		if (p_activate) {
			m_sealGapObject.SetActive(true);
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSealGapSound();
		} else {

			m_sealGapObject.SetActive(false);
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().StopSealGapActiveSound();
		}
	}
	
	private void ActivateStickyPad(bool p_activate) {
		if (p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedStickyPadSound();
			// Tints the pad yellow (RGB 251, 255, 50) while sticky pad is active; deactivation
			// returns it to the pad's base colour.
			m_padObject.GetComponent<PadControl>().ColorTo(new Color(251f/255f,1f,50f/255f));
		} else {
			m_padObject.GetComponent<PadControl>().ColorToBaseColor();	
		}
	}
	
	private void ActivateShootingPad(bool p_activate) {
	}

	private void ActivateInstantCharge(bool p_activate) {
		if (p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedChargeSound();
			m_padObject.GetComponent<PadControl>().SetPadChargedFXActive(true);
			
		} else {
			m_padObject.GetComponent<PadControl>().SetPadChargedFXActive(false);
		}
	}

	private void ActivateElectricBall(bool p_activate) {
		
		if (p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedElectricBallSound();
		}
		
		if (!p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().StopElectricBallSound();
		}
	}
	
	
	public void ActivateThunderStrike(bool p_activate) {
	}
	
	private void ActivateWidePad(bool p_activate) {
		if (p_activate) {
			if (GetBonusActive(BONUS_TYPE_SMALL_PAD)) {
				SetBonusActive(BONUS_TYPE_SMALL_PAD,false);
			}
			
			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL_WIDE);
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedBigPadSound();
		} else {
			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL);
		}
	}
	
	private void ActivateSmallPad(bool p_activate) {
		if (p_activate) {
			if (GetBonusActive(BONUS_TYPE_WIDE_PAD)) {
				SetBonusActive(BONUS_TYPE_WIDE_PAD,false);
			}
			
			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL_SMALL);
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSmallPadSound();
		} else {
			m_padObject.GetComponent<PadControl>().SetCurrentPadObject(PadControl.PAD_TYPE_NORMAL);
		}
	}
	
	
	/// <summary>
	/// Does nothing when no frog camera is assigned. Each switch copies the pose of the camera
	/// Camera.main returns onto the camera being enabled, then smoothly rotates it to its stored
	/// initial rotation, so the view turns instead of jumping.
	/// </summary>
	private void ActivateFrogView(bool p_activate) {
		if (m_frogCamera != null) {
			if (p_activate) {
				m_frogCamera.transform.position = Camera.main.transform.position;
				m_frogCamera.transform.rotation = Camera.main.transform.rotation;
				m_frogCamera.GetComponent<SmoothRorationChange>().StartRotation(m_initialFrogCameraRotation);
				m_frogCamera.SetActive(true);
				m_mainCamera.SetActive(false);
				
			} else {
				m_mainCamera.transform.position = Camera.main.transform.position;
				m_mainCamera.transform.rotation = Camera.main.transform.rotation;
				m_mainCamera.GetComponent<SmoothRorationChange>().StartRotation(m_initialMainCameraRotation);
				m_mainCamera.SetActive(true);
				m_frogCamera.SetActive(false);
			}
		}
	}
	
	private void ActivateExplodingBall(bool p_activate) {
		if (p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedExplodingBallSound();
		} else {
		}
	}
	
	/// <summary>
	/// Activating slow ball ends fast ball, and fast ball does the reverse, so the two are never on
	/// together.
	/// </summary>
	private void ActivateSlowBall(bool p_activate) {
		
		if (p_activate) {
			if (GetBonusActive(BONUS_TYPE_FAST_BALL)) {
				SetBonusActive(BONUS_TYPE_FAST_BALL,false);
			}
		} else {
		}
	}

	
	private void ActivateFastBall(bool p_activate) {
		if (p_activate) {
			if (GetBonusActive(BONUS_TYPE_SLOW_BALL_DONT_USE_ME)) {
				SetBonusActive(BONUS_TYPE_SLOW_BALL_DONT_USE_ME,false);
			}
			
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedSmallBallSound();
		} else {
		}
	}
	
	
	private void ActivateDrunkBall(bool p_activate) {
		if (p_activate) {
			GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusActivatedDrunkBallSound();
		} else {
		}
	}
	
	private void ActivateMagneticBall(bool p_activate) {
		if (p_activate) {
			
		}
	}
	
	
	
	/// <summary>
	/// Central on/off switch used by pickups, timers, Reset and the bonuses themselves. It runs the
	/// effect, updates the HUD icon, stores the flag, and resets the start time on both activation
	/// and deactivation. Updating the trail of every active ball 0.2 seconds later lets it pick up
	/// the new ball type.
	/// </summary>
	public void SetBonusActive(int p_bonus,bool p_activate) {
	
		if (p_bonus==BONUS_TYPE_MULTI_BALL2) {
			ActivateMultiball(2,p_activate);
		} else if (p_bonus==BONUS_TYPE_MULTI_BALL3) {
			ActivateMultiball(3,p_activate);
		} else if (p_bonus==BONUS_TYPE_BIG_BALL) {
			ActivateBigBall(p_activate);
		} else if (p_bonus==BONUS_TYPE_SMALL_BALL) {
			// These early returns skip the flag, HUD and start-time updates too, so small ball is
			// never recorded as active while balls stick to the pad at start or sticky pad is on.
			if (p_activate && BallControl.s_isInStickingToPadModeOnBallStart ) return;
			if (p_activate && GetBonusActive(BONUS_TYPE_STICKY_PAD) ) return;
			ActivateSmallBall(p_activate);
		} else if (p_bonus==BONUS_TYPE_SEAL_GAP || p_bonus==BONUS_TYPE_SEAL_GAP_3SEC) {
			// Deactivating one seal gap entry hides the object only if the other entry is not
			// active. Example: with the 20-second entry running, the 3-second entry expiring
			// leaves the seal in place.
			if (p_activate || !GetBonusActive(p_bonus==BONUS_TYPE_SEAL_GAP ? BONUS_TYPE_SEAL_GAP_3SEC : BONUS_TYPE_SEAL_GAP))
				ActivateSealGap(p_activate);
		} else if (p_bonus==BONUS_TYPE_WIDE_PAD) {
			ActivateWidePad(p_activate);
		} else if (p_bonus==BONUS_TYPE_SMALL_PAD) {
			ActivateSmallPad(p_activate);
		} else if (p_bonus==BONUS_TYPE_FROG_VIEW) {
			ActivateFrogView(p_activate);
		} else if (p_bonus==BONUS_TYPE_EXPLODING_BALL) {
			ActivateExplodingBall(p_activate);
		} else if (p_bonus==BONUS_TYPE_SLOW_BALL_DONT_USE_ME) {
			ActivateSlowBall(p_activate);
		} else if (p_bonus==BONUS_TYPE_FAST_BALL) {
			ActivateFastBall(p_activate);
		} else if (p_bonus==BONUS_TYPE_DRUNK_BALL) {
			ActivateDrunkBall(p_activate);
		} else if (p_bonus==BONUS_TYPE_MULTI_BALL_MINI) {
			ActivateMultiball(5,p_activate);
		} else if (p_bonus==BONUS_TYPE_MAGNETIC_BLOCKS) {
			ActivateMagneticBall(p_activate);
		}else if (p_bonus==BONUS_TYPE_STICKY_PAD) {
			ActivateStickyPad(p_activate);
		}else if (p_bonus==BONUS_TYPE_INSTANT_CHARGE) {
			ActivateInstantCharge(p_activate);
		}else if (p_bonus==BONUS_TYPE_ELECTRIC_BALL) {
			ActivateElectricBall(p_activate);
		}else if (p_bonus==BONUS_TYPE_THUNDER_STRIKE) {
			ActivateThunderStrike(p_activate);
		}
		
		// The HUD call and the flag update come after the effect call, so an Activate* method that
		// itself calls SetBonusActive for a conflicting bonus finishes that bonus first.
		m_HUD.GetComponent<HUDConrolScript>().SetBonusIconActive(p_bonus,p_activate);
		
		m_bonusActive[p_bonus] = p_activate;
		m_bonusStartTime[p_bonus] = Time.time;
		
	
		
		foreach (GameObject ball in BallControl.s_ballsPool) {
			if (ball != null && ball.GetComponent<BallControl>().IsBallActive()) {
				StartCoroutine(UpdateBallTrailsAfterDelay(ball,0.2f));
			}
		}
	}
	
	public bool GetBonusActive(int p_bonus) {
		return m_bonusActive[p_bonus];
	}
	
	
	//Method to turn bonus spawning ON and OFF
	public void BonusSpawningSwitched() {
		
		// Flips the spawning flag, then updates each direct HUD child tagged hudButton_bonusOnOff
		// to match: green with " ON" in its text, or red with " OFF".
		if (m_bonusSpawningActive) {
			m_bonusSpawningActive = false;
		}
		else {
			m_bonusSpawningActive = true;
		}
		

		foreach (Transform child in m_HUD.transform)
		{	
			if (child.gameObject.CompareTag("hudButton_bonusOnOff")) {
				if (m_bonusSpawningActive) {
					child.gameObject.GetComponent<GUIText>().color = new Color32(0,255,0,255);
					child.gameObject.GetComponent<GUIText>().text = child.gameObject.GetComponent<GUIText>().text.Replace(" OFF"," ON");
				} else {
					child.gameObject.GetComponent<GUIText>().color = new Color32(255,0,0,255);
					child.gameObject.GetComponent<GUIText>().text = child.gameObject.GetComponent<GUIText>().text.Replace(" ON"," OFF");
				}
			}
		}
		
	}
	
	
	
	//finds object in given layout by tag and returns it
	private GameObject FindObjectInChildrensByTag(string tag,GameObject parentObject) {
		// Searches up to three levels below parentObject, depth first in child order, and returns
		// the first match; deeper objects and parentObject itself are not checked. Returns null
		// when nothing matches, so FixedUpdate tries again on the next step.
		foreach (Transform child in parentObject.transform)	{
			if (child.CompareTag(tag)) return child.gameObject;
			
			foreach (Transform childA in child)	{
				if (childA.CompareTag(tag)) return childA.gameObject;
				
				foreach (Transform childB in childA) {
					if (childB.CompareTag(tag)) return childB.gameObject;
				}
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Coroutine that updates a ball's trail after a delay; p_forceToNormalSize is passed through
	/// to UpdateTrailBasedOnBallType.
	/// </summary>
	IEnumerator UpdateBallTrailsAfterDelay (GameObject p_ball, float p_delay, bool p_forceToNormalSize = false)
	{
		
		yield return new WaitForSeconds(p_delay);
		
		// The ball may have been destroyed during the wait, so it is checked before use.
		if (p_ball != null) {
			p_ball.GetComponent<BallControl>().UpdateTrailBasedOnBallType(p_forceToNormalSize);
		}
	}
	
}
