/*
 * Reports whether an interactable id is registered within a given scene id.
 */
using UnityEngine;

public interface IGameplayData
{
   bool IsInteractableRegistered(string currentSceneId, string hintableId);
}
