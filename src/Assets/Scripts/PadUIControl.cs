/*
 * Keeps a pad cursor over a list of on-screen UI buttons and steps it to the next button in a
 * chosen direction. The cursor is a pair of integer coordinates. Each of the four
 * GetUIButtonOnThe... methods looks only at buttons whose collider centre lies strictly beyond the
 * cursor along one axis, returns the nearest of those by straight-line distance, and moves the
 * cursor onto that button's centre. Each call therefore starts from wherever the previous call
 * left the cursor. Every entry in m_activeUIButtons needs a BoxCollider on itself or on a child,
 * because every search reads its bounds.
 */
using UnityEngine;
using System.Collections.Generic;


public class PadUIControl : MonoBehaviour {
	
	public static bool s_isInGame = false;
	
	//using singletons
	public static PadUIControl mInstance;
	
	
	public List<GameObject> m_activeUIButtons;
	
	public GameObject m_tmpGO;
	public GameObject m_selectedUIButton;
	public GameObject m_previouslySelectedUIButton;
	
	/// <summary>
	/// The cursor uses the same units as the colliders' world bounds. Only x and y are used, and
	/// both are stored truncated to int.
	/// </summary>
	public int m_currentPadPositionX;
	public int m_currentPadPositionY;
	
	private bool m_switchedSelectedUIButtonInThisMove;
	public bool m_clickedUIButtonInThisMove;
	
	private float m_joystickMovementModifier = 60f;
	private float m_mouseSensitivityModifier = 1f;
		
	
	/// <summary>
	/// Lazy lookup that returns mInstance if set, else the first PadUIControl in the scene, else
	/// one added to the GameObject named PadUIControl; whichever it finds is cached in mInstance.
	/// </summary>
	private static PadUIControl instance
	{
		get
		{
			
			// if the mInstance variable is NULL, look for this component
			if(mInstance == null ) {
				mInstance = FindObjectOfType( typeof ( PadUIControl ) ) as PadUIControl;
				
				// if this component is not found, create a new GameObject with this component added,
				// and then use it to do our work
				
				if(mInstance == null) {
					mInstance = GameObject.Find("PadUIControl").AddComponent<PadUIControl>();
				}
			}
			
			return mInstance;
		}
	}
	
	
	void Awake()
	{
		// create an instance if there isn't one already.
		if(mInstance == null)
			mInstance = this;
	}
	
	void Start () {
		
		// Starting far to the left means the first GetUIButtonOnTheRight considers every button
		// whose truncated centre x exceeds -10000 and takes the one nearest to (-10000, 0).
		m_currentPadPositionX = -10000;
		m_currentPadPositionY = 0;

		// These resets go through mInstance, so they clear the selection on the shared instance
		// that Awake set.
		mInstance.m_previouslySelectedUIButton = null;
		mInstance.m_selectedUIButton = null;
		mInstance.m_tmpGO = null;
		m_switchedSelectedUIButtonInThisMove = false;
		m_clickedUIButtonInThisMove = false;
	}
	
	
	
	void FixedUpdate () {
		
	}
	
	void Update () {

	}

	void UpdateSelectedUIButton(){
		
	}
	public static void CleanActiveButtonsList()
	{
	}
		
