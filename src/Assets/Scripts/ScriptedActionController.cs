/*
 * Runs one designer-configured trigger and a list of actions on a level object. Events arrive
 * through BlockDestroyed, TriggerEnter and SwitchSwitched, and time is polled in Update. When a
 * path's condition matches and triggering is possible, it calls InitActions, which starts a
 * delayed InitAction coroutine for each eligible action. On success the caller stamps the
 * trigger's last firing time and closes it until its cooldown passes. The shared
 * m_triggerringPossible flag is opened only by ResetTimer, or by the cooldown check in Update
 * while the timer is counting, so ResetTimer must run before any trigger can fire.
 * ReplaceConectedObjects rebinds connected objects by ID to matching instances under the level
 * layout.
 */
using UnityEngine;
using System.Collections;

public class ScriptedActionController : MonoBehaviour {

    /// <summary>
    /// Trigger settings: m_intValue is read as a block count for OnDestroyBlocks and as seconds for
    /// OnTimePassed, and m_connectedGameObject is the object compared against for the
    /// particular-block, ball-collider and switch triggers.
    /// </summary>
    [System.Serializable]
    public class Trigger{
        public triggerEnum m_trigger;

        public float m_intValue;
        public GameObject m_connectedGameObject;
        public bool m_resetTimerAfterFirstTrigger;
        public bool m_startImmediate;

        /// <summary>
        /// Cooldown in seconds after a successful firing; Update reopens the trigger once Time.time
        /// minus m_lastTriggeringTime reaches it, e.g. a firing at 10 with a value of 2 reopens at
        /// 12.
        /// </summary>
        public float m_delayBeforeNextTriggerPossible;

        [HideInInspector]
        public float m_lastTriggeringTime;
        [HideInInspector]
        public bool m_triggerringPossible;

        public enum triggerEnum{
            OnDestroyBlocks,
            OnDestroyParticularBlock,
            OnBallEntersTriggerCollider,
            OnSwitchSwitched,
            OnTimePassed
        }
    }

    /// <summary>
    /// One scripted step that runs m_actionInitializationDelay seconds after being started; when
    /// m_shouldBeExecutedOnce is set it is marked done after its first pass through InitActions.
    /// </summary>
    [System.Serializable]
    public class Action{
        public actionEnum m_action;
        public bool m_shouldBeExecutedOnce = true;
        public GameObject m_connectedGameObject;
        public float m_actionInitializationDelay;
       
        /// <summary>
        /// Offset for MoveObjectBy and angles in degrees for RotateObjectBy; with random
        /// conditional movement, InitActions overwrites it on each firing.
        /// </summary>
        public Vector3 m_moveRotatateVector3;
        public float m_moveRotateDuration = 1;
        public iTween.EaseType m_moveRotateEaseType = iTween.EaseType.linear;
        public Space m_moveRotateSpace = Space.Self;

        [HideInInspector]
        public bool m_actionAlreadyExecuted;

        /// <summary>
        /// Set from the moment InitAction starts until the action finishes: at once for enable,
        /// disable and default actions, and after m_moveRotateDuration for moves and rotations.
        /// While it is set, InitActions does not start the action again.
        /// </summary>
        [HideInInspector]
        public bool m_actionOnQuene;

        /// <summary>
        /// With MoveObjectBy, the move goes ahead only if the resulting position lies within the
        /// min and max vectors on every axis; with m_moveToRandomPosition the target is drawn from
        /// that box.
        /// </summary>
        public bool m_conditionalMovement;
        public Vector3 m_positionConditionMinVector3;
        public Vector3 m_positionConditionMaxVector3;
        public bool m_moveToRandomPosition;

        public enum actionEnum{
            EnableObject,
            DisableObject,
            MoveObjectBy,
            RotateObjectBy,
            InitObjectsDefaultAction,
            FinishObjectsDefaultAction
        }
    }

    public Trigger trigger;
    public Action[] actions;

    private bool m_countingTime;
    private float m_timerStart;

    /// <summary>
    /// Static, so every controller shares the one layout object that the first Start finds by name.
    /// </summary>
    private static GameObject s_currentLevelLayout = null;
	// Use this for initialization
	void Start () {
        if (s_currentLevelLayout == null)
        {
            s_currentLevelLayout = GameObject.Find("CurrentLevelLayout");
        }

        // Stops the time trigger, which starts counting only after ResetTimer, and makes every
        // action eligible to run again.
        Reset();
        foreach(Action action in actions){
            action.m_actionAlreadyExecuted = false;
        }
	}

