/*
 * Builds a belt at Start by cloning a segment template along the belt's length, then places the
 * two end pieces. While enabled, each physics step slides every child except the ends by
 * m_moveSpeed and wraps a child back by m_length once it passes the belt's limit. The axis is
 * world X or Z, chosen from the object's rotation. InitAction and FinishAction toggle the
 * movement.
 */
using UnityEngine;

public class ConveyorBeliScript : DefaultAction {

	//this script is attached to ConveyorBeli object in level layout(don't forget to copy it)

	private Vector3 m_initialPosition;
	/// <summary>
	/// The child whose name contains "Segment" is the template. The other children become m_end1
	/// and m_end2 in child order, and if there are more, the last of them becomes m_end2.
	/// </summary>
	private GameObject m_segment;
	private GameObject m_end1;
	private GameObject m_end2;
	private axiesEnum m_axis;
	private bool m_inY;
	public bool m_enabled = true;
	public float m_moveSpeed = 0.025f;
	
	public float m_length = 30;
	public dirEnum m_direction;
	public anchorEnum m_anchor;
	
	public enum dirEnum
	{
		forward,
		reverse
	}
	
	public enum axiesEnum
	{
		X,
		Z,
	}

	public enum anchorEnum
	{
		Center,
		Left,
		Right
	}

	// Use this for initialization
	void Start () {
	
		Quaternion rotation = transform.rotation;
		// Checks the quaternion's y component, not an angle, so any turn about y selects Z; 90°
		// gives y ≈ 0.707.
		if(rotation.y != 0)
			m_axis = axiesEnum.Z;
		else
			m_axis = axiesEnum.X;
		
		foreach (Transform child in gameObject.transform) {

			if(child.gameObject.name.Contains("Segment"))
				m_segment = child.gameObject;
			else
			{
				if(m_end1 == null) 
					m_end1 = child.gameObject;
				else
					m_end2 = child.gameObject;
			}
		}
		
		
		// Becomes the belt's centre. With the Left anchor and length 30, it moves 15 units along
		// transform.right.
		m_initialPosition = transform.position;
		
		if(m_anchor == anchorEnum.Left)
			m_initialPosition += transform.right * m_length/2;
		else if(m_anchor == anchorEnum.Right)
			m_initialPosition -= transform.right * m_length/2;
		
		CreateAllSegments();
	}
	
	
	
	/// <summary>
	/// At the default 50 steps per second, a speed of 0.025 moves the belt about 1.25 units/s.
	/// </summary>
	void FixedUpdate () {
	
		if(m_enabled)
			foreach (Transform child in gameObject.transform) {
				
				if(child.gameObject != m_end1 && child.gameObject != m_end2)
				{
					if(m_axis == axiesEnum.X)
					{
						if(m_direction == dirEnum.forward)
						{
							Vector3 pos = child.position;
								
							// Once a child passes centre + length/2, it jumps back by the full
							// length, so the segments cycle in a loop.
							if(pos.x >= m_initialPosition.x + m_length/2)
								child.Translate(-m_length, 0, 0,Space.Self);
							else
								child.Translate(m_moveSpeed, 0, 0,Space.Self);
						}else{
							
							Vector3 pos = child.position;
							if(pos.x <= m_initialPosition.x - m_length/2)
								child.Translate(m_length, 0, 0,Space.Self);
							else
								child.Translate(-m_moveSpeed, 0, 0,Space.Self);
						}
					}else
					{
						// Compares world z but moves along local x, relying on the rotation to
						// turn local x toward z.
						if(m_direction == dirEnum.forward)
						{
							Vector3 pos = child.position;
							if(pos.z <= m_initialPosition.z - m_length/2)
								child.Translate(-m_length, 0, 0,Space.Self);
							else
								child.Translate(m_moveSpeed, 0, 0,Space.Self);
						}else{
							Vector3 pos = child.position;
							if(pos.z >= m_initialPosition.z  + m_length/2)
								child.Translate(m_length, 0, 0);
							else
								child.Translate(-m_moveSpeed, 0, 0);
						}
					}
					
					
				}
			}
	
	}
	
	private void CreateAllSegments()
	{
		if(m_axis == axiesEnum.X)
		{
			// Spacing is the template's collider width. With length 30 and width 2, clones sit at
			// -15, -13 … 15, which makes 16 of them.
			float xSize = m_segment.GetComponent<Collider>().bounds.size.x;
			
			float currentPos = -m_length/2;
			while(currentPos <= m_length/2)
			{
				GameObject newSegment = Instantiate(m_segment,new Vector3(m_segment.transform.position.x+currentPos, m_segment.transform.position.y, m_segment.transform.position.z), m_segment.transform.rotation);
				newSegment.transform.parent = transform;
				
				currentPos += xSize;
			}
			
			// These translations use local space, and the Left anchor pushes m_end2 out by the
			// full length.
			if(m_anchor == anchorEnum.Left)
			{
				m_end1.transform.Translate(0,0,0);
				m_end2.transform.Translate(m_length, 0, 0);
			}
			else if(m_anchor == anchorEnum.Right)
			{
				m_end1.transform.Translate(-m_length,0,0);
				m_end2.transform.Translate(0, 0, 0);
			}
			else
			{
				m_end1.transform.Translate(-m_length/2, 0, 0);
				m_end2.transform.Translate(m_length/2, 0, 0);
			}
		}
		else
		{
			float zSize = m_segment.GetComponent<Collider>().bounds.size.z;
			
			float currentPos = -m_length/2;
			while(currentPos <= m_length/2)
			{
				GameObject newSegment = Instantiate(m_segment,new Vector3(m_segment.transform.position.x, m_segment.transform.position.y, m_segment.transform.position.z+currentPos), m_segment.transform.rotation);
				newSegment.transform.parent = transform;
				
				currentPos += zSize;
			}
			
			if(m_anchor == anchorEnum.Left)
			{
				m_end1.transform.Translate(0,0,0);
				m_end2.transform.Translate(m_length, 0, 0);
			}
			else if(m_anchor == anchorEnum.Right)
			{
				m_end1.transform.Translate(-m_length,0,0);
				m_end2.transform.Translate(0, 0, 0);
			}
			else
			{
				m_end1.transform.Translate(-m_length/2, 0, 0);
				m_end2.transform.Translate(m_length/2, 0, 0);
			}
		}
		// Hiding the template leaves only the clones visible.
		m_segment.SetActive(false);
	}
	
	public override void InitAction()
	{
		m_enabled = true;
	}
	public override void FinishAction()
	{
		m_enabled = false;
	}
	
	
	
	
}