	public static void UpdateActiveButtonsList(){
	}
	
	
	/// <summary>
	/// Example: with the cursor at (0, 0) and buttons centred at (3, 4) and (5, 0), both have x
	/// &gt; 0 and both are 5 away. Because the test is &lt;=, the later one in the list wins, and
	/// the cursor moves to (5, 0).
	/// </summary>
	public GameObject GetUIButtonOnTheRight()
	{
		GameObject UIButtonOnTheRightObject = null;
				
		float dist= 99999f;
		float oldDist =  99999f;
		
		foreach( GameObject tmpGO in m_activeUIButtons )
		{
			//case they are on the right
			if( (int)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center.x > m_currentPadPositionX )
			{
				dist = Vector2.Distance(  (Vector2)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( UIButtonOnTheRightObject != null )
					oldDist = Vector2.Distance(  (Vector2)UIButtonOnTheRightObject.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				// oldDist stays 99999 until a candidate is found, so the first button beyond the
				// cursor is taken if it is closer than that. Later buttons replace it when they
				// are no farther.
				if( dist <= oldDist )
					UIButtonOnTheRightObject = tmpGO;
			}
		}
		
		// If no button lies beyond the cursor, the cursor stays where it is and null is returned.
		if( UIButtonOnTheRightObject != null )
		{
			m_currentPadPositionX = (int)UIButtonOnTheRightObject.GetComponentInChildren<BoxCollider>().bounds.center.x;
			m_currentPadPositionY = (int)UIButtonOnTheRightObject.GetComponentInChildren<BoxCollider>().bounds.center.y;
		}
		
		return UIButtonOnTheRightObject;
	}
	
	/// <summary>
	/// Mirror of GetUIButtonOnTheRight that keeps buttons whose truncated centre x is below the
	/// cursor x.
	/// </summary>
	public GameObject GetUIButtonOnTheLeft()
	{
		GameObject UIButtonOnTheLeftObject = null;
		
		float dist= 99999f;
		float oldDist =  99999f;
		
		foreach( GameObject tmpGO in m_activeUIButtons )
		{
			if( (int)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center.x < m_currentPadPositionX )
			{
				dist = Vector2.Distance(  (Vector2)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( UIButtonOnTheLeftObject != null )
					oldDist = Vector2.Distance(  (Vector2)UIButtonOnTheLeftObject.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( dist <= oldDist )
					UIButtonOnTheLeftObject = tmpGO;
			}
		}
		
		if( UIButtonOnTheLeftObject != null )
		{
			m_currentPadPositionX = (int)UIButtonOnTheLeftObject.GetComponentInChildren<BoxCollider>().bounds.center.x;
			m_currentPadPositionY = (int)UIButtonOnTheLeftObject.GetComponentInChildren<BoxCollider>().bounds.center.y;
		}
		
		return UIButtonOnTheLeftObject;
	}
	
	/// <summary>
	/// Same search along y, keeping buttons whose truncated centre y is above the cursor y.
	/// </summary>
	public GameObject GetUIButtonOnTheTop()
	{
		GameObject UIButtonOnTheTopObject = null;
		
		float dist= 99999f;
		float oldDist =  99999f;
		
		foreach( GameObject tmpGO in m_activeUIButtons )
		{
			if( (int)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center.y > m_currentPadPositionY )
			{
				dist = Vector2.Distance(  (Vector2)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( UIButtonOnTheTopObject != null )
					oldDist = Vector2.Distance(  (Vector2)UIButtonOnTheTopObject.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( dist <= oldDist )
					UIButtonOnTheTopObject = tmpGO;
			}
		}
		
		if( UIButtonOnTheTopObject != null )
		{
			m_currentPadPositionX = (int)UIButtonOnTheTopObject.GetComponentInChildren<BoxCollider>().bounds.center.x;
			m_currentPadPositionY = (int)UIButtonOnTheTopObject.GetComponentInChildren<BoxCollider>().bounds.center.y;
		}
		
		return UIButtonOnTheTopObject;
	}
	
	/// <summary>
	/// Same search along y, keeping buttons whose truncated centre y is below the cursor y.
	/// </summary>
	public GameObject GetUIButtonOnTheBottom()
	{
		GameObject UIButtonOnTheBottomObject = null;
		
		float dist= 99999f;
		float oldDist =  99999f;
		
		foreach( GameObject tmpGO in m_activeUIButtons )
		{
			if( (int)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center.y < m_currentPadPositionY )
			{
				dist = Vector2.Distance(  (Vector2)tmpGO.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( UIButtonOnTheBottomObject != null )
					oldDist = Vector2.Distance(  (Vector2)UIButtonOnTheBottomObject.GetComponentInChildren<BoxCollider>().bounds.center, new Vector2( m_currentPadPositionX, m_currentPadPositionY )   );
					
				if( dist <= oldDist )
					UIButtonOnTheBottomObject = tmpGO;
			}
		}
		
		if( UIButtonOnTheBottomObject != null )
		{
			m_currentPadPositionX = (int)UIButtonOnTheBottomObject.GetComponentInChildren<BoxCollider>().bounds.center.x;
			m_currentPadPositionY = (int)UIButtonOnTheBottomObject.GetComponentInChildren<BoxCollider>().bounds.center.y;
		}
		
		return UIButtonOnTheBottomObject;
	}
}
