/*
 * A persistent singleton maps English text to the selected language through one dictionary per
 * non-English language. Instance creates the component on first use, and callers pass the English
 * string to GetLocalizedText.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationScript : MonoBehaviour
{
	public enum Language
	{
		ENGLISH, FRENCH, ITALIAN, GERMAN, SPANISH, DUTCH, TURKISH, PORTUGUESE
	}
	
	private Dictionary<string,string> textsFrench;
	private Dictionary<string,string> textsItalian;
	private Dictionary<string,string> textsGerman;
	private Dictionary<string,string> textsSpanish;
	private Dictionary<string,string> textsDutch;
	private Dictionary<string,string> textsTurkish;
	private Dictionary<string,string> textsPortuguese;
	
	private Language selectedLanguage;
	
	private static LocalizationScript instance = null;
	
	void OnEnable()
	{
		// The first enabled copy becomes the instance and survives scene loads; any later copy
		// destroys its own GameObject.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
			
			// when we wake up set the language to english
			selectedLanguage = Language.ENGLISH;
			
			GetTexts();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public static LocalizationScript Instance 
	{ 
		get 
		{
			if (instance == null)
			{
				// AddComponent runs OnEnable at once, which assigns instance, so the return below
				// yields the new component.
				new GameObject("LocalizationScript").AddComponent<LocalizationScript>();
			}
			return instance; 
		} 
	}
	
	private void GetTexts()
	{
	}
	
	public Language GetLanguage()
	{
		return selectedLanguage;
	}
	
	public string GetLocalizedText(string initialText)
	{
		// English returns the input unchanged without looking in any dictionary.
		if (selectedLanguage == Language.ENGLISH)
		{
			return initialText;
		}
		if (selectedLanguage == Language.FRENCH)
		{
			if (textsFrench.ContainsKey(initialText))
			{
				return textsFrench[initialText];
			}
		}
		else if (selectedLanguage == Language.ITALIAN)
		{
			if (textsItalian.ContainsKey(initialText))
			{
				return textsItalian[initialText];
			}
		}
		else if (selectedLanguage == Language.GERMAN)
		{
			if (textsGerman.ContainsKey(initialText))
			{
				return textsGerman[initialText];
			}
		}
		else if (selectedLanguage == Language.SPANISH)
		{
			if (textsSpanish.ContainsKey(initialText))
			{
				return textsSpanish[initialText];
			}
		}
		else if (selectedLanguage == Language.DUTCH)
		{
			if (textsDutch.ContainsKey(initialText))
			{
				return textsDutch[initialText];
			}
		}
		else if (selectedLanguage == Language.TURKISH)
		{
			if (textsTurkish.ContainsKey(initialText))
			{
				return textsTurkish[initialText];
			}
		}
		else if (selectedLanguage == Language.PORTUGUESE)
		{
			if (textsPortuguese.ContainsKey(initialText))
			{
				return textsPortuguese[initialText];
			}
		}
		
		// A missing key falls back to the input, so with FRENCH selected and no entry for a text,
		// the English text is shown.
		return initialText;
	}
}
