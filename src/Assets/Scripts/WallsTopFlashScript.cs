/*
 * Produces a faint flash on a top wall when igniter triggers enter, shown only at quality setting
 * 3 or above. Update hides or shows the renderer when ApplicationInitialSetup.s_qualitySettings
 * crosses that threshold, and OnTriggerEnter ignores contacts below it.
 */
using UnityEngine;

public class WallsTopFlashScript : MonoBehaviour {

	private float m_timeOfBallCollision;
	private bool m_rendererEnabled;
	
	private Color32 m_flashMaterialColor;
	
	private Color32 m_flashMaterialTransColor;
	
	private float m_flashRComponentMaxValue;
	private float m_flashGComponentMaxValue;
	private float m_flashBComponentMaxValue;
	
	/*quanti step deve fare il colore da quello base a quello target*/
	private float m_flashRComponentIncreaseValue;
	private float m_flashGComponentIncreaseValue;
	private float m_flashBComponentIncreaseValue;
	
	private float m_newFakeAlpha;
	private float m_currentFakeAlpha;
	
	/// <summary>
	/// On the 0 to 255 scale; Start raises it to 250 for transparent walls.
	/// </summary>
	private float m_targetAlpha = 100f;
	
	private float m_flashRComponentColorValue=145;
	private float m_flashGComponentColorValue=224;
	private float m_flashBComponentColorValue=255;

	public bool m_transparentWall;
	
	
	void Start () {		
		
		m_rendererEnabled = true;
		
		if( m_transparentWall )
		{
			m_targetAlpha *= 2.5f;	
		}
	}
	
	void Update(){
		
		// m_rendererEnabled mirrors the renderer state, so enabled is written only when the
		// setting crosses 3, not every frame.
		if( m_rendererEnabled )
		{
			if( ApplicationInitialSetup.s_qualitySettings < 3 )
			{
				GetComponent<Renderer>().enabled = false;	
				m_rendererEnabled = false;
			}
		}else{
			
			if( ApplicationInitialSetup.s_qualitySettings >= 3 )
			{
				GetComponent<Renderer>().enabled = true;
				m_rendererEnabled = true;
			}
		}
	}

	void OnTriggerEnter(Collider collider){
				
		if( ApplicationInitialSetup.s_qualitySettings < 3 )
			return;

		float fadeDelay = 4.0f;
		
		if( collider.gameObject.tag.CompareTo("wallsTopFlashIgniter") == 0)
		{			
			float alpha = m_targetAlpha;
			float maxAlpha = 0.1f;
			
			// 100/255 ≈ 0.39 is above the 0.1 cap, so with a non-negative current alpha the peak
			// is 0.1 every time.
			float tmpAlpha = ((alpha/255) + GetComponent<Renderer>().material.color.a);
						
			if( tmpAlpha > maxAlpha ){
				tmpAlpha = maxAlpha;
			}
								
			// Cancels earlier tweens, rises over 0.5 s, then fades to 0 over 4 s starting 0.55 s
			// later, just after the rise ends.
			LeanTween.cancel(gameObject);
			
			LeanTween.alpha( gameObject, tmpAlpha, 0.5f);
			LeanTween.alpha( gameObject, 0f, fadeDelay ).setDelay(0.55f);
									
		}
		
		// Both tags are compared exactly, so at most one of the two branches runs per contact.
		if( collider.gameObject.tag.CompareTo("wallsTopFlashIgniterBall") == 0)
		{	
			float alpha = m_targetAlpha;
			float maxAlpha = 0.1f;
			
			// 100/3/255 ≈ 0.13 also exceeds the cap, so this branch peaks at 0.1 as well.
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
