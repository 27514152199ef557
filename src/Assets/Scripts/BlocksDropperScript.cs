/*
 * Holds a set of blocks hidden and frozen at the dropper, carries them along while the dropper
 * moves, then releases them one at a time, one per spawning delay. Each release unfreezes the
 * block, kicks it with an impulse, plays a drop sound and punches the exit object. Start first
 * collects the blocks, then swaps each entry for the object under CurrentLevelLayout that carries
 * the same ID, and only then hides and freezes them. Update does the carrying and releasing only
 * while m_enabled is set, and InitAction and FinishAction toggle that flag. FixedUpdate reports
 * the dropper's own movement speed to the sound manager.
 */
using UnityEngine;

public class BlocksDropperScript : DefaultAction {

	//this script is attached to blocks_dropper in every level(don't forget to copy it)

	public GameObject[] m_blocksAttached;
	/// <summary>
	/// When set, its direct children replace whatever was assigned to m_blocksAttached in Start.
	/// </summary>
	public GameObject m_blocksAttachedParent;
	public GameObject m_blockDropperExit; //assigned in editor
	public bool m_enabled = true;
	public float m_spawningDelay = 3;
	/// <summary>
	/// Set to Time.time in Start, so the first block waits a full m_spawningDelay before dropping.
	/// </summary>
	private float m_lastSpawnTime;
	/// <summary>
	/// Parallel to m_blocksAttached, with one flag per block; a dropped block is no longer carried
	/// and is never dropped again.
	/// </summary>
	private bool[] m_alreadyDropped;
	
	public bool m_randomizeStartPositionSlightly = false;
	public bool m_randomizeStartRotationSlightly = false;
	public float m_kickOutForce;

	//backup
	private Vector3 m_startingPosition;

	//sound - movement
	private float m_previousMovementSpeed;
	private float m_currentMovementSpeed;
	private Vector3 m_previousPosition;
	
	// Use this for initialization
	static GameObject s_currentLevelLayout= null;

