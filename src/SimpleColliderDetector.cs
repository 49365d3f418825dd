/*
 * Lets an enemy's child trigger report the player to its parent EnemyController. It sends a
 * PlayerDetected event and sets the target, then ignores the player for `cooldown` seconds.
 */
using UnityEngine;

public class SimpleColliderDetector : MonoBehaviour
{
    EnemyController controller;
    public bool shouldHit=true;
    public float cooldown = 2.0f;
    GameObject m_ownGO;
    private void OnDestroy()
    {
        controller = null;
        m_ownGO = null;
    }

    void Awake()
    {
        m_ownGO = gameObject;

    }
    // Start is called before the first frame update
    void Start()
    {
        // The controller is looked up in Start. A trigger contact before then would find it null.
        controller =GetComponentInParent<EnemyController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if(shouldHit)
            {
                controller.m_stateMachine.SendEvent(EnemyController.BehaviourEvents.PlayerDetected.ToString());
                controller.m_enemyStats.CurrentTarget = other.gameObject;
                // Cleared first so later stay callbacks are skipped until the tween on this object
                // completes.
                shouldHit = false; 

                LeanTween.value(m_ownGO, 0, 1, cooldown).setOnComplete(()=>
                {
                    shouldHit = true;
                });
            }
           


        }
    }
}
