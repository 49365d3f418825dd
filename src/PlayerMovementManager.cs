/*
 * Connects the gameplay managers to the scene's PlayerController and forwards most player requests
 * to it. InitialSetup must run first, because it caches the manager references that OnSceneEnter
 * and the other methods read. OnSceneEnter then fetches the scene's controller and wires it up. It
 * also equips the saved weapon, places the player and sets isSet. OnSceneExit clears isSet and the
 * controller. The controller's death, grab-release and shoot-in-shadows callbacks are relayed
 * through this manager's own delegates. OnSceneExit leaves those delegates in place, so their
 * subscribers stay attached across scene changes.
 */
using TS.Items;
using UnityEngine;

using static UserInputManager;

public class PlayerMovementManager : TormentedManager
{
    /// <summary>
    /// Base type for packets routed through SendPacket; the dispatch there acts only on
    /// LanternPacket.
    /// </summary>
    public class PlayerPacket : TSManagerPacket
    {
    }

    public class LanternPacket : PlayerPacket
    {
        public enum OperationName
        {
            OBTAIN,
            SWITCH,
            SETSTATE
        };

        public OperationName type;
        /// <summary>
        /// Read for OBTAIN and SETSTATE; SWITCH ignores it.
        /// </summary>
        public bool value;
    }


    [SerializeField] private UserInputManager m_userInputManager;
    [SerializeField] private PlayerController m_playerController;
    [SerializeField] private EnemiesManager m_enemiesManager;
    [SerializeField] private UserDataManager m_userDataManager;
    [SerializeField] private GlobalSFXManager m_sfxManager;
    private MusicLooper m_musicManager;
    private GameplayMenuManager m_menuManager;
    /// <summary>
    /// True only after OnSceneEnter has found and set up a controller, until OnSceneExit;
    /// EnableMovement and IsInLightZone check it.
    /// </summary>
    private bool isSet = false;
    private IGameplaySceneManager _mGameplaySceneManager;
    public System.Action<float> PlayerDeathEvent;
    /// <summary>
    /// GrabPlayer assigns this rather than adding to it, so only the callback from the latest grab
    /// runs on release.
    /// </summary>
    public System.Action OnGrabReleaseEvent;
    public System.Action triggerShootInShadowsMessage;
    private bool playerControllerOnScene;
    private GameplayCameraManager m_cameraManager;
    private GameplaySceneManager m_gameplaySceneManager;

    /// <summary>
    /// Read through the current controller on every access, so it is only usable while a scene has
    /// supplied one.
    /// </summary>
    public CarolineSkinSwitcher skinChanger => m_playerController.skinChanger;
    /// <summary>
    /// Drops delegate subscribers and cached manager references held by this component.
    /// </summary>
    private void OnDestroy()
    {
        triggerShootInShadowsMessage = null;
        OnGrabReleaseEvent = null;
        PlayerDeathEvent = null;
        _mGameplaySceneManager = null;
        m_menuManager = null;
        m_musicManager = null;
        m_sfxManager = null;
        m_userDataManager = null;
        m_playerController = null;
        m_enemiesManager = null;
        m_playerController = null;
        m_userInputManager = null;
    }
    /// <summary>
    /// Passes null to the base so that the ready callback fires only once, at the end, after every
    /// reference is cached.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, System.Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, null);

        m_menuManager = managerRefs.menuManager;
        m_enemiesManager = managerRefs.enemiesManager;
        m_userDataManager = managerRefs.userDataManager;
        m_userInputManager = managerRefs.inputManager;
        _mGameplaySceneManager = managerRefs.gameplaySceneManager;
        m_sfxManager = managerRefs.sfxManager;
        m_cameraManager = managerRefs.cameraManager;

        // m_gameplaySceneManager is cast from the base's stored refs, so this assumes the scene
        // manager is a GameplaySceneManager; any other implementation throws here.
        m_gameplaySceneManager = (GameplaySceneManager)m_managerRefs.gameplaySceneManager;

