/*
 * Forwards Unity's sub-state-machine enter and exit callbacks to the virtual OnSLS methods, so
 * subclasses override those methods instead of the Unity callbacks.
 */
using UnityEngine;

public class SceneLinkedSMBSubMachine<TMonoBehaviour> : SceneLinkedSMB<TMonoBehaviour> where TMonoBehaviour : MonoBehaviour
{
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        OnSLSStateMachineEnter(animator, stateMachinePathHash);
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        OnSLSStateMachineExit(animator, stateMachinePathHash);
    }


    /// <summary>
    /// Both default to no-ops, so a subclass overrides only the side it needs.
    /// </summary>
    public virtual void OnSLSStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    public virtual void OnSLSStateMachineExit(Animator animator, int stateMachinePathHash) { }
}