    public void ReplaceConectedObjects()
    {
        if (s_currentLevelLayout == null)
        {
            // Start both fills the static layout reference and resets this controller's timer and
            // action flags.
            Start();
        }

        // The nested loops visit the layout's descendants down to twelve levels deep and apply the
        // per-object match to each.
        foreach (Transform child0 in s_currentLevelLayout.transform)
        {
            ReplaceConectedObjects(child0.gameObject);
            foreach (Transform child1 in child0)
            {

                ReplaceConectedObjects(child1.gameObject);
                foreach (Transform child2 in child1)
                {

                    ReplaceConectedObjects(child2.gameObject);
                    foreach (Transform child3 in child2)
                    {
                        ReplaceConectedObjects(child3.gameObject);
                        foreach (Transform child4 in child3)
                        {
                            ReplaceConectedObjects(child4.gameObject);
                            foreach (Transform child5 in child4)
                            {
                                ReplaceConectedObjects(child5.gameObject);
                                foreach (Transform child6 in child5)
                                {
                                    ReplaceConectedObjects(child6.gameObject);
                                    foreach (Transform child7 in child6)
                                    {

                                        ReplaceConectedObjects(child7.gameObject);
                                        foreach (Transform child8 in child7)
                                        {
                                            ReplaceConectedObjects(child8.gameObject);
                                            foreach (Transform child9 in child8)
                                            {
                                                ReplaceConectedObjects(child9.gameObject);
                                                foreach (Transform child10 in child9)
                                                {
                                                    ReplaceConectedObjects(child10.gameObject);
                                                    foreach (Transform child11 in child10)
                                                    {
                                                        ReplaceConectedObjects(child11.gameObject);
                                                    }
                                                }
                                            }
                                        }
                                    }



                                }
                            }

                        }
                    }
                }
            }
        }
    }

    public void Reset()
    {
        m_countingTime = false;
    }

    /// <summary>
    /// Rebinds the trigger's and each action's connected object to p_go when both carry the same ID
    /// value. It reads an ID component from p_go and from each connected object, so all of them are
    /// expected to have one.
    /// </summary>
    private void ReplaceConectedObjects(GameObject p_go)
    {
        if (trigger.m_connectedGameObject != null)
        {
            if (p_go.GetComponent<ID>().m_ID == trigger.m_connectedGameObject.GetComponent<ID>().m_ID)
            {
                trigger.m_connectedGameObject = p_go;
            }
        }

        foreach (Action action in actions)
        {

            if (action.m_connectedGameObject != null)
            {
                if (p_go.GetComponent<ID>().m_ID == action.m_connectedGameObject.GetComponent<ID>().m_ID)
                {
                    action.m_connectedGameObject = p_go;
                }
            }
        }
    }

    /// <summary>
    /// Arms the trigger: it restarts the OnTimePassed timer, turns on the per-frame logic in
    /// Update, and puts the last firing time far in the past so the cooldown check passes at once.
    /// </summary>
    public void ResetTimer()
    {
        m_timerStart = Time.time;
        m_countingTime = true;
        trigger.m_lastTriggeringTime = -999;
        trigger.m_triggerringPossible = true;
    }
	
	// Update is called once per frame
	void Update () {
	    if(m_countingTime){
            // Reopens the trigger after its cooldown. This runs only while counting, so
            // event-driven triggers also depend on ResetTimer having been called.
            if (Time.time - trigger.m_lastTriggeringTime >= trigger.m_delayBeforeNextTriggerPossible)
            {
                trigger.m_triggerringPossible = true;
            }


            if (trigger.m_trigger == Trigger.triggerEnum.OnTimePassed && trigger.m_triggerringPossible)
            {
                // Fires once m_intValue seconds have passed since m_timerStart. With
                // m_startImmediate it fires on the first eligible frame instead, and the flag is
                // cleared so this happens only once.
                if (Time.time - m_timerStart >= trigger.m_intValue || trigger.m_startImmediate)
                {
                    trigger.m_startImmediate = false;
                    if (InitActions())
                    {
                        trigger.m_lastTriggeringTime = Time.time;
                        trigger.m_triggerringPossible = false;
                    }
                    // The interval restarts even when InitActions returned false. With
                    // m_resetTimerAfterFirstTrigger the interval becomes 0, so later firings are
                    // limited only by the cooldown.
                    m_timerStart = Time.time;
                    if(trigger.m_resetTimerAfterFirstTrigger){
                        trigger.m_intValue = 0;
                    }
                }
            }
        }

	}

