/*
 * Wanders this object randomly in local space. While no move is running, it starts an iTween move
 * to a random local position, and separately it tweens to random scales. m_startMoveCounter forces
 * both on the first frames: the move on the first frame and the scale on the first two.
 * MovementCompleted, named as the move's oncomplete callback, clears m_inMove so another move can
 * start.
 */
using UnityEngine;
using System.Collections;

public class WallsTopFlashIgniterControlScript : MonoBehaviour {

	private bool m_inMove;
	
	private int m_startMoveCounter;
	
	void Start () {
		
		m_inMove = false;
		
		m_startMoveCounter = 2;
	}
	
	void Update () {
		
		//updateMovement
		if (!m_inMove)
		{
			int probabilityRandomNumber = 200;
			
			probabilityRandomNumber = 500;

			// Random.Range with ints excludes the upper bound, so after the start a new move
			// begins on about 1 frame in 500. Targets have y from 0 to 0.249 and z from -0.5 to
			// 0.499.
			if( ( Random.Range(0, probabilityRandomNumber) == 1 ) || ( m_startMoveCounter > 0 ) )
			{
				Hashtable inTweenHash = new Hashtable();
			
				inTweenHash.Add( "position", new Vector3( 0, Random.Range(0, 250)/1000f, Random.Range(-500, 500)/1000f ) );
				inTweenHash.Add( "time", Random.Range(20, 60)/10f );
				inTweenHash.Add( "islocal", true );
				inTweenHash.Add( "easetype", iTween.EaseType.easeOutSine );
				inTweenHash.Add( "oncomplete", "MovementCompleted" );
				inTweenHash.Add( "oncompletetarget", this.gameObject );
			
				iTween.MoveTo(this.gameObject, inTweenHash);
				
				m_inMove = true;
			}
		}	
		
		
		//update size
		if( ( Random.Range(0, 200) == 2 ) || ( m_startMoveCounter > 0 ) )
		{
			Hashtable inTweenHash = new Hashtable();
		
			inTweenHash.Add( "scale", new Vector3( Random.Range(200, 900)/100f, Random.Range(2, 20)/100f, Random.Range(6, 60)/100f ) );
			inTweenHash.Add( "time", Random.Range(0, 30)/10f );
			
			iTween.ScaleTo(this.gameObject, inTweenHash);
		}
		
		m_startMoveCounter--;
	}
	
	public void MovementCompleted()
	{
		m_inMove=false;
		
	}
	
}
