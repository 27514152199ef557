using UnityEngine;

/// <summary>
/// While enabled, pushes nearby rigidbodies away from the fan on every physics step.
/// </summary>
public class FanScript : DefaultAction {
	
	public bool m_isEnabled = false;
	public float m_fanRadius= 10;
	public float m_fanForce = 500;
	
	public bool m_affectBall = true;
	public bool m_affectBlock = true;
		
	// Use this for initialization
	void Start () {
	
		
	
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		
		if(m_isEnabled)
		{
			Collider[] hitColliders = Physics.OverlapSphere( transform.position, m_fanRadius);
		
			foreach ( Collider hit in hitColliders ){
			if(hit.gameObject != gameObject) //not itself
			 {				
			
			// Tags are matched by substring. Blocks are pushed whenever m_affectBlock is set, but
			// balls only once a ball has been started.
			if((m_affectBlock && hit.gameObject.tag.Contains("Block")) || (m_affectBall && hit.gameObject.tag.Contains("ball") &&  BallControl.IsAnyBallStarter()) )
				{
					if(hit.GetComponent<Rigidbody>() != null)
					{					
						  //do something wonderful to things that get close to me                
							hit.GetComponent<Rigidbody>().AddExplosionForce(m_fanForce, transform.position, m_fanRadius);
							
					}
				 }
			  }
			}
		}
		
	}
	
	public override void InitAction()
	{
		SetEnabled(true);
	}
	
	public override void FinishAction()
	{
		SetEnabled(false);
	}
	
	public void SetEnabled(bool p_enabled)
	{
		m_isEnabled = p_enabled;
	}
	
}
