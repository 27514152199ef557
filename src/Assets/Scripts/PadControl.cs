/*
 * Moves the player's pad sideways with horizontal touch drags, and controls which pad-size object
 * is shown, its colour and its charged effect. Update does nothing for clones, while paused, or in
 * any substate other than main gameplay. Otherwise it passes the x delta of each moving touch to
 * MovePad, which scales that delta and clamps the pad around its starting x. IgnoreCurrentTouch
 * blocks dragging until touches end, and Reset restores the normal pad, base colour, effect off
 * and start position.
 */
using UnityEngine;

// The player's pad: its normal/wide/small objects, colour, charged FX, and the horizontal touch drag that moves it.
public class PadControl : MonoBehaviour
{
	public const int PAD_TYPE_NORMAL = 0;
	public const int PAD_TYPE_NORMAL_WIDE = 1;
	public const int PAD_TYPE_NORMAL_SMALL = 2;

	public GameObject[] m_padTypeObjects;
	public GameObject m_padChargedFX;
	public Color m_baseColor = Color.white;
	public float m_movementRangeX = 12f;

	private float m_startPositionX;
	private bool m_isClone;
	private bool m_ignoreCurrentTouch;

	void Awake()
	{
		// Captured once; Reset and the clamp in MovePad both use it, so the pad's scene position
		// is the centre of its travel.
		m_startPositionX = transform.position.x;
	}

	public void Reset()
	{
		SetCurrentPadObject(PAD_TYPE_NORMAL);
		ColorToBaseColor();
		SetPadChargedFXActive(false);
		m_ignoreCurrentTouch = false;
		transform.position = new Vector3(m_startPositionX, transform.position.y, transform.position.z);
	}

	void Update()
	{
		if (m_isClone
		|| GameplaySubstatesManager.GetCurrentGameplaySubstate() != GameplaySubstatesManager.gameplaySubstatesEnum.GAMEPLAY_SUBSTATE_MAIN_GAMEPLAY
		|| GameplayManagerScript.mInstance.IsPaused())
		{
			return;
		}

		foreach (Touch touch in Input.touches)
		{
			// Any touch that ends or is cancelled clears the ignore flag, not only the touch that
			// was down when it was set.
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				m_ignoreCurrentTouch = false;
			}
			else if (touch.phase == TouchPhase.Moved && !m_ignoreCurrentTouch && touch.deltaPosition.x != 0)
			{
				MovePad(touch.deltaPosition.x);
			}
		}

		if (Input.touchCount == 0)
		{
			m_ignoreCurrentTouch = false;
		}
	}

	void MovePad(float p_deltaX)
	{
		int sensitivity = ApplicationInitialSetup.s_sensitivitySettings;
		// A zero static setting falls back to the saved preference, or 2 when none is saved.
		if (sensitivity == 0)
		{
			sensitivity = PlayerPrefs.GetInt("s_sensitivitySettings", 2);
		}

		Vector3 position = transform.position;
		// E.g. a 64 px drag on a 1280 px wide screen with range 12 and sensitivity 2 moves
		// 64/1280·12·2 = 1.2 units, kept within start x ± 12.
		position.x = Mathf.Clamp(position.x + p_deltaX / Screen.width * m_movementRangeX * sensitivity, m_startPositionX - m_movementRangeX, m_startPositionX + m_movementRangeX);
		transform.position = position;

		if (GameplayManagerScript.mInstance.GetCurrentLevel() == 1)
		{
			GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().FinishTutorialStep(1);
		}
	}

	public void SetCurrentPadObject(int p_padType)
	{
		for (int i = 0; i < m_padTypeObjects.Length; i++)
		{
			m_padTypeObjects[i].SetActive(i == p_padType);
		}
		GetComponentInChildren<PadCollisionManager>().m_actualCollider = m_padTypeObjects[p_padType].GetComponent<Collider>();
	}

	public void ColorTo(Color p_color)
	{
		foreach (GameObject pad in m_padTypeObjects)
		{
			iTween.ColorTo(pad, p_color, 0.25f);
		}
	}

	public void ColorToBaseColor()
	{
		ColorTo(m_baseColor);
	}

	public void SetPadChargedFXActive(bool p_active)
	{
		m_padChargedFX.SetActive(p_active);
	}

	public void SetClone(bool p_clone)
	{
		m_isClone = p_clone;
	}

	public void IgnoreCurrentTouch()
	{
		m_ignoreCurrentTouch = true;
	}
}
