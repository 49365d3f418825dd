/*
 * Death behaviour. Entering turns off the controller's collision detection and stops movement.
 * When disableTargetObject is set it also deactivates targetObject, which OnSetup unparents under
 * the same condition.
 */
using UnityEngine;

public class NPCSimpleDeadBehaviour : NPCStandardBehavior
{
    public bool disableTargetObject;
    public GameObject targetObject;

    public override void OnEnter()
    {
        m_enemyController.DetectCollisions(false);
        m_enemyMove.StopMovement();
        if (disableTargetObject)
        {
            // Requires targetObject to be assigned whenever the flag is on.
            targetObject.SetActive(false);
        }
    }

    public void EndDeath()
    {
        Debug.Log("dead state on exit");
    }

    public override void OnSetup()
    {
        if (targetObject != null && disableTargetObject == true)
        {
            targetObject.transform.parent = null;
        }
    }

    public override void OnExit()
    {
        Debug.Log("on exit dead behaviour");
    }
    public override void OnPlayerDetected()
    {

    }
    public override void OnUpdate()
    {

    }
}
