/*
 * Base state behaviour that only stores the enemy brain passed to SetBrain and logs the state's
 * name; the transition and Animator hooks do nothing and are left for subclasses to override.
 */
using UnityEngine;

public class EnemySM_Base : StateMachineBehaviour
{
    protected EnemyBrain m_enemyBrain;

    public virtual void SetBrain(EnemyBrain enemyBrain)
    {
        Debug.Log("set " + name);
        m_enemyBrain = enemyBrain;
    }

    public virtual void MakeTransition()
    {

    }


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.IsInTransition(0))
        {
        }

    }
}
