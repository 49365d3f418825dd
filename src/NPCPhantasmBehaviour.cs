/*
 * State that only logs the current enemy state on entry; it sends no events and changes no
 * movement or animation.
 */
using UnityEngine;

public class NPCPhantasmBehaviour : NPCStandardBehavior
{
    public override void OnEnter()
    {
        Debug.Log("on enter simple idle behaviour, state: " + EnemyStateData.State.ToString());
    }

    public override void OnExit()
    {
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate()
    {
    }
}