    public void BlockDestroyed(GameObject p_go)
    {
        if (!trigger.m_triggerringPossible)
        {
            return;
        }

        // Equals compares object identity, so the destroyed object must be the exact instance held
        // in m_connectedGameObject.
        if (trigger.m_trigger == Trigger.triggerEnum.OnDestroyParticularBlock && (p_go.Equals(trigger.m_connectedGameObject)))
        {
            if (InitActions())
            {
                trigger.m_lastTriggeringTime = Time.time;
                trigger.m_triggerringPossible = false;
            }
        }
        // Fires when the level's destroyed-block count reaches m_intValue. With a value of 5 it
        // fires on the fifth destruction and, once the cooldown passes, on each later one.
        if (trigger.m_trigger == Trigger.triggerEnum.OnDestroyBlocks && LevelControl.GetNumberOfBlocksDestroyed() >= trigger.m_intValue)
        {
            if (InitActions())
            {
                trigger.m_lastTriggeringTime = Time.time;
                trigger.m_triggerringPossible = false;
            }
        }
    }

    public void TriggerEnter(GameObject p_go)
    {
        if (!trigger.m_triggerringPossible)
        {
            return;
        }
        if (trigger.m_trigger == Trigger.triggerEnum.OnBallEntersTriggerCollider && p_go.Equals(trigger.m_connectedGameObject))
        {
            if (InitActions())
            {
                trigger.m_lastTriggeringTime = Time.time;
                trigger.m_triggerringPossible = false;
            }
        }
    }

    public void SwitchSwitched(GameObject p_go)
    {
        if (!trigger.m_triggerringPossible)
        {
            return;
        }
        if (trigger.m_trigger == Trigger.triggerEnum.OnSwitchSwitched && p_go.Equals(trigger.m_connectedGameObject))
        {
            if (InitActions())
            {
                trigger.m_lastTriggeringTime = Time.time;
                trigger.m_triggerringPossible = false;
            }
        }
    }

