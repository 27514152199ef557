/*
 * Copies the chosen axes of m_transformToFollow's world position onto this object each frame, but
 * only after SetEnabled(true). By default x and y follow and z stays. Start clears the flag, so a
 * SetEnabled(true) made before Start runs is undone.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {
	public  bool followX = true;
	public  bool followY = true;
	public  bool followZ = false;
	public Transform m_transformToFollow;

	Vector3 m_initialPostion;
	Vector3 m_transformToFollowInitialPostion;

	bool m_enabled = false;

	// Use this for initialization
	void Start () {
		m_enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_enabled) {
			// Position is written only when a followed axis differs. Then every followed axis is
			// copied and the others keep their current values.
			if(
				(followX && this.transform.position.x != m_transformToFollow.position.x) ||
				(followY && this.transform.position.y != m_transformToFollow.position.y) ||
				(followZ && this.transform.position.z != m_transformToFollow.position.z)
				) {
				// The branches cover all seven combinations with at least one flag set; with all
				// three false, the outer check never passes.
				if(followX && followY && followZ) {
					this.transform.position = new Vector3(m_transformToFollow.position.x, m_transformToFollow.position.y, m_transformToFollow.position.z);
				} else if(followX && followY) {
					this.transform.position = new Vector3(m_transformToFollow.position.x, m_transformToFollow.position.y, this.transform.position.z);
				} else if(followX && followZ) {
					this.transform.position = new Vector3(m_transformToFollow.position.x, this.transform.position.y, m_transformToFollow.position.z);
				} else if(followY && followZ) {
					this.transform.position = new Vector3(this.transform.position.x, m_transformToFollow.position.y, m_transformToFollow.position.z);
				} else if(followX) {
					this.transform.position = new Vector3(m_transformToFollow.position.x, this.transform.position.y, this.transform.position.z);
				} else if(followY) {
					this.transform.position = new Vector3(this.transform.position.x, m_transformToFollow.position.y, this.transform.position.z);
				} else if(followZ) {
					this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, m_transformToFollow.position.z);
				}
			}
		}
	}

	/// <summary>
	/// Following starts or stops from the next Update; no position is copied at call time.
	/// </summary>
	public void SetEnabled(bool p_enabled) {
		m_enabled = p_enabled;
	}
}
