/*
 * Base behaviour whose state enter, update and exit overrides are sealed as empty, so subclasses
 * can't use them; state machine enter and exit stay overridable and do nothing.
 */
using UnityEngine;

public abstract class SealedSMB : StateMachineBehaviour
{
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    public sealed override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public sealed override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    public sealed override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}
