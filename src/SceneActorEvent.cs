/*
 * Base class for behaviours attached to a SceneFlowActor. SetComponent stores the owning actor,
 * and SendEvent forwards payloads through it. Subclasses override the director, sync-request and
 * pause hooks, which by default do nothing or return null.
 */
using UnityEngine;
using UnityEngine.Events;

public class SceneActorEvent : MonoBehaviour
{
    protected SceneFlowActor m_sceneFlowActor;

    private bool _isGamePaused = false;

    protected bool isGamePaused
    {
        get { return _isGamePaused; }
    }

    public virtual void OnDestroy()
    {
        m_sceneFlowActor = null;
    }

    public virtual void EventFromDirector(object payload)
    {
    }

    public virtual void SetComponent(SceneFlowActor sceneFlowActor, object payload = null)
    {
        m_sceneFlowActor = sceneFlowActor;
    }

    public void SendEvent(object payload = null)
    {
        // Throws if called before SetComponent has assigned the actor.
        m_sceneFlowActor.SendEventToDirector(payload);
    }

    public virtual SceneActorPacketSync EventFromDirectorSync(SceneActorPacketSync actorPacketSync)
    {
        return null;
    }

    public void TriggerGamePause(bool setPause)
    {
        _isGamePaused = setPause;
        OnGamePaused(setPause);
    }

    protected virtual void OnGamePaused(bool setPaused)
    {
    }
}
