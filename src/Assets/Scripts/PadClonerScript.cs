/*
 * Spawns a copy of the gameplay manager's pad, shifted by m_positionShift and turned 180 degrees.
 * Each physics step, the copy's X is set to the original pad's X plus the shift's X, so the copy
 * follows the pad's sideways motion. FinishAction, which also runs on destroy, removes the copy.
 * InitAction makes a new copy only while disabled.
 */
using UnityEngine;

public class PadClonerScript : DefaultAction
{
    public bool m_enabled = true;
	private GameObject m_orginalPadObject;
	private GameObject m_clonedPadObject;
    public Vector3 m_positionShift = new Vector3(0, 0, 20);

    private Vector3 tmpVector3;

	// Use this for initialization
	void Start()
	{
        m_orginalPadObject = GameplayManagerScript.mInstance.m_padObject;

        if(m_enabled)
        {
            ClonePad();
        }
	}

    void FixedUpdate()
    {
        if(m_enabled)
        {
			// Only X is followed, and the copy keeps its own Y and Z.
			tmpVector3 = m_clonedPadObject.transform.position;
			tmpVector3.x = m_orginalPadObject.transform.position.x + m_positionShift.x;
			m_clonedPadObject.transform.position = tmpVector3;
        }
    }

    public override void InitAction()
    {
        if (!m_enabled)
            ClonePad();
        m_enabled = true;
    }

    public override void FinishAction()
    {
        Destroy(m_clonedPadObject);
        m_enabled = false;
    }

    private void ClonePad()
    {
        m_clonedPadObject = Instantiate(m_orginalPadObject, (m_orginalPadObject.transform.position + m_positionShift), m_orginalPadObject.transform.rotation);
		m_clonedPadObject.transform.Rotate(0, 180, 0);
        m_clonedPadObject.GetComponent<PadControl>().SetClone(true);
    }

    void OnDestroy()
    {
        FinishAction();
    }

}
