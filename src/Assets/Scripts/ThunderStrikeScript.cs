/*
 * On spawn, pushes and damages blocks around its position, then removes itself after a short
 * delay.
 */
using UnityEngine;
using System.Collections;

public class ThunderStrikeScript : MonoBehaviour {

	private float m_explosionRadius = 6;
	private float m_explosionForce = 20000;
	
	void Start () {
		
		Collider [] colliders = Physics.OverlapSphere( transform.position, m_explosionRadius );
		
		foreach( Collider hit in colliders )
		{
			// Every collider within 6 units is checked. Only objects whose tag contains Block and
			// whose BlockControl type is not concrete are affected, so each tagged object needs a
			// BlockControl.
			if( (hit.gameObject.tag.Contains("Block")) && ( hit.gameObject.GetComponent<BlockControl>().GetBlockType() != BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE) )
			{
				if( hit.GetComponent<Rigidbody>() != null )
					hit.GetComponent<Rigidbody>().AddExplosionForce(m_explosionForce, transform.position + Vector3.down * 2, m_explosionRadius);
				
				hit.gameObject.GetComponent<BlockControl>().BlockHitted( false, null, 0.25f, new Vector3() );				
			}
		}
		
		
		
		StartCoroutine(DestroyAfterDelay( 0.15f));
	}
	
	IEnumerator DestroyAfterDelay( float p_delay )
	{
		yield return new WaitForSeconds( p_delay );
			
		Destroy( gameObject );
	}
}
