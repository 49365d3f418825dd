/*
 * Sets every object in Targets to the packet's active flag and every object in toggleTargets to
 * the opposite, so one director event swaps two groups; null entries are skipped with a warning.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_GameObjectsTurnOnOff : SceneActorEvent
{
  public GameObject[] Targets;
  public GameObject[] toggleTargets;

  public override void OnDestroy()
  {
    base.OnDestroy();

    Targets = null;
    toggleTargets = null;
  }

  public override void EventFromDirector(object payload)
  {
    var newPayload = payload as ActorGameObjectsTurnOnOff.Packet;
    if(newPayload != null)
    {
      foreach(var gameObject in Targets)
      {
        if(gameObject != null)
        {
          gameObject.SetActive(newPayload.active);
        }
        else
        {
          Debug.LogWarning("gameobject null, please check references are well placed");
        }
      }
      // toggleTargets is optional; a null array skips the inverse group.
      if(toggleTargets != null)
      {
        foreach(var gameObject in toggleTargets)
        {
          if(gameObject != null)
          {
             gameObject.SetActive(!newPayload.active);
          }
          else
          {
            Debug.LogWarning("gameobject null, please check references are well placed");
          }
        }
      }
    }
  }
}
