/*
 * Waits m_waitTime seconds, then sets StopWaiting on every frame until the Animator leaves the
 * state.
 */
using UnityEngine;

public class EnemySM_Wait : SceneLinkedSMB<EnemyBrain>
{
    [SerializeField] private float m_waitTime = 2f;
    private float timer;

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer = 0;
        // Clearing the trigger on enter and again before exit stops a leftover StopWaiting from
        // cutting a later wait short.
        animator.ResetTrigger("StopWaiting");
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer += Time.deltaTime;
        if (timer >= m_waitTime)
        {
            animator.SetTrigger("StopWaiting");
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("StopWaiting");
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
