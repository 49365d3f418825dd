/*
 * On entering the hit state, asks the brain to align its rotation with the attacker, passing
 * false.
 */
using UnityEngine;

public class EnemySM_FinalBossHit : SceneLinkedSMB<EnemyBrain>
{
    public override void OnStart(Animator animator)
    {

    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_Brain.AlignRotationWithAttacker(false);
    }
}
