/*
 * Plays a sound effect at this actor when the director sends a PlaySFX packet. Non-monolithic
 * packets run their own PlaySFXAction with go, and monolithic ones play through SFXManagerProxy at
 * this object.
 */
using FlowDirector.Nodes.Gameplay.SFX;
using UnityEngine;

public class ActorEvent_SFXLocation : SceneActorEvent
{
    public GameObject go;


    public override void OnDestroy()
    {
        base.OnDestroy();
        go = null;
    }

    public override void EventFromDirector(object payload)
    {
        var packet = payload as PlaySFX.SFXPacket;

        if (packet != null)
        {
            if (!packet.isMonolithic)
            {
                packet.PlaySFXAction?.Invoke(go);
            }
            else
            {
                SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation(packet.MonolithicID, packet.SFXId, gameObject, 1f, packet.shouldLoop, 1f, null, false, 0f);
            }
        }
    }

    public void Start()
    {
        if (go == null)
        {
            go = gameObject;
        }
    }
}
