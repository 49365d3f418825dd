/*
 * On entering this state, asks the enemy's brain to switch to its monster-killer camera, and does
 * nothing else.
 */
using UnityEngine;

public class EnemySM_SimpleKill : SceneLinkedSMB<EnemyBrain>
{
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_Brain.GoToMonsterKillerCamera();
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
