/*
 * An FSM state that plays a hit reaction through a PlayerHitBehaviour and, when the reaction
 * finishes, sends Die or HitRecover to the owner FSM depending on remaining health.
 */
using UnityEngine;
using Abstract.FSM;

public class PlayerHitState : FSMBehaviour
{
    private Transform m_cameraTransform;
    private PlayerHitBehaviour m_hitBehaviour;
    private Rigidbody m_rigidbody;
    private Animator m_anim;
    private PlayerController.CharacterData m_characterData;

    public PlayerHitState(PlayerController.CharacterData characterData, Rigidbody rigidbody, Animator anim, Transform cameraTransform, PlayerHitBehaviour hitBehaviour, FSMState owner) : base(owner)
    {
        this.m_characterData = characterData;
        this.m_rigidbody = rigidbody;
        this.m_anim = anim;
        this.m_hitBehaviour = hitBehaviour;
        this.m_cameraTransform = cameraTransform;
        // Passing OnPlayerDeathEvent lets the hit behaviour request Die directly, without waiting
        // for HitCompleted.
        this.m_hitBehaviour.SetupComponents(m_anim, m_characterData, OnPlayerDeathEvent);
        this.m_hitBehaviour.enabled = false;
    }

    public override void OnEnter(string eventID = "None")
    {
        this.m_hitBehaviour.enabled = true;
        // The completion handler is attached before StartBehaviour runs and detached on exit, so
        // only completions during this state reach the FSM.
        this.m_hitBehaviour.HitCompleted += OnHitCompleted;
        this.m_hitBehaviour.StartBehaviour();
    }

    public override void OnExit(string eventID = "None")
    {
        m_hitBehaviour.HitCompleted -= OnHitCompleted;
        this.m_hitBehaviour.enabled = false;
    }

    private void OnHitCompleted()
    {
        // Health is read when the hit finishes: 10 health minus 15 damage gives -5, and 0 or below
        // sends Die; anything above 0 sends HitRecover.
        if (m_characterData.CurrentHealth <= 0)
        {
            this.GetOwner().SendEvent(PlayerController.BehaviourEvents.Die.ToString());
        }
        else
        {
            this.GetOwner().SendEvent(PlayerController.BehaviourEvents.HitRecover.ToString());
        }
    }

    private void OnPlayerDeathEvent()
    {
        this.GetOwner().SendEvent(PlayerController.BehaviourEvents.Die.ToString());
    }
}