    /// <summary>
    /// Walks the actions in array order and starts each eligible one. It returns false as soon as a
    /// conditional move would leave its box; later actions are then not reached and the caller
    /// leaves the trigger open, while actions already started keep running.
    /// </summary>
    private bool InitActions(){
        foreach(Action action in actions){
            if (action.m_shouldBeExecutedOnce && action.m_actionAlreadyExecuted)
            {
                continue;
            }

            // An action still queued from an earlier firing is not started again, but a run-once
            // action is still marked executed below.
            if (!action.m_actionOnQuene)
            {
                if (action.m_action == Action.actionEnum.MoveObjectBy && action.m_conditionalMovement)
                {

                    if (action.m_moveToRandomPosition)
                    {
                        // Picks a point inside the box and stores its offset from the current
                        // world position, e.g. a target x of 3 from an x of 1 gives an offset of
                        // 2.
                        action.m_moveRotatateVector3.x = (Random.Range(action.m_positionConditionMinVector3.x, action.m_positionConditionMaxVector3.x) - action.m_connectedGameObject.transform.position.x);
                        action.m_moveRotatateVector3.y = (Random.Range(action.m_positionConditionMinVector3.y, action.m_positionConditionMaxVector3.y) - action.m_connectedGameObject.transform.position.y);
                        action.m_moveRotatateVector3.z = (Random.Range(action.m_positionConditionMinVector3.z, action.m_positionConditionMaxVector3.z) - action.m_connectedGameObject.transform.position.z);
                    }

                    if (action.m_moveRotateSpace == Space.World)
                    {

                        // World-space check: current world position plus offset must not exceed
                        // max or fall below min on any axis, e.g. x 2 plus offset 3 against a max
                        // of 4 fails.
                        if (action.m_connectedGameObject.transform.position.x + action.m_moveRotatateVector3.x > action.m_positionConditionMaxVector3.x || action.m_connectedGameObject.transform.position.y + action.m_moveRotatateVector3.y > action.m_positionConditionMaxVector3.y || action.m_connectedGameObject.transform.position.z + action.m_moveRotatateVector3.z > action.m_positionConditionMaxVector3.z)
                        {
                            return false;
                        }

                        if (action.m_connectedGameObject.transform.position.x + action.m_moveRotatateVector3.x < action.m_positionConditionMinVector3.x || action.m_connectedGameObject.transform.position.y + action.m_moveRotatateVector3.y < action.m_positionConditionMinVector3.y || action.m_connectedGameObject.transform.position.z + action.m_moveRotatateVector3.z < action.m_positionConditionMinVector3.z)
                        {
                            return false;
                        }
                    }
                    else if (action.m_moveRotateSpace == Space.Self)
                    {
                        // The same check against the local position, used when moving in the
                        // object's own space.
                        if (action.m_connectedGameObject.transform.localPosition.x + action.m_moveRotatateVector3.x > action.m_positionConditionMaxVector3.x || action.m_connectedGameObject.transform.localPosition.y + action.m_moveRotatateVector3.y > action.m_positionConditionMaxVector3.y || action.m_connectedGameObject.transform.localPosition.z + action.m_moveRotatateVector3.z > action.m_positionConditionMaxVector3.z)
                        {
                            return false;
                        }

                        if (action.m_connectedGameObject.transform.localPosition.x + action.m_moveRotatateVector3.x < action.m_positionConditionMinVector3.x || action.m_connectedGameObject.transform.localPosition.y + action.m_moveRotatateVector3.y < action.m_positionConditionMinVector3.y || action.m_connectedGameObject.transform.localPosition.z + action.m_moveRotatateVector3.z < action.m_positionConditionMinVector3.z)
                        {
                            return false;
                        }
                    }

                }

                StartCoroutine(InitAction(action.m_actionInitializationDelay, action));
            }
            // The action is marked whether or not it was started on this pass.
            if (action.m_shouldBeExecutedOnce)
            {
                action.m_actionAlreadyExecuted = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Coroutine that performs one action after its delay; a delay of 0 still waits one frame.
    /// </summary>
    private IEnumerator InitAction(float p_delay, Action action)
    {
        action.m_actionOnQuene = true;
        if(p_delay == 0){
            yield return null;
        } else {
            yield return new WaitForSeconds(p_delay);

        }
        if (action.m_action == Action.actionEnum.EnableObject)
        {
            action.m_connectedGameObject.SetActive(true);
            ResetActionOnQueneFlag(action);
        }
        if (action.m_action == Action.actionEnum.DisableObject)
        {
            action.m_connectedGameObject.SetActive(false);
            ResetActionOnQueneFlag(action);
        }
        if (action.m_action == Action.actionEnum.InitObjectsDefaultAction){
            action.m_connectedGameObject.GetComponent<DefaultAction>().InitAction();
            ResetActionOnQueneFlag(action);
        }
        if (action.m_action == Action.actionEnum.FinishObjectsDefaultAction){
            action.m_connectedGameObject.GetComponent<DefaultAction>().FinishAction();
            ResetActionOnQueneFlag(action);
        }
        if(action.m_action == Action.actionEnum.MoveObjectBy){

            Hashtable args = new Hashtable();

            args.Add("amount", action.m_moveRotatateVector3);
            args.Add("time", action.m_moveRotateDuration);
            args.Add("space", action.m_moveRotateSpace);
            args.Add("easetype", action.m_moveRotateEaseType);

            // Stopping the object's running tweens first keeps a new move from stacking on one
            // already in progress.
            iTween.Stop(action.m_connectedGameObject);
            iTween.MoveBy(action.m_connectedGameObject, args);
            // The queued flag clears after the tween's duration, so a retrigger during the move
            // does not restart it.
            StartCoroutine(ResetActionOnQueneFlagAfterDelay(action, action.m_moveRotateDuration));

        }
        if (action.m_action == Action.actionEnum.RotateObjectBy){

            Hashtable args = new Hashtable();

            // iTween's RotateBy amount is counted in full turns, so degrees are divided by 360,
            // e.g. 90 becomes 0.25.
            args.Add("amount", action.m_moveRotatateVector3 / 360);
            args.Add("time", action.m_moveRotateDuration);
            args.Add("space", action.m_moveRotateSpace);
            args.Add("easetype", action.m_moveRotateEaseType);

            iTween.Stop(action.m_connectedGameObject);
            iTween.RotateBy(action.m_connectedGameObject, args);
            StartCoroutine(ResetActionOnQueneFlagAfterDelay(action, action.m_moveRotateDuration));

        }
    }

    private void ResetActionOnQueneFlag(Action p_action)
    {
        p_action.m_actionOnQuene = false;
    }
    /// <summary>
    /// Clears the queued flag after p_delay seconds, which matches the tween length.
    /// </summary>
    private IEnumerator ResetActionOnQueneFlagAfterDelay(Action p_action, float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        p_action.m_actionOnQuene = false;
    }
}
