/*
 * Awake replaces the text mesh's text with its localized version and sets maxChars to twice its
 * length, so 5 characters give 10.
 */
using UnityEngine;

public class LocalizeLabel : MonoBehaviour {
	
	public bool m_localizetk2dTextMesh = true;
	
	void Awake () 
	{
		if(m_localizetk2dTextMesh)
		{
			gameObject.GetComponent<tk2dTextMesh>().text = LocalizationScript.Instance.GetLocalizedText(gameObject.GetComponent<tk2dTextMesh>().text);
			gameObject.GetComponent<tk2dTextMesh>().maxChars = gameObject.GetComponent<tk2dTextMesh>().text.Length*2;
		}
	}
	
}
