/*
 * Loads saved audio and quality preferences at startup and applies graphics quality and
 * option-menu choices. Start runs once: it fixes the frame rate, reads the music and sound flags
 * and the stored quality level from PlayerPrefs, then calls one of the quality methods to reapply
 * that level. Each quality method saves its level, sets Unity's quality preset, and then either
 * animates the four in-game indicator dots and toggles camera effects, or toggles only bloom and
 * overlay when no dots are assigned. The mouse sensitivity methods save a level and update their
 * own dots. All settings sit in static fields, so they are shared across instances and scenes.
 */
using UnityEngine;
using System.Collections;

public partial class ApplicationInitialSetup : MonoBehaviour {
	
	/// <summary>
	/// Static, so these flags outlive scene changes and are shared by every instance; Start
	/// rebuilds both from PlayerPrefs.
	/// </summary>
	public static bool	s_musicEnabled;
	public static bool	s_soundsEnabled;
	/// <summary>
	/// Holds 1 to 4 once a quality method has run; Start can read 0 when the key was never saved.
	/// </summary>
	public static int	s_qualitySettings;
	/// <summary>
	/// Set to 1..4 by the sensitivity methods and saved under the same key name.
	/// </summary>
	public static int	s_sensitivitySettings;
	
	/// <summary>
	/// The four dots form a level indicator: choosing level N fades dots 1..N to white and the rest
	/// to grey. Whether Dot1 is assigned also decides which branch the quality methods take.
	/// </summary>
	public GameObject				m_ingameQualitySliderDot1;
	public GameObject				m_ingameQualitySliderDot2;
	public GameObject				m_ingameQualitySliderDot3;
	public GameObject				m_ingameQualitySliderDot4;

	public GameObject				m_mouseSensitivitySliderDot1;
	public GameObject				m_mouseSensitivitySliderDot2;
	public GameObject				m_mouseSensitivitySliderDot3;
	public GameObject				m_mouseSensitivitySliderDot4;
	
	public GameObject				m_levelBG_shader;
	public GameObject				m_levelBG_texture;
	
	public GameObject				m_cameraUIIngame;
	
	
	/// <summary>
	/// Static, so once any instance has woken, the flag stays false for the rest of the run.
	/// </summary>
	public static	bool	s_firstInit	= true;
	
	void Awake ()
	{
		if (s_firstInit)
		{
			s_firstInit	= false;
		}	
	}
	
	void Start ()
	{	
		// Written on every start, overwriting whatever value was stored before.
		PlayerPrefs.SetInt ("savedVersionNumber", 160);
		
		Application.targetFrameRate = 30;
		
		// REALLY BAD WAY TO ALLOCATE A BIT OF MEMORY
		object[]	garbageList = new object[1024];
		// Each slot gets a 1024-byte array reachable only through garbageList, so clearing that
		// reference below leaves all of them to the garbage collector.
		for (int loop = 0; loop < 1024; loop ++)
		{
			garbageList [loop] = new byte[1024];
		}
		
		garbageList = null;		// 1 MB ( 1024 * 1kb = 1mb )

        // Both flags are reset first, so a stored value other than 1 leaves a flag off. GetInt's
        // default of 1 turns the flag on when the key is missing.
        s_musicEnabled = false;
		s_soundsEnabled = false;
		
		if (PlayerPrefs.GetInt ("s_soundsEnabled", 1) == 1)
		{
			s_soundsEnabled = true;
		}
		
		if (PlayerPrefs.GetInt ("s_musicEnabled", 1) == 1)
		{
			s_musicEnabled = true;
		}

        // No default is given, so a missing key yields 0 and takes the first branch. A value
        // outside 0..4 matches no branch and leaves Unity's quality level untouched.
        s_qualitySettings = PlayerPrefs.GetInt("s_qualitySettings");

        // The later call wins. s_qualitySettings ends as 2, the pref stores 2, and Unity's preset
        // index is 2.
        if (s_qualitySettings == 0)
        {
            QualityLevel3Selected();
            QualityLevel2Selected();
        }
        else if (s_qualitySettings == 1)
		{
			QualityLevel1Selected ();
		}
		else if (s_qualitySettings == 2)
		{
			QualityLevel2Selected ();
		}
		else if (s_qualitySettings == 3)
		{
			QualityLevel3Selected ();
		}
		else if (s_qualitySettings == 4)
		{
			QualityLevel4Selected ();
		}
	}

