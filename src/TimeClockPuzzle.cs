/*
 * A hintable puzzle that enables its interactables while active. When any interactable is pressed
 * while the item named itemToMix is in use, it requests the sceneDoorName scene and marks itself
 * ready.
 */
using UnityEngine;

public class TimeClockPuzzle : HintablePuzzleBehaviour
{
    [SerializeField]
    string
         sceneDoorName, itemToMix;


    public override void EnablePuzzle(HintablePuzzleGamePlayCallbacks gamePlayCallbacks)
    {
        base.EnablePuzzle(gamePlayCallbacks);

        EnableAllInteractables(true);
    }
    public override void DisablePuzzle()
    {
        base.DisablePuzzle();
        this.EnableAllInteractables(false);

    }
    protected override void SetEndState()
    {
        base.SetEndState();
        
            // Reaching the end state also fires the after-action on the activated children.
            m_onActivateChildren.TriggerAftertAction();

        
    }


    public override void ModelInteractableOnPress(string interactableId)
    {

        // The pressed interactable's id is ignored; only the item in use decides the outcome.
        if(itemToMix  == m_usingItemId)
        {
            m_guiCallbacks.OnPuzzleChangeScene(sceneDoorName, false, true);
            OnPuzzleReady();
        }

    }


}
