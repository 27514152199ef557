using UnityEngine;

//this script is attached to every Emergency light object in every level
public class EmergencyLightScript : MonoBehaviour {

	private float m_startingIntensity;
	public float m_rotationSpeed = 1;

	// Use this for initialization
	void Start () {
	
		// Captures the intensity set in the scene before zeroing it. SetIntensityToDefault
		// restores this value.
		m_startingIntensity = gameObject.GetComponent<Light>().intensity;	
		SetIntensityToZero();
	}
	
	// Update is called once per frame
	void Update () {
	
		
		
	}
	
	public void Rotate()
	{
		// Turns m_rotationSpeed degrees about local x per call, so actual speed depends on the
		// call rate.
		transform.Rotate(m_rotationSpeed,0,0,Space.Self);
	}
	
		public void SetIntensityToZero()
	{
		gameObject.GetComponent<Light>().intensity = 0;
	}
	
	public void SetIntensityToDefault()
	{
		gameObject.GetComponent<Light>().intensity = m_startingIntensity;
	}
	
	public void SetIntensity(float p_val)
	{
		gameObject.GetComponent<Light>().intensity = p_val;
	}
	
	public float GetIntensity()
	{
		return gameObject.GetComponent<Light>().intensity;
	}
	
	public float GetStartingIntensity()
	{
		return m_startingIntensity;
	}
	
}
