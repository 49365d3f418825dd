/*
 * State that sends the game back to the main menu as soon as it is entered, through the entrance
 * manager; it keeps the scene manager reference only to clear it in Destroy, and leaving does
 * nothing.
 */
using Abstract.FSM;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

public class GameplayState_CloseGoToMainMenu : FSMBehaviour
{
    private IGameplaySceneManager _mGameplaySceneManager;
    private GameplayEntranceManager m_gameplayTransitionManager;

    public GameplayState_CloseGoToMainMenu(GameplayState_MenuBase.MenuBaseRefs menuBaseRefs, FSMState owner) :
        base(owner)
    {
        _mGameplaySceneManager = menuBaseRefs.MGameplaySceneManager;
        m_gameplayTransitionManager = menuBaseRefs.m_gameplayTransitionManager;
    }

    public override void Destroy()
    {
        base.Destroy();
        _mGameplaySceneManager = null;
        m_gameplayTransitionManager = null;
    }
    public override void OnEnter(string eventID = "None")
    {
       m_gameplayTransitionManager.MoveToMainMenu();
        
    }
    public override void OnExit(string eventID = "None")
    {
    }
}
