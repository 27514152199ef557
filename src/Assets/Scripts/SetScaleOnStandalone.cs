/*
 * Inspector settings: a sprite-scale flag and a target scale, defaulting to one.
 */
using UnityEngine;

public class SetScaleOnStandalone : MonoBehaviour {

	public bool m_changeTK2DSpriteScale = true;

	public Vector3 m_targetScale = Vector3.one;
	
	// Use this for initialization
	void Awake () {
		
	}
}
