/*
 * Bridges SceneActorEvent components to either a SceneFlowDirector or a SceneFlowGraph. SetActor
 * stores the channel and hands this actor and an initial payload to each listed event. Events flow
 * out through SendEventToDirector, tagged with this actor's id. They come back in through
 * ReceivedEventFromDirector, which passes them to every listed event. Requests for the actor's
 * position are answered here, while all other sync requests go to the first listed event.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneFlowActor : MonoBehaviour
{
    public string id;
    public List<SceneActorEvent> actorEvent;
    public string refName;
    
    //objeto usado para comunicarse con el Graph
    private SceneFlowDirector m_sceneFlowDirector;
     //Objeto usado para comunicarse con el Graph editor
    private SceneFlowGraph m_sceneFlowGraph;

    private void OnDestroy()
    {
        id = null;
        actorEvent?.Clear();
        refName = null;

        m_sceneFlowDirector = null;
        m_sceneFlowGraph = null;
    }

    public void SetActor(SceneFlowDirector sceneFlowDirector, object initialPayload = null)
    {
        m_sceneFlowDirector = sceneFlowDirector;
        foreach (SceneActorEvent ae in actorEvent)
        {
            ae?.SetComponent(this, initialPayload);
        }
    }
    
    public void SetActor(SceneFlowGraph sceneFlowGraph, object initialPayload)
    {
        m_sceneFlowGraph = sceneFlowGraph;
        foreach (SceneActorEvent ae in actorEvent)
        {
            ae?.SetComponent(this, initialPayload);
        }
    }

    [ContextMenu("RegisterActor")]
    void RegisterToDirector()
    {
        // Registration from the context menu needs at least one event and a reference name. On
        // success the GameObject is renamed to refName and the id returned by the director
        // singleton is stored; an empty id counts as failure.
        if (actorEvent == null || (actorEvent != null && actorEvent.Count == 0))
        {
            Debug.Log("To register actor you need to assign ACTOREVENT script first");

            return;
        }

        if (string.IsNullOrEmpty(refName))
        {
            Debug.Log("TO register actor you need to assign Reference Name first");

            return;
        }

        gameObject.name = refName;
        id = SceneFlowDirector.SceneInstance().RegisterActor(this);

        if (string.Equals(id, ""))
        {
            Debug.LogError(id);
            Debug.LogError("Flow Actor not added, internal error");

            return;
        }

        Debug.Log("Registered with id: " + id);
    }

    private bool ValidateToDirector()
    {
        if (string.IsNullOrEmpty(refName))
        {
            Debug.Log("To register actor you need to assign Reference Name first");

            return false;
        }

        return true;
    }

    public void SendEventToDirector(object payload = null)
    {
        // If both channels have been set, both receive the event.
        m_sceneFlowDirector?.SendEventToDirector(id, payload);
        m_sceneFlowGraph?.SendEventToDirector(id, payload);
    }

    public void ReceivedEventFromDirector(object payload = null)
    {
        foreach (SceneActorEvent ae in actorEvent)
        {
            ae.EventFromDirector(payload);
        }
    }

    public SceneActorPacketSync ReceivedEventFromDirectorSync(SceneActorPacketSync actorPacketSync)
    {
        // Only GetActorPosition requests are answered here. The reply carries this actor's
        // Transform itself, so readers see its live position.
        if (actorPacketSync is ActorSyncPacket && actorPacketSync is GetActorPosition devNode)
        {
            GetActorPosition ret = new GetActorPosition();
            Debug.Log(this.transform.position);

            ret.position = transform;
            return ret;
        }

        // Throws if actorEvent is empty; the null-conditional only covers a null first entry.
        return actorEvent[0]?.EventFromDirectorSync(actorPacketSync);
    }

    public class ActorSyncPacket : SceneActorPacketSync
    {
    }

    public class GetActorPosition : ActorSyncPacket
    {
        public Transform position;
    }
}
