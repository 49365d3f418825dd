/*
 * Plays one attack and then decides what comes next. OnEnter stops movement, reports combat,
 * resets the timer and triggers the attack animation. OnUpdate waits for the animator state named
 * after typeOfAttack to pass 80 percent and ends the attack. It then counts m_timeForNextChase
 * seconds before choosing between a taunt and another PlayerDetected event. Melee attacks also
 * stop the weapon and untrigger the animation when they end or when the behaviour exits.
 */
using System;
using UnityEngine;

public class NPCSimpleAttackBehaviour : NPCStandardBehavior
{
    public enum TypeOfAttack
    {
        MeleeAttack,
        RangeAttack
    }

    [Range(0f, 1f)]
    [SerializeField]
    private float m_tauntProbability = 0.5f;
    [SerializeField]
    private float m_timeForNextChase = 2f;
    public TypeOfAttack typeOfAttack;
    [SerializeField]
    private bool waitBetweenAttacks;

    [SerializeField]
    protected FireWeaponBehaviour m_attackBase;

    public Action AttackFinished;

    private float timer;
    protected bool isAttacking;

    public override void OnSetup()
    {

    }
    public override void OnEnter()
    {
        timer = 0f;
        isAttacking = true;

        m_enemyMove.StopMovement();
        m_enemyController.InformCombatStarted();
        DoAnimAttack();
    }

    public override void OnUpdate()
    {
        if (!isAttacking)
        {
            RunTimer();
            return;
        }

        if (isAttacking)
        {
            // The animator state names must match the enum names MeleeAttack or RangeAttack, or
            // this check never passes.
            if (m_anim.GetCurrentAnimatorStateInfo(0).IsName(typeOfAttack.ToString()))
            {
                if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
                {
                    isAttacking = false;
                    EndAttack();
                }
            }
        }
    }

    public override void OnExit()
    {
        isAttacking = false;
        if (typeOfAttack == TypeOfAttack.MeleeAttack)
        {
            m_attackBase.StopAttack();
            m_enemyController.UnTriggerAnimation(EnemyController.EnemyAnimations.Attack);
        }
    }

    public virtual void DoAnimAttack()
    {
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Attack, false);
    }

    /// <summary>
    /// Starts the weapon's attack when called from outside. For melee, EndAttack and OnExit stop it
    /// again.
    /// </summary>
    public void TurnOnAttackCollision()
    {
        m_attackBase.Attack();
    }
    public virtual void EndAttack()
    {
        isAttacking = false;
        if (typeOfAttack == TypeOfAttack.MeleeAttack)
        {
            m_attackBase.StopAttack();
            m_enemyController.UnTriggerAnimation(EnemyController.EnemyAnimations.Attack);
        }
    }

    private void RunTimer()
    {
        timer += Time.deltaTime;
        if (timer >= m_timeForNextChase)
            RollNextState();
    }

    private void RollNextState()
    {
        bool wasFirstAttack = m_enemyController.isFirstAttack;
        m_enemyController.isFirstAttack = false;
        // The first attack never taunts. After that, with probability 0.5, a roll of 0.3 taunts
        // and a roll of 0.7 sends PlayerDetected.
        if (UnityEngine.Random.Range(0f, 1f) <= m_tauntProbability && !wasFirstAttack)
            m_stateMachine.SendEvent(EnemyController.BehaviourEvents.MakeTaunt.ToString());
        else
            m_stateMachine.SendEvent(EnemyController.BehaviourEvents.PlayerDetected.ToString());
    }
    public override void OnPlayerDetected()
    {
    }

    public override void GamePause(bool pause)
    {
        base.GamePause(pause);
    }
}
