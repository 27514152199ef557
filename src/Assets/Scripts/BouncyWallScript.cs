/*
 * When a ball hits, nudges the wall 0.25 along its horizontal right direction over 0.1 s, then
 * moves it back over 0.2 s. It also starts the ball's bouncy-wall action and plays a sound if
 * sounds are on. InitAction and FinishAction turn the collider on or off.
 */
using UnityEngine;
using System.Collections;

public class BouncyWallScript : DefaultAction {
	
	private int m_bounceCounter;
	/// <summary>
	/// Both tweens use this rest point, so repeated hits always return the wall to the same place.
	/// Reset captures it again.
	/// </summary>
	private Vector3 m_initialPosition;
	private Vector3 m_initialScale;
	private Vector3 m_bouncePosition;
	private bool m_bouncing;
	private bool m_enabled = true;

	// Use this for initialization
	void Start () {
	
		Reset();
		
	}
	
	public void Reset () {
		
		m_bouncing = false;
	
		m_bounceCounter = 0;
		m_initialPosition = transform.position;
		m_initialScale = transform.lossyScale;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
		if(collision.gameObject.tag.Contains("ball"))
		{
			// Flattening y shortens the nudge below 0.25 if the wall's right axis is tilted.
			Vector3 pos = gameObject.transform.right;
			pos.y = 0;
			pos*=0.25f;
			
			Hashtable param = new Hashtable();
			param.Add("position", m_initialPosition + pos);
			param.Add("time", 0.1f);
			param.Add("space", Space.World);
			param.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.MoveTo(gameObject,param);
			
			Hashtable param2 = new Hashtable();
			param2.Add("position", m_initialPosition);
			param2.Add("time", 0.2f);
			// The 0.1 s delay starts the return just as the outward move ends.
			param2.Add("delay", 0.1f);
			param2.Add("space", Space.World);
			param2.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.MoveTo(gameObject,param2);
			
			collision.gameObject.GetComponent<BallControl>().StartBouncyWallAction();
			
			if(ApplicationInitialSetup.s_soundsEnabled)
				gameObject.GetComponent<AudioSource>().Play();
		}
		
	}
	
	public override void InitAction()
	{
		m_enabled = true;
		gameObject.GetComponent<Collider>().enabled = true;
	}
	
	public override void FinishAction()
	{	
		m_enabled = false;
		// With the collider off, balls no longer trigger OnCollisionEnter.
		gameObject.GetComponent<Collider>().enabled = false;
	}
}
