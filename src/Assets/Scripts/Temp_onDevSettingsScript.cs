/*
 * Slider callbacks for tuning values at run time. Each one maps a tk2dUIScrollbar value linearly
 * onto a range, shows the result in a GUIText and, for the light, applies it to the Light
 * component.
 */
using UnityEngine;

public class Temp_onDevSettingsScript : MonoBehaviour {
	
	public GUIText m_lightIntenText;
	public GameObject m_lightIntenScrollBar;
	
	public GUIText m_lightShadowText;
	public GameObject m_lightShadowScrollBar;
	
	
	public GUIText m_blocksS;
	public GUIText m_blocksV;
	
	public GUIText m_floorS;
	public GUIText m_floorV;
	public GUIText m_floorBottomV;
	
	public GUIText m_obstacleS;
	public GUIText m_obstacleV;
	
	public GameObject m_blocksS_slider;
	public GameObject m_blocksV_slider;
	
	public GameObject m_floorS_slider;
	public GameObject m_floorV_slider;
	public GameObject m_floorBottomV_slider;
	
	public GameObject m_obstacleS_slider;
	public GameObject m_obstacleV_slider;
	
	
	public GameObject m_light;
	
	
	public void OnSliderChange_LightInten(){
		
		float scrollbarValue  = m_lightIntenScrollBar.GetComponent<tk2dUIScrollbar>().Value;
					
		float minScale = 0.9f;
		float maxScale = 1.3f;
		
		// Linear map: a scrollbar value of 0.5 gives 0.9 + 0.5 * 0.4 = 1.1, and values of 0 and 1
		// give the ends of the range.
		float tmpValue = minScale + scrollbarValue * (maxScale - minScale);				
		
		m_lightIntenText.text = (tmpValue).ToString();
		m_light.GetComponent<Light>().intensity = tmpValue;
	}
	
	
	public void OnSliderChange_LightShadow(){
		
		float scrollbarValue  = m_lightShadowScrollBar.GetComponent<tk2dUIScrollbar>().Value;
					
		float minScale = 0.3f;
		float maxScale = 0.8f;
		
		// Same mapping onto 0.3 to 0.8, so 0.5 gives 0.55 shadow strength.
		float tmpValue = minScale + scrollbarValue * (maxScale - minScale);				
		
		m_lightShadowText.text = (tmpValue).ToString();
		m_light.GetComponent<Light>().shadowStrength = tmpValue;
	}
	
	
	public void OnSliderChange_blockS(){
		
		float scrollbarValue  = m_blocksS_slider.GetComponent<tk2dUIScrollbar>().Value;
					
		float minScale = 0.0f;
		float maxScale = 1.0f;
		
		float tmpValue = minScale + scrollbarValue * (maxScale - minScale);
		
		// Scales to the 0 to 255 byte range for display, so 0.5 shows as 127.5. Only the label
		// changes here.
		tmpValue*=255;
		
		m_blocksS.text = (tmpValue).ToString();
	}
}
