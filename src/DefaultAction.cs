using UnityEngine;

/// <summary>
/// Base for level actions. InitAction and FinishAction do nothing unless overridden, so callers can
/// invoke them on any action.
/// </summary>
public class DefaultAction : MonoBehaviour {

	//this script is used for logic inheritance

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void InitAction()
	{
		
	}
	
	public virtual void FinishAction()
	{
		
	}
}
