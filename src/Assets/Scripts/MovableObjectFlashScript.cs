/*
 * Fades this object's material alpha to show how fast its parent, or failing that its grandparent,
 * is moving or spinning, and turns the renderer off while the alpha is zero. Each frame Update
 * first syncs Renderer.enabled with whether the alpha is zero. It then checks the parent's
 * Rigidbody for linear velocity before angular velocity, and if that gives no motion it checks the
 * grandparent the same way. The first moving body found sets a target alpha through
 * iTween.FadeUpdate over one second. If none moves, the alpha fades to zero over three seconds.
 */
using UnityEngine;
using System.Collections;

public class MovableObjectFlashScript : MonoBehaviour {
	/// <summary>
	/// Tracks Renderer.enabled so the renderer is only switched when the alpha crosses zero.
	/// </summary>
	bool m_rendererEnabled;
	float m_targetAlpha = 128;
	/// <summary>
	/// Scales speed onto a 0–255 alpha; with the default 6, a speed of 10 gives 60, which is 60/255
	/// ≈ 0.24 alpha.
	/// </summary>
	public float m_lightnessMultipler = 6;
	
	// Use this for initialization
	void Start ()
	{
		m_rendererEnabled = false;
		// Starts hidden; Update turns the renderer on once the material alpha becomes nonzero.
		gameObject.GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( gameObject.GetComponent<Renderer>().material.color.a == 0 && m_rendererEnabled == true )
		{
			m_rendererEnabled = false;
			gameObject.GetComponent<Renderer>().enabled = false;
		}
		else if ( gameObject.GetComponent<Renderer>().material.color.a != 0 && m_rendererEnabled == false )
		{
			m_rendererEnabled = true;
			gameObject.GetComponent<Renderer>().enabled = true;
		}
		
		// Set by whichever branch starts a fade, so the grandparent check and the fade-out are
		// skipped.
		bool atLeastOneCase = false;
	
		//check own rigidbody velocity
		if ( transform.parent.GetComponent<Rigidbody>() != null && atLeastOneCase == false )
		{
			if ( transform.parent.GetComponent<Rigidbody>().velocity != Vector3.zero )	
			{
				float movementSpeed = Mathf.Abs (transform.parent.GetComponent<Rigidbody>().velocity.magnitude);
				
				float targetAlpha = movementSpeed * m_lightnessMultipler;
				// Caps brightness at 196 of 255 (about 0.77); with the default multiplier this cap
				// is reached at a speed of about 32.7.
				if ( targetAlpha >= 196 )
				{
					targetAlpha = 196;
				}
				
				Hashtable args = new Hashtable();
			
				args.Add ("alpha", targetAlpha/255.0f);
				args.Add ("time", 1);
				
				iTween.FadeUpdate(gameObject,args);	
				
				atLeastOneCase = true;
			}
			else if ( transform.parent.GetComponent<Rigidbody>().angularVelocity != Vector3.zero )
			{
				float movementSpeed = Mathf.Abs (transform.parent.GetComponent<Rigidbody>().angularVelocity.magnitude);
				
				// Angular speed in radians per second gets an extra ×8: at 2 rad/s with multiplier
				// 6 the value is 96, about 0.38 alpha.
				float targetAlpha = movementSpeed * m_lightnessMultipler * 8;
				
				if ( targetAlpha >= 196 )
				{
					targetAlpha = 196;
				}
				
				Hashtable args = new Hashtable();
			
				args.Add ("alpha", targetAlpha/255.0f);
				args.Add ("time", 1);
				
				iTween.FadeUpdate(gameObject,args);
				
				atLeastOneCase = true;
			}
		}
		
		//check parent's parent rigidbody velocity
		if ( transform.parent.transform.parent != null && atLeastOneCase == false )
		{
			// Same rules as the parent check, applied to the grandparent's Rigidbody.
			if ( transform.parent.transform.parent.GetComponent<Rigidbody>() != null )
			{
				if ( transform.parent.transform.parent.GetComponent<Rigidbody>().velocity != Vector3.zero )	
				{
					float movementSpeed = Mathf.Abs (transform.parent.transform.parent.GetComponent<Rigidbody>().velocity.magnitude);
					
					float targetAlpha = movementSpeed * m_lightnessMultipler;
					if ( targetAlpha >= 196 )
					{
						targetAlpha = 196;
					}
	
					Hashtable args = new Hashtable();
			
					args.Add ("alpha", targetAlpha/255.0f);
					args.Add ("time", 1);
					
					iTween.FadeUpdate(gameObject,args);
					
					atLeastOneCase = true;
				}
				else if ( transform.parent.transform.parent.GetComponent<Rigidbody>().angularVelocity != Vector3.zero )
				{
					float movementSpeed = Mathf.Abs (transform.parent.transform.parent.GetComponent<Rigidbody>().angularVelocity.magnitude);
					
					float targetAlpha = movementSpeed * m_lightnessMultipler * 8;
					
					if ( targetAlpha >= 196 )
					{
						targetAlpha = 196;
					}
	
					Hashtable args = new Hashtable();
			
					args.Add ("alpha", targetAlpha/255.0f);
					args.Add ("time", 1);
					
					iTween.FadeUpdate(gameObject,args);
					
					atLeastOneCase = true;
				}
			}
		}
		
		
		// Nothing is moving, so fade out over three seconds, skipping the call once the alpha is
		// already zero.
		if ( atLeastOneCase == false )
		{
			if ( GetComponent<Renderer>().material.color.a != 0 )
			{
				Hashtable args = new Hashtable();
			
				args.Add ("alpha", 0.0f);
				args.Add ("time", 3.0f);
				
				iTween.FadeUpdate(gameObject,args);
			}
		}
		
	}
}
