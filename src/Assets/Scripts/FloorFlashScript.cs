/*
 * Flashes this floor when a collider tagged with "ball" or "Block" enters its trigger, tweening
 * material alpha up and then back to zero with LeanTween. Update turns the renderer on only while
 * alpha is above 0.02, so a fully faded floor is not drawn.
 */
using UnityEngine;



public class FloorFlashScript : MonoBehaviour
{
 
  bool m_rendererEnabled;

	/// <summary>
	/// Step per hit on a 0–255 scale: 47.5/255, about 0.186, is added to the current alpha and
	/// capped at 1.
	/// </summary>
	float m_targetAlpha = 47.5f;

  int m_collidingWithBlockCounter;
  int m_triggerStayCounter = 0;

	// Use this for initialization
	void Start ()
  {
		m_rendererEnabled = false;

    this.gameObject.GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
  {
    if(m_rendererEnabled == true)
    {
      if(this.gameObject.GetComponent<Renderer>().material.color.a <= 0.02f)
      {
        m_rendererEnabled = false;
        this.gameObject.GetComponent<Renderer>().enabled = false;
      }
    }
    else
    {
      if(this.gameObject.GetComponent<Renderer>().material.color.a > 0.02f)
      {
        m_rendererEnabled = true;
        this.gameObject.GetComponent<Renderer>().enabled = true;
      }
    }
	}
  
  void OnTriggerEnter (Collider collider)
  {
	  float targetTime = 2;

	  // The fade-out lasts 1 second.
	  targetTime = 1;

	if (collider.gameObject.tag.Contains("ball")) {
	    float currentAlpha = this.gameObject.GetComponent<Renderer> ().material.color.a;
	    float toReach = (m_targetAlpha / 255) + this.gameObject.GetComponent<Renderer> ().material.color.a;
	    if (toReach > 1) {
	      toReach = 1;
	    }

	    // Cancelling first stops any running fade, so quick repeated hits build brightness from
	    // the current alpha. The fade-out starts after 0.25 s, just after the 0.2 s rise ends.
	    LeanTween.cancel (this.gameObject);
	    LeanTween.alpha (this.gameObject, toReach, 0.2f);
	    LeanTween.alpha (this.gameObject, 0, targetTime).setDelay (0.25f);
	  }

    if (collider.gameObject.tag.Contains ("Block")) {
	    float toReach = (m_targetAlpha / 255) + this.gameObject.GetComponent<Renderer> ().material.color.a;
	    if (toReach > 1) {
	      toReach = 1;
	    }

      LeanTween.cancel (this.gameObject);
      LeanTween.alpha (this.gameObject, toReach, 0.2f);
      LeanTween.alpha (this.gameObject, 0, targetTime).setDelay (0.25f);
    }
	}
}
