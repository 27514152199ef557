/*
 * InitAction activates the child lights and starts a fade in which the main light dims toward 0.05
 * while each child rises to its starting intensity. FinishAction starts the reverse fade. When the
 * main light is nearly back to its initial intensity, the children are hidden, the script disables
 * itself and the main light is reset. While enabled, the children rotate every physics step. The
 * fades use iTween.FloatUpdate at speed 2.
 */
using UnityEngine;

//this script is attached to the EmergencyLights object in every level(don't forget to copy it)
public class EmergencyLightsScript : DefaultAction {

	public bool m_enabled;
	/// <summary>
	/// These flags select which fade FixedUpdate advances.
	/// </summary>
	bool m_starting;
	bool m_finishing;
	
	// Use this for initialization
	void Start () {
	
		m_starting = false;
		m_finishing = false;
		
		foreach (Transform child in gameObject.transform) {
			child.gameObject.SetActive(false);
		}
	}
	
	void FixedUpdate()
	{	
		if(m_enabled)
		{
			if(m_starting)
			{
				
					// The dimming phase ends once the main light is below 0.08, short of its 0.05
					// target.
					if(GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity < 0.08f)
						m_starting = false;
				
				GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity = iTween.FloatUpdate(GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity, 0.05f, 2f);
				
				foreach (Transform child in gameObject.transform) {
					child.GetComponent<EmergencyLightScript>().SetIntensity(iTween.FloatUpdate(child.GetComponent<EmergencyLightScript>().GetIntensity(), child.GetComponent<EmergencyLightScript>().GetStartingIntensity(), 2f));
				}
			}
			
			if(m_finishing)
			{
				// The restore phase ends within 0.02 of the initial intensity.
				if(GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity > GameplayManagerScript.mInstance.m_mainLightInitialIntensity - 0.02f)
				{
						m_finishing = false;
					foreach (Transform child in gameObject.transform) {
						child.gameObject.SetActive(false);
					}
					
					m_enabled = false;
					GameplayManagerScript.mInstance.ResetMainLight();
				}
				
				GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity = iTween.FloatUpdate(GameplayManagerScript.mInstance.m_mainLight.GetComponent<Light>().intensity, GameplayManagerScript.mInstance.m_mainLightInitialIntensity, 2f);
				
				foreach (Transform child in gameObject.transform) {
					child.GetComponent<EmergencyLightScript>().SetIntensity(iTween.FloatUpdate(child.GetComponent<EmergencyLightScript>().GetIntensity(), 0f, 2f));
				}
				
			}
			
			// Rotation keeps running through both fades for as long as m_enabled is true.
			foreach (Transform child in gameObject.transform) {
			child.GetComponent<EmergencyLightScript>().Rotate();
			
	}
			
		}
	}
	
	
	
	
	public override void InitAction()
	{
		
		foreach (Transform child in gameObject.transform) {
			child.gameObject.SetActive(true);
		}
		
		m_enabled = true;
		
		m_starting = true;
	}
	
		public override void FinishAction()
	{
		// Only sets the flag; the actual fading happens in FixedUpdate.
		m_finishing = true;
	}
}
