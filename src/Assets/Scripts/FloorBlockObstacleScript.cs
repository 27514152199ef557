/*
 * Raises the block by m_moveHeight and lowers it back to its starting Y using two LeanTween moves.
 * A move starts either at random during physics steps or when a ball enters the block's trigger.
 * Each start requires the block to sit exactly at its recorded start height, so a move in progress
 * is not restarted. Every frame, the distance moved since the last frame sets the wall-move sound
 * level through the gameplay manager's SoundsManager.
 */
using UnityEngine;

public class FloorBlockObstacleScript : MonoBehaviour
{
    public float m_moveHeight = 10f;
    public float m_moveDuration = 1f;
    public float m_moveDelayBeforeMovingBack = 2f;
    public bool m_randomInit; 
    public bool m_easeQuadInOut; 
    /// <summary>
    /// This is the exclusive upper bound for Random.Range(0, n), and a move starts when the roll is
    /// 1. With 3000 the chance is 1 in 3000 per FixedUpdate, and a value of 1 or less never starts
    /// a move.
    /// </summary>
    public int m_randomProbability = 3000;

    private float m_initialPositionY;

    private float m_previousMovementSpeed;
    private float m_currentMovementSpeed;
    private Vector3 m_previousPosition;

    // Use this for initialization
    void Start()
    {
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y * 0.975f, gameObject.transform.localScale.z);
        m_initialPositionY = transform.position.y;

        m_currentMovementSpeed = 0.0f;
        // -999 differs from any clamped speed in 0..1, so the first Update always sends a sound
        // update.
        m_previousMovementSpeed = -999f;
        m_previousPosition = transform.position;

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(m_randomInit && Random.Range(0, m_randomProbability) == 1)
        {
			if (transform.position.y == m_initialPositionY) {
				InitMove ();
			}
        }
    }

	void Update()
	{
		//play move sound
		m_currentMovementSpeed = Vector3.Distance(m_previousPosition, transform.position);
		// Scales the per-frame distance to a 0..1 sound level: a move of 0.1 units gives 0.5, and
		// anything from 0.2 up is clamped to 1.
		m_currentMovementSpeed *= 5;
		if (m_currentMovementSpeed > 1.0f) {
			m_currentMovementSpeed = 1.0f;
		}

		if (m_currentMovementSpeed != m_previousMovementSpeed) {
			GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager> ().UpdateWallMoveSound (m_currentMovementSpeed);
		}

		m_previousMovementSpeed = m_currentMovementSpeed;
		m_currentMovementSpeed = 0.0f;
		m_previousPosition = transform.position;
	}

    void OnTriggerEnter (Collider p_collider)
    {
        if(m_randomInit)
        {
            return;
        }

        if(p_collider.gameObject.tag.Equals("ball"))
        {
			if (transform.position.y == m_initialPositionY && GetComponent<Rigidbody> ().velocity == Vector3.zero) {
				InitMove ();
			}
        }
    }

    private void InitMove()
    {
        if(m_easeQuadInOut)
        {
            LeanTween.moveY(gameObject, (gameObject.transform.position.y + m_moveHeight), m_moveDuration).setEase(LeanTweenType.easeInOutQuad); 
            // The return tween is queued at the same time as the rise and delayed by
            // m_moveDelayBeforeMovingBack, measured from this call rather than from the end of the
            // rise.
            LeanTween.moveY(gameObject, m_initialPositionY, m_moveDuration).setEase(LeanTweenType.easeInOutQuad).setDelay(m_moveDelayBeforeMovingBack);
        }
        else
        {
            LeanTween.moveY(gameObject, (gameObject.transform.position.y + m_moveHeight), m_moveDuration).setEase(LeanTweenType.easeOutQuad); 
            LeanTween.moveY(gameObject, m_initialPositionY, m_moveDuration).setEase(LeanTweenType.easeInQuad).setDelay(m_moveDelayBeforeMovingBack);    
        }
    }
	
}
