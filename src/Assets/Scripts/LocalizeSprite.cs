/*
 * When the flag is set, Start hides the object for any language other than English.
 */
using UnityEngine;

public class LocalizeSprite : MonoBehaviour 
{
	public bool m_disableOnOtherThanEnglish = true;
		
	void Start () 
	{
		if (m_disableOnOtherThanEnglish && LocalizationScript.Instance.GetLanguage() != LocalizationScript.Language.ENGLISH)
		{
			gameObject.SetActive(false);
		}
	}
}
