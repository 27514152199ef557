using UnityEngine;

public class TutorialStepActivatorScript : DefaultAction  //tutorial trigger (picked by action controller) - connect it in the "action controller" 
{

    public int m_tutorialStep;

	// Use this for initialization
	void Start () {
	
	}

    public override void InitAction()
    {
        // The manager must carry TutorialControlScript. The step is passed with a 0f argument.
        GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().InitTutorialStep(m_tutorialStep, 0f);
    }

    public override void FinishAction()
    {
        // Finishes the same step number that InitAction started.
        GameplayManagerScript.mInstance.GetComponent<TutorialControlScript>().FinishTutorialStep(m_tutorialStep, false);
    }

}
