/*
 * Boss brain that picks a hit animation, applies damage and then triggers either Hit or Dead on
 * its animator. Hits the boss survives can be forwarded to an attached listener. The listener
 * receives this brain in Start. Disabling the brain asks the scene enemy manager to stop forced
 * music.
 */
using UnityEngine;

public class FinalBossBrain : EnemyBrain
{
    public AnimationClip hurtLittleAnimClip;
    public AnimationClip hurtBigAnimClip;
    
    public FinalBossEnemyListener listener;

    public bool sendDamageToListener = false;
    protected override void Start()
    {
        base.Start();
        if (listener != null)
        {
            listener.Setup(this);
        }
    }

    public override void ReceiveDamage(AttackData attackData)
    {
        this.m_currentAttackReceived = attackData;
        SelectHitAnim(attackData);
        this.m_enemyStats.ApplyDamage(attackData.Damage);
        
        // Health is checked after damage is applied: 10 health taking 10 damage reaches 0 and goes
        // to Dead, not Hit.
        if (this.m_enemyStats.Health > 0)
        {
            this.m_animatorSM.SetTrigger("Hit");

            // Forwarding needs both a listener and sendDamageToListener; lethal hits are never
            // forwarded.
            if (listener != null && sendDamageToListener)
            {
                listener.ReceiveDamageHook(attackData);
            }
            else
            {
                Debug.LogWarning("Listener not founded, please add one");
            }
        }
        else
        {
            this.m_animatorSM.SetTrigger("Dead");
        }
    }

    /// <summary>
    /// Triggers Dead regardless of remaining health.
    /// </summary>
    public void BossDefeated()
    {
        this.m_animatorSM.SetTrigger("Dead");
    }

    private void OnDisable()
    {
        if(this.m_singleSceneEnemyManager != null)
            this.m_singleSceneEnemyManager.RequestForceMusicStop();
    }
}
