/*
 * Flashes a wall by tweening its material alpha when a trigger collider enters. Balls give a
 * strong flash and the two igniter tags a faint one. Each flash cancels the wall's running tweens,
 * rises to a target alpha and then fades back to 0 over 2 s after a short delay.
 */
using UnityEngine;

public class WallsFlashScript : MonoBehaviour {

	private float m_timeOfBallCollision;
	private bool m_rendererEnabled;
	
	private Color32 m_flashMaterialColor;
	
	private Color32 m_flashMaterialTransColor;
	
	private float m_flashRComponentMaxValue;
	private float m_flashGComponentMaxValue;
	private float m_flashBComponentMaxValue;

	private float m_flashRComponentMaxFakeIgnitionValue;
	private float m_flashGComponentMaxFakeIgnitionValue;
	private float m_flashBComponentMaxFakeIgnitionValue;

	
	
	
	/*quanti step deve fare il colore da quello base a quello target*/
	private float m_flashRComponentIncreaseValue;
	private float m_flashGComponentIncreaseValue;
	private float m_flashBComponentIncreaseValue;
	
	private float m_flashRComponentIncreaseFakeIgnitionValue;
	private float m_flashGComponentIncreaseFakeIgnitionValue;
	private float m_flashBComponentIncreaseFakeIgnitionValue;	
	
	/// <summary>
	/// Alphas are on a 0 to 255 scale and divided by 255 when used. Transparent walls multiply them
	/// by 2.5 in Start, giving 175 and 162.5.
	/// </summary>
	private float m_targetAlpha = 70f;
	private float m_targetAlphaFakeIgnition = 65f;
	
	private float m_flashRComponentColorValue=145;
	private float m_flashGComponentColorValue=224;
	private float m_flashBComponentColorValue=255;

	public bool m_transparentWall;
	
	void Start () {
		
		if( m_transparentWall )
		{
			m_targetAlpha *= 2.5f;
			
			m_targetAlphaFakeIgnition *= 2.5f;
		}
	}
	
	void OnTriggerEnter(Collider collider){
		
		float fadeDelay = 4.0f;
		fadeDelay = 2f;
	
		// Contains is case-sensitive, so a tag such as wallsTopFlashIgniterBall does not match
		// this branch.
		if ( collider.gameObject.tag.Contains("ball") == true)
		{	
			float alpha = m_targetAlpha;
			float maxAlpha = 1.0f;
			
			// Adds to the current alpha and caps the result at 1. For example, a current alpha of
			// 0.3 plus 70/255 ≈ 0.27 gives about 0.57.
			float tmpAlpha = ((alpha/255) + GetComponent<Renderer>().material.color.a);
						
			if( tmpAlpha > maxAlpha ){
				tmpAlpha = maxAlpha;
			}
								
			// Cancelling first stops an earlier fade-out from pulling the alpha down during the
			// new rise. The fade-out starts at 0.25 s, just after the 0.2 s rise ends.
			LeanTween.cancel(gameObject);
			
			LeanTween.alpha( gameObject, tmpAlpha, 0.2f);
			LeanTween.alpha( gameObject, 0f, fadeDelay ).setDelay(0.25f);
			
		}else if( collider.gameObject.tag.CompareTo("wallsTopFlashIgniter") == 0)
		{			
			float alpha = m_targetAlphaFakeIgnition;
			float maxAlpha = 0.1f;
			
			// 65/255 ≈ 0.25 already exceeds the 0.1 cap, so with a non-negative current alpha this
			// flash always peaks at 0.1.
			float tmpAlpha = ((alpha/255) + GetComponent<Renderer>().material.color.a);
						
			if( tmpAlpha > maxAlpha ){
				tmpAlpha = maxAlpha;
			}
								
			LeanTween.cancel(gameObject);
			
			LeanTween.alpha( gameObject, tmpAlpha, 0.5f);
			LeanTween.alpha( gameObject, 0f, fadeDelay ).setDelay(0.55f);
			
		}else if( collider.gameObject.tag.CompareTo("wallsTopFlashIgniterBall") == 0)
		{	
			float alpha = m_targetAlphaFakeIgnition;
			float maxAlpha = 0.1f;
			
			// A third of the strength: 65/3/255 ≈ 0.085 from a current alpha of 0, reaching the
			// 0.1 cap once the current alpha passes about 0.015.
			float tmpAlpha = (((alpha/3)/255) + GetComponent<Renderer>().material.color.a);
						
			if( tmpAlpha > maxAlpha ){
				tmpAlpha = maxAlpha;
			}
								
			LeanTween.cancel(gameObject);
			
			LeanTween.alpha( gameObject, tmpAlpha, 0.5f);
			LeanTween.alpha( gameObject, 0f, fadeDelay ).setDelay(0.55f);			
			
		}
	}
}
