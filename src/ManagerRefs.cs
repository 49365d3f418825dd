/*
 * Serializable bundle of references to the game's manager components and to the current scene's
 * required components. [System.Serializable] lets Unity show and save these fields as part of
 * whatever component holds an instance. Destroy only drops the references, leaving the objects
 * themselves alive, so a later read through this instance returns null.
 */
using UnityEngine;
[System.Serializable]
public class ManagerRefs
{
    public PlayerMovementManager characterManager;
    public GameplayMenuManager menuManager;
    public HintableManager hintableManager;
    public UserInputManager inputManager;
    public UserDataManager userDataManager;
    public InteractuableManager interactableManager;
    public GameplayCameraManager cameraManager;
    public GameplayEntranceManager entranceManager;
    public EnemiesManager enemiesManager;
    public LoadingScreenSceneManager screenLoaderManager;
    public CutSceneManager cutSceneManager;
    public CinematicManager cinematicManager;
    public GlobalSFXManager sfxManager;
    public MusicLooper musicManager;
    public IGameplaySceneManager gameplaySceneManager;
    public DataQueryManager dataQueryManager;
    public FlowDirectorManager flowDirectorManager;
    public LightsManager lightsManager;
    public MultilanguageUIManager multilanguageUIManager;
    public RumbleManager rumbleManager;
    public TrophyManager trophyManager;
    public QualitySettingsManager qualityManager;

    /// <summary>
    /// Unlike the manager fields above, Destroy does not clear this GameObject reference.
    /// </summary>
    public GameObject musicManagerGO;

    /// <summary>
    /// It is hidden in the Inspector but is still public and serialized, and Destroy clears it
    /// together with the managers.
    /// </summary>
    [HideInInspector] public SceneRequiredComponents sceneRequiredComponents;

    /// <summary>
    /// Only nulls the fields; the managers and scene components they pointed to keep existing.
    /// </summary>
    public void Destroy()
    {
        characterManager = null;
        menuManager = null;
        hintableManager = null;
        inputManager = null;
        userDataManager = null ;
        interactableManager = null;
        cameraManager = null;
        entranceManager = null;
        enemiesManager = null;
        screenLoaderManager = null;
        cutSceneManager = null;
        cinematicManager = null;
        sfxManager = null;
        musicManager = null;
        gameplaySceneManager = null;
        dataQueryManager = null;
        flowDirectorManager = null;
        lightsManager = null;
        multilanguageUIManager = null;
        rumbleManager = null;
        trophyManager = null;
        qualityManager = null;
        sceneRequiredComponents = null;
    }
    
}
