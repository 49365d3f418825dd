/*
 * Solves the exit-door puzzle when one configured interactable is pressed with the required item.
 * If itemToMix is empty, the interactable must be pressed with no item in hand. Every press is
 * passed to the base handler with a code that depends on the outcome.
 */
using UnityEngine;

public class BathroomExitDoorPuzzle : HintablePuzzleBehaviour {

    [SerializeField]
    bool removeItemOnCorrectUse = true;

    [SerializeField]
    string itemToMix;

    [SerializeField]
    string idClickableToSolve;

    public override void EnablePuzzle(HintablePuzzleGamePlayCallbacks gamePlayCallbacks) {
        base.EnablePuzzle(gamePlayCallbacks);

        EnableAllInteractables(true);
    }

    public override void DisablePuzzle() {
        base.DisablePuzzle();

        EnableAllInteractables(false);
    }

    public override void ModelInteractableOnPress(string interactableId, string typeTool) {
        // Example: with itemToMix "" and no item in use, pressing idClickableToSolve solves the
        // puzzle. With itemToMix "key", only a press while using "key" solves it.
        if (interactableId == idClickableToSolve && (itemToMix == m_usingItemId || (itemToMix == "" && m_usingItemId == null))) {


            GetComponent<HintableItemChained>()?.TriggerAfterAction(false);

            // The used item is removed only when one was actually in use and
            // removeItemOnCorrectUse is set.
            if (m_usingItemId != null && removeItemOnCorrectUse) {


                RemoveItemFromInventory(m_usingItemId);
            }
            OnPuzzleReady(true);

            // The three codes passed here match the three branches: correct use, pressed while
            // holding a wrong item, and pressed with no item.
            base.ModelInteractableOnPress(interactableId, "IC");
        } else if (m_usingItemId != null) {
            base.ModelInteractableOnPress(interactableId, "IW");

        } else if (m_usingItemId == null) {
            base.ModelInteractableOnPress(interactableId, "BH");

        }
    }
}
