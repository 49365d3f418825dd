/*
 * Collects detections from collider detectors and forwards them to the enemy controller and brain.
 * Start sets up each see collider as sight-only and each hear collider as hearing-only, using the
 * shared tag and mask. Each report stores the target and its position, but only while this
 * component is enabled. Every frame, a target farther than the stats' MaxChaseDistance makes it
 * send the brain a level-zero detection that is neither heard nor seen.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCColliderDetectEnemy : EnemyDetection, ColliderSubscriptionInterface
{
    public string DetectableTag;
    public Vector3 LastDetectedPosition;
    public Transform EyesPosition;
    public LayerMask IgnoreToFindMeMask;
    public List<ColliderDetector> HearColliders = new List<ColliderDetector>();
    public List<ColliderDetector> SeeColliders = new List<ColliderDetector>();
    public GameObject currentTarget;

    private EnemyStats m_enemyStats;

    private void Start()
    {
        m_enemyStats = GetComponent<EnemyStats>();
        foreach (ColliderDetector detector in SeeColliders) detector.Initialize(this, DetectableTag, false, true, IgnoreToFindMeMask);
        foreach (ColliderDetector detector in HearColliders)
                detector.Initialize(this, DetectableTag, true, false, IgnoreToFindMeMask);
    }

    private void Update()
    {
        CheckTargetOutOfRange();
    }

    private void CheckTargetOutOfRange()
    {
        if (currentTarget != null)
            if (Vector3.Distance(currentTarget.transform.position, this.gameObject.transform.position) > m_enemyStats.MaxChaseDistance)
                m_enemyBrain?.PlayerDetected(0, false, false, null);
    }

    public void ReceiveCollitionDetection(int level, bool isHeard, bool isSeen, PlayerController go)
    {
        if (this.enabled)
        {
            currentTarget = go.gameObject;
            LastDetectedPosition = go.transform.position;
            m_enemyController?.PlayerDetected(level, isHeard, isSeen, go);
            m_enemyBrain?.PlayerDetected(level, isHeard, isSeen, go);
        }
        else
        {
            Debug.Log("receive collition detectioon not enabled");
        }

    }

    public override Vector3 GetLastDetectionPoint() => LastDetectedPosition;
    public Vector3 GetEnemyEyesPosition() => EyesPosition.position;
    public GameObject GetDetectorGameObject() => gameObject;
}
