/*
 * A trigger sensor on an enemy that reports a player to its ColliderSubscriptionInterface.
 * Entering the trigger records the player. A "seen" sensor then needs a clear line of sight. A
 * "heard" sensor needs the player to be making sound, or level 3, and keeps re-checking while the
 * player stays inside. Leaving the trigger forgets the player. Initialize must run before any
 * trigger event, because the checks use m_detector and the mask.
 */
using UnityEngine;

public class ColliderDetector : MonoBehaviour
{
    private ColliderSubscriptionInterface m_detector;
    private string m_detectableTag = "Player";

    public int level = 1;

    private bool m_isHeard;
    private bool m_isSeen;

    private LayerMask m_findMeMask;

    private Collider m_thisCollider;

    private PlayerController playerControllerRef;

    public void Initialize(ColliderSubscriptionInterface detector, string detectableTag, bool isHeard, bool isSeen, LayerMask findMeMask)
    {
        m_detector     = detector;
        m_detectableTag = detectableTag;
        m_isHeard      = isHeard;
        m_isSeen       = isSeen;
        // The mask is inverted, so the raycast hits every layer except the ones passed in.
        m_findMeMask   = ~findMeMask;

        m_thisCollider = this.GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Entry is filtered by the "Player" layer, but OnTriggerStay filters by m_detectableTag
        // instead.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerController pc = other.GetComponent<PlayerController>();
            // The collider may sit on a child of the player object, so the parent chain is
            // searched too.
            if(pc == null)
                pc = other.GetComponentInParent<PlayerController>();
            // Stored for OnTriggerStay and CheckSound. It may be null if no PlayerController was
            // found.
            playerControllerRef = pc;
            if (m_isSeen)
            {
                CheckLineOfSight(pc);
            }
            
            
            if(m_isHeard)
                CheckSound();
        }
    }

    //Check line of sight ability of the enemy
    private void CheckLineOfSight(PlayerController pc)
    {
        Vector3 targetPosition = m_detector.GetEnemyEyesPosition();
        Vector3 playerTargetPosition = pc.GetCameraTargetPos();

        // The ray runs from the player's camera target toward the enemy's eyes. The enemy counts
        // as seeing the player only if the first thing hit is the detector object itself or one of
        // its direct children.
        if (Physics.Raycast(playerTargetPosition, targetPosition - playerTargetPosition,out RaycastHit hit, Mathf.Infinity, m_findMeMask))
        {
            if (hit.collider.gameObject == m_detector.GetDetectorGameObject() || (hit.collider.transform.parent != null && hit.collider.transform.parent.gameObject == m_detector.GetDetectorGameObject()))
            {
                m_detector?.ReceiveCollitionDetection(level, m_isHeard, m_isSeen, pc);
            }
        }  
    }
    
    //Check sound ability of the enemy
    private void CheckSound()
    {
        if (playerControllerRef == null)
        {
            Debug.LogError($"PlayerRef is missing. Not initialized correctly???");
            return;
        }

        // Level 3 detects the player even when they make no sound.
        if (playerControllerRef.IsMakingSound() || level == 3)
        {
            m_detector?.ReceiveCollitionDetection(level, m_isHeard, m_isSeen, playerControllerRef);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Only sensors that hear but do not see keep polling, and only after OnTriggerEnter has
        // recorded a player.
        if (m_isSeen || playerControllerRef == null)
            return;
        
        if (other.gameObject.CompareTag(m_detectableTag))
        {
            CheckSound();    
        }

        
    }

    private void OnTriggerExit(Collider other)
    {
        PlayerController pc = other.GetComponent<PlayerController>();
        if (pc == null)
            pc = other.GetComponentInParent<PlayerController>();
        // The reference is cleared only when the leaving collider belongs to the recorded player,
        // so other colliders exiting do not reset it.
        if (playerControllerRef == pc)
        {
            playerControllerRef = null;
        }
    }
}
