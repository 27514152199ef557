/*
 * Keeps its object alive across scene loads and plays the assigned source on request.
 */
using UnityEngine;

public class DontDestroyMe : MonoBehaviour {
	
	public AudioSource m_loadGameSound;
	
	void Awake () {
		DontDestroyOnLoad(this);
	}
	
	void Start()
	{
		
	}
	
	public void PlayLoadGameSound()
	{
		m_loadGameSound.Play();
	}
}
