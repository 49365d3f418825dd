/*
 * Runs the shared death handling first. Then the WallMonsterBrain hides its after-death objects
 * and detaches and enables its separate collider.
 */
using UnityEngine;

public class EnemySM_WallMonsterDead : EnemySM_SimpleDead
{
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        (m_Brain as WallMonsterBrain)!.DisableAfterDeathObjects();
        (m_Brain as WallMonsterBrain)!.CreateFakeCollider();
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
