/*
 * Animator state behaviour that only writes debug log lines when its sub-state machine is entered
 * or exited and when a state is entered or exited; updates do nothing.
 */
using UnityEngine;

public class SubStateTest : StateMachineBehaviour
{
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        Debug.Log("STATE SUB ENTER!!");
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        Debug.Log("STATE SUB EXIT!");
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("on enter---------------");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("on exit-----------------");
    }
}
