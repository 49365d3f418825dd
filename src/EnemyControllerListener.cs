using UnityEngine;

/// <summary>
/// Optional hook, overridden per enemy; called only when sendDamageToListener is set.
/// </summary>
public class EnemyControllerListener : MonoBehaviour
{
    EnemyBrain m_enemyBrain;
    public virtual void Setup(EnemyBrain enemyBrain)
    {
        m_enemyBrain = enemyBrain;
    }

    // Forward hook to set up when the enemy brain gets attacks
    public virtual void ReceiveDamageHook(AttackData attackData)
    {

    }

}
