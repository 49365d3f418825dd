/*
 * Puzzle that opens a padlock item when its model is pressed, and reports itself ready once that
 * item's puzzle is solved.
 */
using UnityEngine;

public class PadLockPuzzle : HintablePuzzleBehaviour
{
    [SerializeField]
    private string padlockItemId;

    public override void EnablePuzzle(HintablePuzzleGamePlayCallbacks guiCallbacks)
    {
        base.EnablePuzzle(guiCallbacks);
        EnableAllInteractables(true);
    }

    public override void DisablePuzzle()
    {
        base.DisablePuzzle();
        EnableAllInteractables(false);
    }

    public override void ModelInteractableOnPress(string interactableId)
    {
        // Every interactable opens the same item, whatever its id.
        m_guiCallbacks.OnItemOpenCallback?.Invoke(padlockItemId);
    }

    public override void ObservationPuzzleReady(string itemPuzzleId)
    {
        base.ObservationPuzzleReady(itemPuzzleId);
        // Only the configured padlock item completes this puzzle; other item ids just go to the
        // base class.
        if (itemPuzzleId == padlockItemId)
        {
            OnPuzzleReady(true);
        }

    }
}
