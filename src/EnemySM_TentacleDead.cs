/*
 * When a tentacle enters its dead state, reports its own game object as hurt to the boss listener,
 * which is cached at start from its FinalBossBrain.
 */
using UnityEngine;

public class EnemySM_TentacleDead : SceneLinkedSMB <EnemyBrain>
{
    private FinalBossEnemyListener listener;

    public override void OnStart(Animator animator)
    {
        // The as-cast yields null for any brain that is not a FinalBossBrain, and reading listener
        // from it then throws.
        listener = (m_Brain as FinalBossBrain)!.listener;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        listener.TentacleHurt(m_Brain.gameObject);
    }

    private void OnDestroy()
    {
        m_Brain = null;
        listener = null;
    }
}
