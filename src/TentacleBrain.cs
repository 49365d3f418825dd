/*
 * Tentacle variant of the boss brain that only takes damage while vulnerable. Every hit plays its
 * sound. A lethal hit clears vulnerability and reports the tentacle to the listener. CrawlBack
 * restores the starting health, and ShowWeakness opens the tentacle to damage again.
 */
using UnityEngine;

public class TentacleBrain : FinalBossBrain
{
    public bool vulnerable;

    public override void ReceiveDamage(AttackData attackData)
    {
        PlayReceiveHitSound(attackData);

        // Hits while not vulnerable still play the sound but change nothing else.
        if (!this.vulnerable) return;
        
        base.ReceiveDamage(attackData);

        if (m_enemyStats.Health <= 0)
        {
            this.vulnerable = false;
            listener.TentacleHurt(this.gameObject);
        }
    }

    public void CrawlBack()
    {
        this.m_animatorSM.SetTrigger("CrawlBack");
        // Health is reset while the CrawlBack trigger is set, so the next reveal starts from
        // startHealth.
        this.m_enemyStats.Health = this.m_enemyStats.startHealth;
    }

    public void ShowWeakness()
    {
        this.vulnerable = true;
        this.m_animatorSM.SetTrigger("RevealWeakness");
    }

    public void OnDisable()
    {
    }
}
