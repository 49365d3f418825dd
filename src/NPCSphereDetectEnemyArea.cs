/*
 * Checks, every physics step, a sphere of detectionRadius centred frontDistance ahead of the
 * enemy. The first Player-tagged collider whose rigidbody's squared speed exceeds 0.2 becomes the
 * current target and fires OnEnemyDetected, so a player standing still goes unnoticed. The
 * selection gizmo draws the same sphere.
 */
using UnityEngine;

public class NPCSphereDetectEnemyArea : EnemyDetection
{
    [SerializeField]
    private float detectionRadius = 3f;
    [SerializeField]
    private float frontDistance = 3f;
    private EnemyStats m_enemyStats;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + transform.forward * frontDistance, detectionRadius);
    }

    // Start is called before the first frame update
    void Start()
    {
        m_enemyStats = GetComponent<EnemyStats>();
    }

    void FixedUpdate()
    {
        Collider[] collidersDetected = Physics.OverlapSphere(transform.position + transform.forward*frontDistance, detectionRadius);

        if(collidersDetected.Length == 0)
        {
            return;
        }

        // The check repeats each fixed step, so a player who keeps moving inside the sphere fires
        // the event again every step.
        for(int i = 0; i < collidersDetected.Length; i++)
        {
            if (collidersDetected[i].gameObject.CompareTag("Player")) 
            {
                // A squared speed of 0.2 is about 0.45 units per second.
                if(collidersDetected[i].GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.2f)
                {
                    Debug.Log("player detected!!");

                    m_enemyStats.CurrentTarget = collidersDetected[i].gameObject;
                    OnEnemyDetected?.Invoke();
                    return;
                }
            }
        }
    }
}