	void Start () {
	
		m_lastSpawnTime = Time.time;

		//transform children to array
		if (m_blocksAttachedParent != null)
		{
			// The first pass only sizes the array and the second fills it in child order.
			int count = 0;
			foreach (Transform child in m_blocksAttachedParent.transform) {
				count++;
			}
			
			m_blocksAttached = new GameObject[count];
			
			count = 0;
			foreach (Transform child in m_blocksAttachedParent.transform) {
				m_blocksAttached[count] = child.gameObject;
				count++;
			}
		}
		m_currentMovementSpeed = 0;
		// Speed is clamped to 0..1, so the -999 start value makes the first UpdateMovementSound
		// call always send an update.
		m_previousMovementSpeed = -999;
		m_previousPosition = transform.position;
		// Must come after the child copy above, because it takes its length from m_blocksAttached.
		m_alreadyDropped = new bool[m_blocksAttached.Length];
		
		// Static, so it is looked up once and shared by every dropper.
		if(s_currentLevelLayout == null)
			s_currentLevelLayout = GameObject.Find("CurrentLevelLayout");
		
		// Walks twelve levels below CurrentLevelLayout and passes each object to
		// ReplaceConectedObjects, so the array ends up pointing at the layout's objects. Anything
		// deeper than the twelfth level is not checked.
		foreach (Transform child in s_currentLevelLayout.transform) {
		
			ReplaceConectedObjects(child.gameObject);
			
			foreach (Transform child2 in child) {
				
				ReplaceConectedObjects(child2.gameObject);
				
				foreach (Transform level in child2) {
					
					ReplaceConectedObjects(level.gameObject);
					
					foreach (Transform block in level) {
						ReplaceConectedObjects(block.gameObject);
						
						foreach (Transform anchor in block) {
							ReplaceConectedObjects(anchor.gameObject);
							
							foreach (Transform platform in anchor) {
								ReplaceConectedObjects(platform.gameObject);
								
								foreach (Transform corner in platform) {
									ReplaceConectedObjects(corner.gameObject);
									
									foreach (Transform plane in corner) {
										ReplaceConectedObjects(plane.gameObject);
	
										foreach (Transform control in plane) {
											ReplaceConectedObjects(control.gameObject);
											
											foreach (Transform special in control) {
												ReplaceConectedObjects(special.gameObject);
												
												foreach (Transform specialChild in special) {
												
													ReplaceConectedObjects(specialChild.gameObject);
													
													foreach (Transform specialGrandChild in specialChild) {
														ReplaceConectedObjects(specialGrandChild.gameObject);
													}
												}
											
											}
										}										
									}
								}
							}
						}
					}
				}
			}
		}
		
		for (int i=0; i<m_alreadyDropped.Length; i++) {
			m_alreadyDropped[i] = false;
			
		}

		// Offsets each axis by a value in -mass/4..mass/3.5, divided by 100, in local space. For
		// mass 2 that is about -0.005..0.0057.
		for (int i=0; i<m_blocksAttached.Length; i++) {
			
			if(m_randomizeStartPositionSlightly)
				m_blocksAttached[i].transform.Translate(	Random.Range(-m_blocksAttached[i].GetComponent<Rigidbody>().mass/4,
																 		m_blocksAttached[i].GetComponent<Rigidbody>().mass/3.5f)/100, 
															Random.Range(-m_blocksAttached[i].GetComponent<Rigidbody>().mass/4,
																		m_blocksAttached[i].GetComponent<Rigidbody>().mass/3.5f)/100 ,
															Random.Range(-m_blocksAttached[i].GetComponent<Rigidbody>().mass/4,
																		m_blocksAttached[i].GetComponent<Rigidbody>().mass/3.5f)/100);
			
			// Frozen and inactive, so the blocks stay hidden and still until Update drops them.
			m_blocksAttached[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			m_blocksAttached[i].SetActive(false); //block 
		}
	
		// Update compares the position against this to work out how far the dropper moved.
		m_startingPosition = transform.position;
	}

	/// <summary>
	/// Matches on the m_ID of the ID component. If several objects share an ID, the last one
	/// visited wins, and every object passed in needs an ID component.
	/// </summary>
	private void ReplaceConectedObjects(GameObject p_go)
	{
		for (int i=0; i<m_blocksAttached.Length; i++) {
			if(p_go.GetComponent<ID>().m_ID == m_blocksAttached[i].GetComponent<ID>().m_ID)
				m_blocksAttached[i] = p_go;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if (m_enabled==true) {
			
			if(m_startingPosition != transform.position)
			{
				// The movement since the last frame is applied in world space to blocks not yet
				// dropped, so they ride along. Dropped blocks are left to physics.
				Vector3 dir = transform.position - m_startingPosition;
				m_startingPosition = transform.position;
				
				 if (m_blocksAttached.Length > 0)
				{
					for (int i=0; i<m_blocksAttached.Length; i++) {
							if(!m_alreadyDropped[i])
								m_blocksAttached[i].transform.Translate(dir, Space.World);
					}
				}
			}
			
			if (m_blocksAttached.Length > 0)
			{
				for (int i=0; i<m_blocksAttached.Length; i++) {
						// Picks the first undropped block in array order. With a delay of 3,
						// blocks leave at 3 s intervals.
						if(m_alreadyDropped[i]==false && Time.time-m_lastSpawnTime >= m_spawningDelay)
						{
							m_lastSpawnTime = Time.time;
						m_blocksAttached[i].SetActive(true); //block 
						m_blocksAttached[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; //block
						m_blocksAttached[i].GetComponent<BlockControl>().m_isInGameplay = true;
	
						//spark effect & sounds
						GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayDropperDropSound(m_blocksAttached[i].transform.position);
				
						// The sideways impulse is random within ±1.2×mass on x and z (±2.4 for
						// mass 2), and the upward impulse is m_kickOutForce.
						if(m_randomizeStartPositionSlightly)
							m_blocksAttached[i].GetComponent<Rigidbody>().AddForce(Random.Range(-m_blocksAttached[i].GetComponent<Rigidbody>().mass*1.2f, m_blocksAttached[i].GetComponent<Rigidbody>().mass*1.2f), 
																					m_kickOutForce,
																					Random.Range(-m_blocksAttached[i].GetComponent<Rigidbody>().mass*1.2f, m_blocksAttached[i].GetComponent<Rigidbody>().mass*1.2f), ForceMode.Impulse);
						else
							m_blocksAttached[i].GetComponent<Rigidbody>().AddForce(0, m_kickOutForce, 0,ForceMode.Impulse);
						// The integer Random.Range excludes its maximum, so each axis gets 0..99.
						// VelocityChange ignores mass.
						if(m_randomizeStartRotationSlightly)
							m_blocksAttached[i].GetComponent<Rigidbody>().AddTorque(Random.Range(0,100), Random.Range(0,100), Random.Range(0,100), ForceMode.VelocityChange);
					
						m_alreadyDropped[i] = true;
						// Short delays get a smaller punch that lasts 0.75×delay, so a 0.5 s delay
						// gives 0.375 s and the punch ends before the next drop.
						if(m_spawningDelay <= 0.75f)
							iTween.PunchPosition(m_blockDropperExit, new Vector3(0f, 0.25f,0), m_spawningDelay*0.75f);
						else
							iTween.PunchPosition(m_blockDropperExit, new Vector3(0f, 0.5f,0), 0.75f);
	
						// Returning here limits it to at most one drop per frame.
						return;
					}
				}
			}
			
		}
	}
	
	void FixedUpdate()
	{
		UpdateMovementSound();
	}
		
	
	private void UpdateMovementSound()
	{
		// Distance moved since the last physics step, ×6, capped at 1: a move of 0.1 gives 0.6,
		// and a move of 0.2 gives 1.2, capped to 1.
		m_currentMovementSpeed = Vector3.Distance(m_previousPosition, transform.position);
		m_currentMovementSpeed *= 6;
			
		if(m_currentMovementSpeed > 1)
				m_currentMovementSpeed = 1;
			
		// Only changes are sent to the sound manager.
		if(m_currentMovementSpeed != m_previousMovementSpeed)
		{
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().UpdateWallMoveSound(m_currentMovementSpeed);
		}
		m_previousMovementSpeed = m_currentMovementSpeed;
		m_currentMovementSpeed = 0f;
		m_previousPosition = transform.position;
	}
	
	public override void InitAction()
	{
		m_enabled = true;
	}
	public override void FinishAction()
	{
		m_enabled = false;
	}
}
