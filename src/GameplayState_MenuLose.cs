/*
 * Handles the lose state: it lets enemies and the player move again, waits a fixed time, then
 * leaves for either the shadows animation scene or the lose menu, depending on the event that
 * entered the state.
 */
using Abstract.FSM;
using FlowDirector.Nodes.Gameplay.Menu;
using UnityEngine;

public class GameplayState_MenuLose : FSMBehaviour, IUpdatable
{
    GameplayEntranceManager m_gameplayTransitionManager;
    EnemiesManager m_enemiesManager;
    private PlayerMovementManager m_player;
    private string activationEvent;
    float m_timer;
    bool m_useDeathTimer;
    /// <summary>
    /// Seconds of accumulated frame time before leaving; the comparison is strict, so the time must
    /// exceed 3.
    /// </summary>
    float m_timeToShowMenu = 3;

    public GameplayState_MenuLose(GameplayState_MenuBase.MenuBaseRefs menuBaseRefs, ManagerRefs managerRefs,
        FSMState owner) :
        base(owner)
    {
        m_gameplayTransitionManager = menuBaseRefs.m_gameplayTransitionManager;
        m_enemiesManager = managerRefs.enemiesManager;
        m_player = managerRefs.characterManager;
    }

    public override void OnEnter(string eventID = "None")
    {
        activationEvent = eventID;

        m_enemiesManager.UnPauseEnemies();
        m_player.PausePlayer(false);
        ResetTimer();
    }

    public override void OnExit(string eventID = "None")
    {
        ResetTimer();
        m_enemiesManager.PauseEnemies();
    }

    void ResetTimer()
    {
        m_timer = 0;
        m_useDeathTimer = true;
    }

    public void Update()
    {
        // Time keeps accumulating after the move, but clearing m_useDeathTimer makes the
        // transition fire only once per entry.
        m_timer += Time.deltaTime;

        if (m_timer > m_timeToShowMenu && m_useDeathTimer)
        {
            Debug.Log("death timer ended, going to lose menu");
            m_useDeathTimer = false;
            // The entering event id is compared with the PlayerLoseShadows event name; any other
            // event leads to the normal lose menu.
            if (activationEvent == GameplaySceneManager.GameplayEvents.PlayerLoseShadows.ToString())
                m_gameplayTransitionManager.MoveToShadowsAnimationScene();
            else
                m_gameplayTransitionManager.MoveToLoseMenu();
        }
    }
}
