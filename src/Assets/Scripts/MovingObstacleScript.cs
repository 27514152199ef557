/*
 * While enabled, slides the object along X or Z by m_moveSpeed each physics step. When it passes
 * one border, it jumps back to the other, looping like a conveyor. The borders are offsets from
 * the start position, widened by half the collider size so the object fully leaves the span before
 * wrapping. InitAction and FinishAction start and stop the motion.
 */
using UnityEngine;

public class MovingObstacleScript : DefaultAction
{
    public enum dirEnum { forward, reverse };
    public enum axiesEnum{ X, Z };

    public dirEnum m_direction;
    public axiesEnum m_axis;
    public float m_lowBorder = -15;
    public float m_highBorder = 15;
    public float m_moveSpeed = 0.1f;
    public bool m_enabled = true;

    private float m_moveLength;
    private float m_colliderSizeX;
    private float m_colliderSizeZ;

    private Vector3 m_initialPosition;

    // Use this for initialization
    void Start()
    {
        m_initialPosition = transform.position;
        m_moveLength = m_highBorder - m_lowBorder;
        // Sizes come from world-space bounds and are read once at Start.
        m_colliderSizeX = gameObject.GetComponent<Collider>().bounds.size.x;
        m_colliderSizeZ = gameObject.GetComponent<Collider>().bounds.size.z;

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(!m_enabled)
        {
            return;
        }

        if (m_axis == axiesEnum.X)
		{
			if (m_direction == dirEnum.forward)
			{
				if (transform.position.x >= (m_initialPosition.x + m_highBorder + (m_colliderSizeX / 2)))
				{
					// Example for an unrotated object with borders -15..15 and collider width 2:
					// it wraps at start+16 and jumps back 30+2=32 units to start-16, the opposite
					// limit.
					transform.Translate(-(m_moveLength + m_colliderSizeX), 0, 0, Space.Self);
				}
				else
				{
					transform.Translate(m_moveSpeed, 0, 0, Space.Self);
				}
			}
			else
			{
				if (transform.position.x <= (m_initialPosition.x + m_lowBorder - (m_colliderSizeX / 2)))
				{
					transform.Translate((m_moveLength + m_colliderSizeX), 0, 0, Space.Self);
				}
				else
				{
					transform.Translate(-m_moveSpeed, 0, 0, Space.Self);
				}
			}
		}
		else
		{
			if (m_direction == dirEnum.forward)
			{
				if (transform.position.z >= (m_initialPosition.z + m_highBorder + (m_colliderSizeZ / 2)))
				{
					transform.Translate(0, 0, -(m_moveLength + m_colliderSizeZ), Space.Self);
				}
				else
				{
					transform.Translate(0, 0, m_moveSpeed, Space.Self);
				}
			}
			else
			{
				if (transform.position.z <= (m_initialPosition.z + m_lowBorder - (m_colliderSizeZ / 2)))
				{
					transform.Translate(0, 0, (m_moveLength + m_colliderSizeZ), Space.Self);
				}
				else
				{
					transform.Translate(0, 0, -m_moveSpeed, Space.Self);
				}
			}
		}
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
