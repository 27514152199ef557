/*
 * Each physics step, moves a bonus pickup 0.13 units toward -z and flags it out of range once z
 * reaches -10. When the gameplay manager forces magnetic pickups, it also pulls the pickup toward
 * the pad while holding its z velocity. Touching a collider whose tag contains "pad_" reports the
 * stored bonus type to the parent's BonusControl and destroys the pickup.
 */
using UnityEngine;

public class BonusPickableControl : MonoBehaviour {
	int m_bonusType;
	public bool m_outOfRange = false;
	float m_magneticForce = 250f;
	float m_magneticForceRadius = 25f;
	float m_minimalZDistance = 5f;
	GameObject m_pad;
	float m_beforeMagnetVelocityZ = 0f;

	// Use this for initialization
	void Start () {
		m_outOfRange = false;
	
		m_pad = GameplayManagerScript.mInstance.m_padObject;
	}
	
	void FixedUpdate () {
		this.transform.Translate(0, 0, -0.13f);

  		if (
  			this.transform.position.z <= -10) {
			m_outOfRange = true;
  		}

  		// The first nonzero z velocity is kept for later steps, so the magnet never changes
  		// forward speed; while the body reads 0 it is sampled again each step.
  		if (m_beforeMagnetVelocityZ == 0) {
  			m_beforeMagnetVelocityZ = gameObject.GetComponent<Rigidbody>().velocity.z;
  		}

  		if (GameplayManagerScript.mInstance.m_forceMagneticPickups) {
	  		if (
	  			Mathf.Abs(m_pad.transform.position.z - this.transform.position.z) < m_minimalZDistance*10) {
				float distance_from_pad = Vector3.Distance(m_pad.transform.position, this.transform.position);
				// A negative explosion force pulls toward the pad, harder when closer. For
				// example, at distance 5 the magnitude is 250*(25-5)/25 = 200.
				gameObject.GetComponent<Rigidbody>().AddExplosionForce(m_magneticForce*-1*(m_magneticForceRadius-distance_from_pad)/m_magneticForceRadius, m_pad.transform.position, m_magneticForceRadius);
	  		}

  			gameObject.GetComponent<Rigidbody>().velocity = new Vector3(gameObject.GetComponent<Rigidbody>().velocity.x, gameObject.GetComponent<Rigidbody>().velocity.y, m_beforeMagnetVelocityZ);
  		}
	}
	
	void OnTriggerEnter(Collider p_collider) {
		if (p_collider.gameObject.tag.Contains("pad_")) {
			this.transform.parent.gameObject.GetComponent<BonusControl>().BonusCatched(m_bonusType, this.gameObject);
			Destroy(this.gameObject);
		}
	}
	
	public void SetBonusType(int p_type) {
		m_bonusType = p_type;
	}
	
	public int GetBonusType() {
		return m_bonusType;
	}
}
