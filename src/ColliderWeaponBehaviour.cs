/*
 * Attacks by briefly enabling a trigger collider. Attack switches ShootCollider on, spends ammo
 * and starts a timer, and Update switches the collider off once m_shootTime has passed. While it
 * is on, trigger enters forwarded by ColliderEventSender are checked against the target tag and,
 * optionally, a ray from the weapon tip; hits that pass go to CheckIfMakesDamage. The subscription
 * is made in Start and removed in OnDestroy.
 */
using UnityEngine;

public class ColliderWeaponBehaviour : FireWeaponBehaviour
{
    public bool CheckLineOfSight = true;
    [Tooltip("El collider que se prendera y apagará al disparar")]
    public GameObject ShootCollider;
    public float m_shootTime = 0.2f;
    protected float m_timer;
    protected bool m_runTimer;
    public ColliderEventSender ColliderEventSender;
    public LayerMask whatToHit;
    public GameObject customHitParticle;
    public float startTime;
    private Vector3 drawDirection;
    private Vector3 drawPlayerPos;

    protected override void Start()
    {
        base.Start();
        // The collider starts off, so nothing is hit before the first Attack.
        TurnOffAttackCollider();
        ColliderEventSender.OnTriggerEnterAction += OnTriggerEnter;
    }

    public override void Attack(Vector3? endPosition = null)
    {
        base.Attack(endPosition);
        ShootCollider.SetActive(true);
        m_timer = 0;
        m_runTimer = true;
        m_weaponBase.DecreaseAmmoOnShoot();
    }

    void Update()
    {
        RunTimer();
    }


    private void RunTimer()
    {
        if (m_runTimer)
        {
            m_timer += Time.deltaTime;
            // For example, with m_shootTime 0.2 at 60 fps (about 0.0167 s per frame), the collider
            // stays on for roughly 12 to 13 frames, until the summed time first exceeds 0.2.
            if (m_timer > m_shootTime)
            {
                m_runTimer = false;
                TurnOffAttackCollider();
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider other) 
    {
        if (IsTarget(other.transform) && IsInLineOfSight(other)) {
            CheckIfMakesDamage(other.transform);
        }
    }

    protected virtual bool IsTarget(Transform other) 
    {
        // The tag compared is the name of the m_whatCanHit value, so a target's tag must be
        // spelled exactly like that value.
        if (other.CompareTag(m_whatCanHit.ToString())) {
            return true;
        }
        return false;
    }

    protected virtual bool IsInLineOfSight(Collider other)
    {
        if (!CheckLineOfSight) {
            return true;
        }
        NPCColliderDetectEnemy enemy = other.gameObject.GetComponent<NPCColliderDetectEnemy>();
        
        Vector3 target = other.transform.position;
        // Setting the target to the tip's height makes the ray horizontal, so a height difference
        // between tip and target does not tilt it.
        target.y = weaponTip.position.y;
        
        // The ray starts weaponTipOffset units ahead of the tip, along its forward axis.
        Vector3 start = weaponTip.position + weaponTip.forward.normalized * weaponTipOffset;
        Vector3 dir = target - start;
        // The check passes only if this same collider is among the hits within AttackRange; if its
        // layer is not in whatToHit it can never pass.
        RaycastHit[] hits = Physics.RaycastAll(start, dir, m_weaponBase.AttackRange, (int)whatToHit);
        // The debug ray stays visible in the Scene view for 100 seconds.
        Debug.DrawRay(start, dir.normalized * m_weaponBase.AttackRange, Color.yellow, 100);
        foreach (RaycastHit hit in hits) {
            if (hit.collider == other) {
                return true;
            }
        }
        return false;
    }


    protected void TurnOffAttackCollider() 
    {
        ShootCollider.SetActive(false);
    }

    void OnDestroy() 
    {
        ColliderEventSender.OnTriggerEnterAction -= OnTriggerEnter;
    }

    protected void RequestJoystickRumble()
    {
        // Each of the three weapon types gets its own rumble pattern; any other type gets no
        // rumble.
        WeaponType weaponType = m_weaponBase.GetWeaponType();
        if (weaponType == WeaponType.OneHanded) {
            RumbleManager.Instance.RumbleShootOneHand();
        }

        if (weaponType == WeaponType.TwoHanded) {
            RumbleManager.Instance.RumbleShootTwoHands();
        }

        if (weaponType == WeaponType.ElectricalStun) {
            RumbleManager.Instance.RumbleStunShoot();
        }
    }
}
