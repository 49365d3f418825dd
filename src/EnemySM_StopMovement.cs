/*
 * An animator state behaviour that only clears its inherited brain reference when it is destroyed.
 */
using UnityEngine;

public class EnemySM_StopMovement : SceneLinkedSMB<EnemyBrain>
{
    private void OnDestroy()
    {
        m_Brain = null;
    }
}
