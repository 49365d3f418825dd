/*
 * Toggles an item observation model between two animated poses, A and B, each with its own group
 * of clickable commentary letters. InitialSetup wires the open/close click and every letter to the
 * observation base, then shows group A. A click while idle plays the transition animation, hides
 * both letter groups and enters a Going state. Update polls the animator until the target idle
 * state is playing, then settles the state and shows that side's letters. isAnimating blocks
 * further clicks until that happens.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

public class ItemObsAnimation : SerializedMonoBehaviour, IItemObsExtraBehaviour
{
    TS.Items.CollectableGuiItem m_guiItem;
    ItemObservationBase m_itemObsBase;

    public string AnimStateAIdleName = "AnimAIdle";
    public string AnimStateBIdleName = "AnimBIdle";

    public string AnimStateAName = "AnimA";
    public string AnimStateBName = "AnimB";

    public Animator animator;

    // TRUE = GROUP A
    // FALSE = GROUP B
    bool isAnimA;

    [HideInInspector]
    public ExternalEvaluation externalEvaluationOfClick;

    public ItemObsClick OpenCloseObsClick;

    public ItemObservationBase.DictionaryObsClick OnAnimACommentaryLetters;
    public ItemObservationBase.DictionaryObsClick OnAnimBCommentaryLetters;

    //----------------------------------------------------------
    
    State currState = State.AnimAIdle;
    
    public enum State
    {
        AnimAIdle,   //State 0
        AnimBIdle,   //State 1
        GoingToAnimB, //State 2
        GoingToAnimA, //State 3
    }
    
    //----- Globals -------
    private bool isAnimating = false;
    
    //----------------------------------------------------------
    public void InitialSetup(ItemObservationBase itemObsBase, TS.Items.CollectableGuiItem itemCollectable)
    {
        isAnimating = false;

        m_guiItem = itemCollectable;
        m_itemObsBase = itemObsBase;

        // The click reports the uid "Click", which OnElementClicked receives but does not use.
        OpenCloseObsClick?.Setup("Click", OnElementClicked, null);

        ShowGroupAHideGroupB(true);

        // Each letter reports its dictionary key as its uid to the observation base's commentary
        // handler.
        OnAnimACommentaryLetters?.ForEach(q => 
        {
            q.Value?.Setup(q.Key, m_itemObsBase.OnLetterCommentaryClick, null);
        });

        OnAnimBCommentaryLetters?.ForEach(q => 
        {
            q.Value?.Setup(q.Key, m_itemObsBase.OnLetterCommentaryClick, null);
        });
    }

    public void Update()
    {
        if (currState == State.GoingToAnimA || currState == State.GoingToAnimB)
        {
            // Only layer 0 is checked. The transition ends when that layer's current state name
            // matches the configured idle name for the target pose.
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

            if (stateInfo.IsName(AnimStateAIdleName) == true && currState == State.GoingToAnimA)
            {
                isAnimating = false;
                currState = State.AnimAIdle;
                ShowGroupAHideGroupB(true);
            }
            else if(stateInfo.IsName(AnimStateBIdleName) == true && currState == State.GoingToAnimB)
            {
                isAnimating = false;
                currState = State.AnimBIdle;
                ShowGroupAHideGroupB(false);
            }
        }
    }

    private void OnElementClicked(string element)
    {
        
        if(isAnimating == true){return;}
        
        if (currState == State.AnimAIdle)
        {
            // An external evaluation that is set and returns true vetoes the A to B transition,
            // and the click is dropped. The B to A path has no such check.
            if (externalEvaluationOfClick != null)
            {
                if (externalEvaluationOfClick() == true)
                {
                    return;
                }
            }


            isAnimating = true;
            animator.Play(AnimStateBName);
            currState = State.GoingToAnimB;

            // Both groups stay hidden until Update sees the target idle state.
            ShowAllGroups(false);
        }
        else if (currState == State.AnimBIdle)
        {
            isAnimating = true;
            animator.Play(AnimStateAName);
            currState = State.GoingToAnimA;

            ShowAllGroups(false);
        }


    }

    /// <summary>
    /// Passing true shows the A letters and hides the B letters; passing false does the reverse.
    /// </summary>
    public void ShowGroupAHideGroupB(bool state)
    {
        OnAnimACommentaryLetters?.ForEach(pair => 
        {
            pair.Value?.EnableRootObject(state);
        });
        OnAnimBCommentaryLetters?.ForEach(pair => 
        {
            pair.Value?.EnableRootObject(!state);
        });
    }

    public void ShowAllGroups(bool state)
    {
        OnAnimACommentaryLetters?.ForEach(pair => 
        {
            pair.Value?.EnableRootObject(state);
        });
        OnAnimBCommentaryLetters?.ForEach(pair => 
        {
            pair.Value?.EnableRootObject(state);
        });
    }
}