	/// <summary>
	/// Lowest option, and the shape shared by all four quality methods: store the level, set
	/// Unity's preset, then update either the in-game dots and effects or only the basic effects.
	/// </summary>
	public void QualityLevel1Selected ()
	{
		s_qualitySettings = 1;
		PlayerPrefs.SetInt ("s_qualitySettings", s_qualitySettings);
		
		// Levels 1, 2, 3 and 4 map to Unity indices 0, 2, 3 and 3. Levels 3 and 4 therefore share
		// a preset and differ only in camera effects.
		QualitySettings.SetQualityLevel (0);
		
		if (m_ingameQualitySliderDot1 != null)
		{
			// Called before the dots and effects are touched, but only in this dotted branch.
			CameraSetup.InitSettings ();
		
			// hash is grey for unselected dots and hash2 is white for selected ones. Each fade
			// lasts 0.25 s, and ignoretimescale keeps the fade running even while Time.timeScale
			// is 0.
			Hashtable hash = new Hashtable ();
			hash.Add ("color", Color.grey);
			hash.Add ("time", 0.25f);
			hash.Add ("ignoretimescale", true);
			
			Hashtable hash2 = new Hashtable ();
			hash2.Add ("color", Color.white);
			hash2.Add ("time", 0.25f);
			hash2.Add ("ignoretimescale", true);
			
			iTween.ColorTo (m_ingameQualitySliderDot1, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot2, hash);
			iTween.ColorTo (m_ingameQualitySliderDot3, hash);
			iTween.ColorTo (m_ingameQualitySliderDot4, hash);
			
			// Every effect is checked for presence before use, since the main camera may lack any
			// of them. Levels 1 to 3 switch all of them off.
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
			
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= false;
			}
			
			
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
			
			if (Camera.main.gameObject.GetComponent<Vignetting> () != null)
			{
				Camera.main.gameObject.GetComponent<Vignetting>().enabled		= false;
			}
		}
		else
		{
			// Without dots, only FastBloom's presence is checked. ScreenOverlay must then exist on
			// the same camera, or the second line throws.
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= false;
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
		}
	}
	
	/// <summary>
	/// Same steps as level 1 with Unity preset 2, and the first two dots lit.
	/// </summary>
	public void QualityLevel2Selected ()
	{
		s_qualitySettings = 2;
		PlayerPrefs.SetInt ("s_qualitySettings", s_qualitySettings);
		
		QualitySettings.SetQualityLevel (2);
		
		if (m_ingameQualitySliderDot1 != null)
		{
			CameraSetup.InitSettings ();
			
			Hashtable hash = new Hashtable ();
			hash.Add ("color", Color.grey);
			hash.Add ("time", 0.25f);
			hash.Add ("ignoretimescale", true);
			
			Hashtable hash2 = new Hashtable ();
			hash2.Add ("color", Color.white);
			hash2.Add ("time", 0.25f);
			hash2.Add ("ignoretimescale", true);
			
			iTween.ColorTo (m_ingameQualitySliderDot1, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot2, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot3, hash);
			iTween.ColorTo (m_ingameQualitySliderDot4, hash);
			
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
			
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= false;
			}
			
			
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
			
			if (Camera.main.gameObject.GetComponent<Vignetting> () != null)
			{
				Camera.main.gameObject.GetComponent<Vignetting>().enabled		= false;
			}
		}
		else
		{
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= false;
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
		}
	}
	
	/// <summary>
	/// Same steps with Unity preset 3 and three dots lit; effects stay off.
	/// </summary>
	public void QualityLevel3Selected ()
	{
		s_qualitySettings = 3;
		PlayerPrefs.SetInt ("s_qualitySettings", s_qualitySettings);
		
		QualitySettings.SetQualityLevel (3);
		
		if (m_ingameQualitySliderDot1 != null)
		{		
			CameraSetup.InitSettings ();
			
			Hashtable hash = new Hashtable ();
			hash.Add ("color", Color.grey);
			hash.Add ("time", 0.25f);
			hash.Add ("ignoretimescale", true);
			
			Hashtable hash2 = new Hashtable ();
			hash2.Add ("color", Color.white);
			hash2.Add ("time", 0.25f);
			hash2.Add ("ignoretimescale", true);
			
			iTween.ColorTo (m_ingameQualitySliderDot1, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot2, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot3, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot4, hash);
		
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
				
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= false;
			}
			
			
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
			
			if (Camera.main.gameObject.GetComponent<Vignetting> () != null)
			{
				Camera.main.gameObject.GetComponent<Vignetting>().enabled		= false;
			}
		}
		else
		{
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= false;
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= false;
			}
		}
	}
	
	/// <summary>
	/// Top option: the same Unity preset as level 3, but the only level that enables bloom, overlay
	/// and vignetting, and it lights all four dots.
	/// </summary>
	public void QualityLevel4Selected ()
	{
		s_qualitySettings = 4;
		PlayerPrefs.SetInt ("s_qualitySettings", s_qualitySettings);
		
		QualitySettings.SetQualityLevel (3);
		
		if (m_ingameQualitySliderDot1 != null)
		{
			CameraSetup.InitSettings ();
		
			Hashtable hash = new Hashtable ();
			hash.Add ("color", Color.grey);
			hash.Add ("time", 0.25f);
			hash.Add ("ignoretimescale", true);
			
			Hashtable hash2 = new Hashtable ();
			hash2.Add ("color", Color.white);
			hash2.Add ("time", 0.25f);
			hash2.Add ("ignoretimescale", true);
			
			iTween.ColorTo (m_ingameQualitySliderDot1, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot2, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot3, hash2);
			iTween.ColorTo (m_ingameQualitySliderDot4, hash2);
		
		
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= true;
			}
			
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= true;
			}
			
			
			if (Camera.main.gameObject.GetComponent<ScreenOverlay> () != null)
			{
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= true;
			}
			
			if (Camera.main.gameObject.GetComponent<Vignetting> () != null)
			{
				Camera.main.gameObject.GetComponent<Vignetting>().enabled		= true;
			}
		}
		else
		{
			// With no dots assigned, bloom and overlay are switched on together, under the same
			// presence rule as the lower levels.
			if (Camera.main.gameObject.GetComponent<FastBloom> () != null)
			{
				Camera.main.gameObject.GetComponent<FastBloom>().enabled		= true;
				Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled	= true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Stores the sensitivity level and fades dot 1 white and the others grey. None of the dots is
	/// null-checked, so all four must be assigned. Nothing else is applied here.
	/// </summary>
	public void MouseSensitivity1Selected ()
	{
		s_sensitivitySettings = 1;
		PlayerPrefs.SetInt ("s_sensitivitySettings", s_sensitivitySettings);
		
		Hashtable hash = new Hashtable ();
		hash.Add ("color", Color.grey);
		hash.Add ("time", 0.25f);
		hash.Add ("ignoretimescale", true);
		
		Hashtable hash2 = new Hashtable ();
		hash2.Add ("color", Color.white);
		hash2.Add ("time", 0.25f);
		hash2.Add ("ignoretimescale", true);
		
		
		iTween.ColorTo (m_mouseSensitivitySliderDot1, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot2, hash);
		iTween.ColorTo (m_mouseSensitivitySliderDot3, hash);
		iTween.ColorTo (m_mouseSensitivitySliderDot4, hash);
	}
	
	/// <summary>
	/// Lights dots 1 and 2 for level 2.
	/// </summary>
	public void MouseSensitivity2Selected ()
	{
		s_sensitivitySettings = 2;
		PlayerPrefs.SetInt ("s_sensitivitySettings", s_sensitivitySettings);
		
		Hashtable hash = new Hashtable ();
		hash.Add ("color", Color.grey);
		hash.Add ("time", 0.25f);
		hash.Add ("ignoretimescale", true);
		
		Hashtable hash2 = new Hashtable ();
		hash2.Add ("color", Color.white);
		hash2.Add ("time", 0.25f);
		hash2.Add ("ignoretimescale", true);
		
		iTween.ColorTo (m_mouseSensitivitySliderDot1, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot2, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot3, hash);
		iTween.ColorTo (m_mouseSensitivitySliderDot4, hash);
	}
	
	/// <summary>
	/// Lights dots 1 to 3 for level 3.
	/// </summary>
	public void MouseSensitivity3Selected ()
	{
		s_sensitivitySettings = 3;
		PlayerPrefs.SetInt ("s_sensitivitySettings", s_sensitivitySettings);
		
		Hashtable hash = new Hashtable ();
		hash.Add ("color", Color.grey);
		hash.Add ("time", 0.25f);
		hash.Add ("ignoretimescale", true);
		
		Hashtable hash2 = new Hashtable ();
		hash2.Add ("color", Color.white);
		hash2.Add ("time", 0.25f);
		hash2.Add ("ignoretimescale", true);
		
		iTween.ColorTo (m_mouseSensitivitySliderDot1, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot2, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot3, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot4, hash);
	}
	
	/// <summary>
	/// Lights all four dots for the highest level.
	/// </summary>
	public void MouseSensitivity4Selected ()
	{
		s_sensitivitySettings = 4;
		PlayerPrefs.SetInt ("s_sensitivitySettings", s_sensitivitySettings);
		
		Hashtable hash = new Hashtable ();
		hash.Add ("color", Color.grey);
		hash.Add ("time", 0.25f);
		hash.Add ("ignoretimescale", true);
		
		Hashtable hash2 = new Hashtable ();
		hash2.Add ("color", Color.white);
		hash2.Add ("time", 0.25f);
		hash2.Add ("ignoretimescale", true);
		
		iTween.ColorTo (m_mouseSensitivitySliderDot1, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot2, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot3, hash2);
		iTween.ColorTo (m_mouseSensitivitySliderDot4, hash2);
	}
}
