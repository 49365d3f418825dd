/*
 * Each time the animator enters the state machine this behaviour sits on, it writes a new
 * CurrentIdle value that differs from the current one.
 */
using UnityEngine;

public class IdleRandomizer : StateMachineBehaviour
{

    public int idleAnims = 3;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        int current = animator.GetInteger("CurrentIdle");

        animator.SetInteger("CurrentIdle", GetNewRandom(current));
    }

    private int GetNewRandom(int current)
    {
        // Integer Random.Range excludes the upper bound. With idleAnims 3 and current 1, the
        // result is 0 or 2, and a draw of 1 is redrawn.
        int newRandom = Random.Range(0, this.idleAnims);
        if (newRandom == current)
        {
            return GetNewRandom(current);
        }
        return newRandom;
    }
}
