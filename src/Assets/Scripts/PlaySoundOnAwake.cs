/*
 * Plays the AudioSource only on the first instance to wake in a run, and only if sounds are
 * enabled.
 */
using UnityEngine;

public class PlaySoundOnAwake : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if ( s_firstInit )
		{
			if ( ApplicationInitialSetup.s_soundsEnabled )
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
			
			s_firstInit = false;
		}
	}

	static bool s_firstInit = true;
}