        if (onManagerReady != null)
            onManagerReady(true);
    }

    /// <summary>
    /// Order matters: save data is ensured first, and SetupController must run before
    /// EquipCurrentWeapon and SetPlayerCurrentPosition, which both call the controller. With no
    /// controller, readiness is still reported as true but isSet stays false.
    /// </summary>
    public override void OnSceneEnter(System.Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        // Called only for its side effect of creating and storing a default record when none
        // exists; the result is discarded.
        GetSavePlayerData();

        m_playerController = m_managerRefs.sceneRequiredComponents.PlayerController;
        if (!m_playerController)
        {
            playerControllerOnScene = false;
            if (onManagerReady != null)
                onManagerReady(true);
            return;
        }

        m_playerController.SetupController(this, m_enemiesManager, m_userInputManager, m_managerRefs.sceneRequiredComponents.CameraGameplayRefs.SceneCamera.transform, m_userDataManager, m_sfxManager, _mGameplaySceneManager);
        // These controller callbacks point back at this manager, which re-raises them through its
        // own public delegates.
        m_playerController.playerDeathEvent = OnPlayerDeath;
        m_playerController.OnGrabRelease = OnGrabRelease;

        m_musicManager = ((GameplaySceneManager)_mGameplaySceneManager).managerRefs.musicManager;

        EquipCurrentWeapon();

        // The lambda reads the field when it is invoked, so subscribers added after scene entry
        // are still reached.
        m_playerController.triggerShootInShadowsMessage = () =>
        {
            triggerShootInShadowsMessage?.Invoke();
        };

        SetPlayerCurrentPosition();

        isSet = true;
        if (onManagerReady != null)
            onManagerReady(true);
    }

    public override void OnSceneExit(System.Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        isSet = false;
        m_playerController = null;
        if (onManagerReady != null)
            onManagerReady(true);
    }

    /// <summary>
    /// Two placement paths. If the user-data check reports arrival from a recorder, the player is
    /// moved to that recorder's startPoint, or stays put when none is found. Otherwise the stored
    /// door string selects an entrance transform. An empty string or a missing entrance leaves the
    /// player where it is. "init" moves the player without the door-close sound. Any other matching
    /// name plays the sound at the entrance and then moves the player.
    /// </summary>
    private void SetPlayerCurrentPosition()
    {
        if (m_managerRefs.userDataManager.CheckAndSetCommingFromRecorder())
        {
            TapeRecorder recorder = m_gameplaySceneManager.FindRecorderOnCurrScene();
            if (recorder != null)
            {
                m_managerRefs.characterManager.SetPlayerPosition(recorder.startPoint);
            }
        }
        else
        {
            // Scenes without an entrance-points object skip door placement entirely.
            if (m_gameplaySceneManager.GetSceneEntrancePoints() == null)
                return;
            string doorMovement = m_managerRefs.userDataManager.GetDoorMovement();
            if (doorMovement.Length > 0)
            {
                Transform entrance = m_gameplaySceneManager.GetSceneEntrancePoints().GetEntrancePointTransform(doorMovement);
                if (entrance != null)
                {
                    if (doorMovement != "init")
                    {
                        m_managerRefs.sfxManager.PlayCloseDoorSFX(doorMovement, entrance.gameObject, m_gameplaySceneManager.GetCurrentSceneID());
                    }
                    SetPlayerPosition(entrance);
                }
            }
        }
    }

    public Animator GetAnimator()
    {
        return m_playerController.GetAnimator();
    }


    public void DisableMovement()
    {
        m_playerController.DisableMovement();
    }

    /// <summary>
    /// Logs and returns instead of calling when no controller is set.
    /// </summary>
    public void PausePlayer(bool pause = true)
    {
        if (m_playerController == null)
        {
            Debug.Log("No player set on scene");
            return;
        }
        m_playerController.PausePlayer(pause);
    }

    /// <summary>
    /// Refused until OnSceneEnter has set isSet. It replaces the cached input manager with the one
    /// passed in and re-enables enemy detection with the cached enemies manager.
    /// </summary>
    public void EnableMovement(UserInputManager userInputManager, Transform cameraPosition)
    {
        if (!isSet)
        {
            Debug.Log("Manager not set please run SetManager first");
            return;
        }

        m_userInputManager = userInputManager;
        m_playerController.EnableMovement(userInputManager, cameraPosition);
        m_playerController.EnableEnemyDetection(m_enemiesManager);
    }

    /// <summary>
    /// Writes the transform directly, unlike SetPlayerPosition, which goes through the controller's
    /// SpawnPlayerOnPosition.
    /// </summary>
    public void RepositionPlayer(Transform target)
    {
        m_playerController.transform.position = target.position;
        m_playerController.transform.rotation = target.rotation;
    }


    /// <summary>
    /// Records which enemy is grabbing, freezes movement and snaps the player to targetPos. The
    /// callback is stored and runs when the controller reports release through OnGrabRelease.
    /// </summary>
    public void GrabPlayer(Transform targetPos, float enemyIndex, System.Action callback)
    {
        m_playerController.UpdateGrabbingEnemyIndex(enemyIndex);

        PlayerMovement movement = m_playerController.GetPlayerMovement();
        movement.EnableMovement(false);

        RepositionPlayer(targetPos);

        OnGrabReleaseEvent = callback;
    }

    public void OnGrabRelease()
    {
        OnGrabReleaseEvent?.Invoke();
    }

    /// <summary>
    /// Unequips only when equip is false and wHelper is null. Any non-null helper is equipped from
    /// the scene manager's prefab for its WeaponID, whatever the equip flag says.
    /// </summary>
    public void EquipWeapon(bool equip, WeaponHelper wHelper)
    {
        if (m_playerController == null)
        {
            Debug.Log("No player found in scene");
            return;
        }

        if (!equip && wHelper == null)
        {
            m_playerController.EquipWeapon(false, null, null);
            return;
        }

        GameObject _weaponHolsterPrefab = _mGameplaySceneManager.GetWeapon(wHelper.WeaponID);
        m_playerController.EquipWeapon(true, _weaponHolsterPrefab, wHelper);
    }

    /// <summary>
    /// Mirrors the inventory's equippedWeapon; a null slot unequips.
    /// </summary>
    public void EquipCurrentWeapon()
    {
        CollectableGuiItem selectedItem = m_userDataManager.Items.UserInventory.equippedWeapon;

        if (selectedItem == null)
        {
            EquipWeapon(false, null);
            return;
        }

        EquipWeapon(true, selectedItem.WeaponHelper);
    }

    /// <summary>
    /// Does nothing when the scene has no controller.
    /// </summary>
    public void SetPlayerPosition(Transform selectedTransform)
    {
        if (m_playerController)
        {
            m_playerController.SpawnPlayerOnPosition(selectedTransform.position, selectedTransform.rotation);
        }
    }

    /// <summary>
    /// Falls back to this manager's own transform, so callers still receive a Transform when no
    /// player is in the scene.
    /// </summary>
    public Transform PlayerReferences()
    {
        if (m_playerController == null)
        {
            Debug.Log("No player set on scene");
            return gameObject.transform;
        }
        return m_playerController.GetCameraTrackPointReference();
    }


    public void DeadByShadows()
    {
        m_playerController.OnDeadByShadowsEvent?.Invoke();
    }


    public PlayerSaveData GetSavePlayerData()
    {
        PlayerSaveData playerData = m_userDataManager.GetPlayerSaveData();
        if (playerData == null)
        {
            playerData = new PlayerSaveData(100, false, false);
            m_userDataManager.UpdatePlayer(playerData);
        }
        return playerData;
    }


    /// <summary>
    /// Overwrites the stored record with a fresh snapshot from the controller.
    /// </summary>
    public void SavePlayerData()
    {
        m_userDataManager.UpdatePlayer(m_playerController.GenerateSaveData());
    }

    public void ShowPlayerMesh(bool b)
    {
        if (m_playerController)
        {
            m_playerController.ShowMesh(b);
        }
    }

    public void ForcePlayerDeath()
    {
        m_playerController?.ForcePlayerDeath();
    }

    /// <summary>
    /// Relays the controller's death delay unchanged to PlayerDeathEvent subscribers.
    /// </summary>
    private void OnPlayerDeath(float deathDelay)
    {
        PlayerDeathEvent?.Invoke(deathDelay);
    }

    public float GetCurrentHealth()
    {
        return m_playerController.GetCurrentHealth();
    }

    public void UpdateHealthData()
    {
        m_playerController.UpdateAnimations();
    }

    public bool OnLocomotionState()
    {
        if (m_playerController == null)
        {
            return false;
        }

        return m_playerController.OnLocomotionState();
    }

    public void SwitchLantern()
    {
        m_playerController.SwitchLantern();
    }

    public void ObtainLantern(bool value)
    {
        m_playerController.ObtainLantern(value);
    }

    /// <summary>
    /// Any exception from the lookup, including a missing controller, yields false.
    /// </summary>
    public bool GetLanternStatus()
    {
        var status = false;
        try
        {
            status = m_playerController.GetLanternStatus();
        }
        catch (System.Exception)
        {
        }

        return status;
    }

    public void SetLanternStatus(bool value)
    {
        m_playerController.SetLanternStatus(value);
    }

    public void RequestCameraShake()
    {
        m_cameraManager.GenerateShake();
    }
    public void RequestCameraShake(GameplayCameraManager.TypeOfShake typeOfShake, Transform playerTransform)
    {
        m_cameraManager.GenerateShake(typeOfShake, playerTransform);
    }
    /// <summary>
    /// Reports the player as lit, which blocks shadow kills, in three cases: before scene setup,
    /// when scene settings disable shadow kill, or when the player object is inactive in the
    /// hierarchy. Only otherwise is the controller asked.
    /// </summary>
    public bool IsInLightZone()
    {
        if (!isSet)
        {
            return true;
        }

        if (_mGameplaySceneManager.GetSceneData().gameSettings.DisabledShadowKill || !m_playerController.gameObject.activeInHierarchy)
        {
            return true;
        }

        return m_playerController.IsInLightZone();
    }

    /// <summary>
    /// Each lantern packet holds one operation, so exactly one branch runs. Packet types other than
    /// LanternPacket are ignored.
    /// </summary>
    public void SendPacket(PlayerPacket packet)
    {
        switch (packet)
        {
            case LanternPacket lanternPacket:
                {
                    if (lanternPacket.type == LanternPacket.OperationName.OBTAIN)
                    {
                        ObtainLantern(lanternPacket.value);
                    }

                    if (lanternPacket.type == LanternPacket.OperationName.SWITCH)
                    {
                        SwitchLantern();
                    }

                    if (lanternPacket.type == LanternPacket.OperationName.SETSTATE)
                    {
                        SetLanternStatus(lanternPacket.value);
                    }

                    break;
                }
        }
    }
}
