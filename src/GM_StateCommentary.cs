/*
 * FSM state for the gameplay menu's commentary mode. OnEnter opens the menu view and commentary
 * panel and subscribes to user actions; OnExit and ForcedReset undo this. SetData hands a
 * commentary line to the panel and updates the "EnablePortrait" animator float from its current
 * value and the line's alignment. A confirm input speeds up text that is still playing, or else
 * asks the manager for the next dialog.
 */
using System;
using System.Collections.Generic;
using Abstract.FSM;
using UnityEngine;

public class GM_StateCommentary : FSMBehaviour
{
    private GameplayMenuManager m_gameplayMenuManager;
    private GameplayMenuGeneralView m_menuView;
    public System.Action OnCommentaryTextEnd;
    public GM_StateCommentary(GameplayMenuManager gameplayMenuManager, GameplayMenuGeneralView gameplayMenuGeneralView, FSMState owner) : base(owner)
    {
        m_gameplayMenuManager = gameplayMenuManager;
        m_menuView = gameplayMenuGeneralView;
    }
    public override void OnEnter(string eventID = "None")
    {
        m_menuView.Gui3DObjectAnimator.enabled = true;
        m_menuView.Open();
        m_menuView.CommentaryPanel.Open();
        
        m_gameplayMenuManager.UserActionEvent += OnUserActionEvent;
    }
    public override void OnExit(string eventID = "None")
    {
        // Assigning null drops every subscriber of UserActionEvent, not only this state's handler.
        m_gameplayMenuManager.UserActionEvent = null;
        m_menuView.CommentaryPanel.Close();
        
        m_menuView.Close();
    }

    public void SetData(SceneDataSO.BaseSceneCommentary data, bool last, bool showTypeWriter = true)
    {

        // The float is read before SetPanel, and the remap below uses that earlier value.
        float value = m_menuView.GetAnimatorFloat("EnablePortrait");
        m_menuView.CommentaryPanel.SetPanel(data, last, showTypeWriter);

        
        // For Left, a value of 2 or 4 becomes 3; any other value is left as it is.
        if (data.Align == SceneDataSO.AlignEnum.Left)
        {
            if (value == 2f)
            {
                m_menuView.SetAnimatorFloat("EnablePortrait", 3);
            }
            if (value == 4f)
            {
                m_menuView.SetAnimatorFloat("EnablePortrait", 3);
            }
        }

        //Change Right
        if (data.Align == SceneDataSO.AlignEnum.Right)
        {
            // For Right, a value of 1 or 3 becomes 4; any other value is left as it is.
            if (value == 1f)
            {
                m_menuView.SetAnimatorFloat("EnablePortrait", 4);
            }
            if (value == 3f)
            {
                m_menuView.SetAnimatorFloat("EnablePortrait", 4);
            }
        }
        
        

    }

    public void EnableCharacterPortraits(bool value, SceneDataSO.AlignEnum align)
    {
        
        m_menuView.CommentaryPanel.EnableCharacterPortraits(value);
        // Left sets the float to 1 and Right sets it to 2; any other alignment leaves it
        // unchanged.
        if (align == SceneDataSO.AlignEnum.Left)
        {
            m_menuView.SetAnimatorFloat("EnablePortrait", 1);
        }
        if (align == SceneDataSO.AlignEnum.Right)
        {
            m_menuView.SetAnimatorFloat("EnablePortrait", 2);
        }
       

    }

    public void SetDefaultSprites(List<Sprite> list)
    {
        
        // The list needs at least two entries. Null entries are replaced in the caller's list with
        // the view's empty sprite.
        Sprite empty = m_menuView.EmptySpriteReference;
        if (list[0] == null)
        {
            list[0] = empty;
        }
        if (list[1] == null)
        {
            list[1] = empty;
        }

        //GuiSlave
        m_menuView.CommentaryPanel.ChangeCharacterPortrait(list[0],0);
        //GuiMainCharacter
        m_menuView.CommentaryPanel.ChangeCharacterPortrait(list[1],1);
        

    }

    public void ChangeCharacterPortrait(Sprite newSprite, SceneDataSO.AlignEnum Align)
    {
        // Left maps to portrait slot 0; any other alignment maps to slot 1.
        m_menuView.CommentaryPanel.ChangeCharacterPortrait(newSprite, Align == SceneDataSO.AlignEnum.Left ? 0 : 1);
    }

    public bool isPlayingText()
    {
        return m_menuView.CommentaryPanel.isPlaying;
    }

    public void SkipText()
    {
        m_menuView.CommentaryPanel.SetTempSpeed();
    }

    public void PlayNextLineSFX()
    {
        m_menuView.CommentaryPanel.PlayNextLineSFX();
    }

    public void RaiseCommentaryTextEnd()
    {
        OnCommentaryTextEnd?.Invoke();
    }

    void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
        // Only ActionateHintable is handled; other actions are ignored.
        if (action == UserInputManager.UserAction.ActionateHintable)
        {
            if (isPlayingText())
            {
                SkipText();
            }
            else
            {
                m_gameplayMenuManager.RequestDisplayDialog();
            }
        }
    }

    public void ForcedReset()
    {
        // Does the same teardown as OnExit.
        m_gameplayMenuManager.UserActionEvent = null;
        m_menuView.CommentaryPanel.Close();
        m_menuView.Close();
    }

    public void OnSceneEnter()
    {
    }
}
