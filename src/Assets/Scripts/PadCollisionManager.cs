/*
 * Reacts when a ball or a bonus pickup enters the pad's trigger. A ball gets a unit-length
 * velocity: forward, rotated by up to 60° depending on how far from the pad's centre it hit. The
 * pad then kicks 0.2 forward and tweens back. The active bonus chooses between instant charge, a
 * sticky catch or a plain bounce sound. Pickups show a particle effect, which Update switches off
 * once its duration has passed, and FixedUpdate eases local z back toward zero while world z is
 * off zero.
 */
using UnityEngine;

public class PadCollisionManager : MonoBehaviour {
	int m_bounceCounter;
	
	public Collider m_actualCollider;

	/// <summary>
	/// Deflection at the pad's edge: a hit half a half-width from centre gives 30°.
	/// </summary>
	float m_maxFakeBounceAngle = 60;
	
	public GameObject m_bonusCatchedFX;
	public GameObject m_extraLifeCatchedFX;
	
	float m_bonusCatchedFXStartTime;
	float m_bonusCatchedFXDuration;
	
	float m_extraLifeCatchedFXStartTime;
	float m_extraLifeCatchedFXDuration;
	
	// Use this for initialization
	void Start ()
	{
		m_bounceCounter = 0;
		
		m_bonusCatchedFXStartTime = 0;
		
		// Effect lifetimes are read once from the particle components.
		m_bonusCatchedFXDuration = m_bonusCatchedFX.GetComponent<ParticleEmitter>().maxEnergy;
		m_extraLifeCatchedFXDuration = m_extraLifeCatchedFX.GetComponent<ParticleSystem>().duration;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_bonusCatchedFX.activeInHierarchy )
		{
			if ( Time.time - m_bonusCatchedFXStartTime >= m_bonusCatchedFXDuration ) 
			{
				m_bonusCatchedFX.SetActive(false);
			}
		}
		
		if ( m_extraLifeCatchedFX.activeInHierarchy )
		{
			if ( Time.time - m_extraLifeCatchedFXStartTime >= m_extraLifeCatchedFXDuration ) 
			{
				m_extraLifeCatchedFX.SetActive(false);
			}
		}
	}
	
	void FixedUpdate()
	{
		// Each fixed step moves z by counter/30 of the remaining distance; after 29 steps the
		// counter resets and the ramp restarts if z is still off.
		if ( transform.position.z != 0 )
		{
			m_bounceCounter++;
			
			if (m_bounceCounter < 30)
			{	
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,Mathf.Lerp (transform.localPosition.z,0,m_bounceCounter/30.0f));
			}
			else
			{
				m_bounceCounter = 0;
			}
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if ( collider.gameObject.tag.Contains("ball") )
		{
			GameplayManagerScript.mInstance.BallBouncedWithPad();
					
			Vector3 vect = Vector3.forward;
			
			Quaternion rot;
			
			bool bRot = false;
			
			//this means our angle is 90 || 270 so we wanna mirror our x position on solving x "rotate" calculations
			if ( Mathf.Abs ( transform.parent.transform.rotation.eulerAngles.y ) >= 90 )
			{
				bRot = true;
			}	
			
			if ( collider.transform.position.x < transform.position.x )
			{
				// Half the real collider's width, so percent is 1 at the edge; hits beyond the
				// edge give more than 60°.
				float colliderXSize = m_actualCollider.bounds.size.x/2.0f;
					
				float distanceX = (collider.transform.position.x - gameObject.transform.position.x);
							
				float percent = Mathf.Abs(distanceX/colliderXSize);
				
				float angle = percent * m_maxFakeBounceAngle;
				
				if ( bRot)
				{
					// With the parent turned 90° or more, the angle becomes 180 − angle, so 30°
					// turns into 150° and the deflection points back the other way.
					angle *= -1;
					angle += 180;
				}
				
				rot = Quaternion.AngleAxis(-angle, Vector3.up);

 				vect = rot * vect;	
					
 				// Replaces the ball's speed and direction with the rotated unit forward vector.
 				collider.gameObject.GetComponent<Rigidbody>().velocity = vect;
			}
			//right side
			else
			{
				// Same as the left side but with the rotation sign flipped, so hits right of
				// centre turn the other way.
				float colliderXSize = m_actualCollider.bounds.size.x/2.0f;
			
				float distanceX = ( gameObject.transform.position.x - collider.transform.position.x);
							
				float percent = Mathf.Abs(distanceX/colliderXSize);
				
				float angle = percent * m_maxFakeBounceAngle;
				
				if ( bRot)
				{
					angle *= -1;
					angle += 180;
				}
				
 				rot = Quaternion.AngleAxis(angle, Vector3.up);
				
				vect = rot * vect;

 				collider.gameObject.GetComponent<Rigidbody>().velocity = vect;
			}

			
			// Saved before the kick so the tween returns the pad to where it was before the hit.
			Vector3 startPos = transform.localPosition;
			
			Vector3 bounceVect = Vector3.forward;
			
			bounceVect *= 0.2f;

			// StartInstantChargeAction runs before the kick and InstantChargeKick after it, then
			// the bonus is cleared so it acts once.
			if ( GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_INSTANT_CHARGE) )
			{
				collider.gameObject.GetComponent<BallControl>().StartInstantChargeAction();
			}

			transform.Translate(bounceVect);
			
			LeanTween.moveLocal(gameObject,startPos, 0.1f).setEase(LeanTweenType.easeInOutQuad);
			
			if ( GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_INSTANT_CHARGE) )
			{
				collider.gameObject.GetComponent<BallControl>().InstantChargeKick();
				GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().SetBonusActive(BonusControl.BONUS_TYPE_INSTANT_CHARGE, false );
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayBonusReleasedChargeSound();
			}
			else if ( GameplayManagerScript.mInstance.gameObject.GetComponent<BonusControl>().GetBonusActive(BonusControl.BONUS_TYPE_STICKY_PAD) )
			{
				collider.gameObject.GetComponent<BallControl>().StickyPadCatchedBall();
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayStickyPadCatchedBallSound(collider.gameObject.transform.position);
			}
			else
			{
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayPadBounceSound(transform.position,collider.gameObject);
			}
		}
		else if ( collider.gameObject.tag.Contains("bonusPickable") )
		{
			// Extra lives get their own effect and sound; other bonuses only show the generic
			// effect, which restarts only if it is not already playing.
			if ( collider.gameObject.GetComponent<BonusPickableControl>().GetBonusType() == BonusControl.BONUS_TYPE_EXTRA_LIVE )
			{
				if (m_extraLifeCatchedFX.activeInHierarchy == false )
				{
					m_extraLifeCatchedFX.SetActive(true);
					m_extraLifeCatchedFXStartTime = Time.time;
				}
				
				GameplayManagerScript.mInstance.GetComponent<SoundsManager>().PlayExtraLifeSound(collider.gameObject.transform.position);
			}
			else
			{
				if (m_bonusCatchedFX.activeInHierarchy == false )
				{
					m_bonusCatchedFX.SetActive(true);
					m_bonusCatchedFXStartTime = Time.time;
				}
			}
		}
	}
}
