/*
 * Scene component that gathers references to per-scene objects and starts gameplay scene setup.
 * Start reports that the scene is loaded. Unless DontTryToLoadGameManagers is set, Start then
 * finds or creates a SceneFlowDirector and caches SceneVersionItems. Update waits for its second
 * call and then runs GameplaySceneManager.NewSceneSetup once. The wave controller is looked up
 * lazily on first access.
 */
using UnityEngine;
public class SceneRequiredComponents : MonoBehaviour
{
    public PlayerController PlayerController;
    public CameraGameplayRefs CameraGameplayRefs;
    public SceneEntrancePoints SceneEntrancePoints;
    public SingleSceneEnemyManager SingleSceneEnemyManager;
    public SceneCinematicRefs SceneCinematicRefs;
    public SceneFlowDirector SceneFlowDirector;
    public SceneLights SceneLights;
    public SceneCensor sceneCensor;

    private SceneWaveController m_sceneWaveController = null;
    /// <summary>
    /// Every read goes through GetSceneWaveController.
    /// </summary>
    public SceneWaveController SceneWaveController { get { return GetSceneWaveController(); } }
    
    private SceneVersionItems m_sceneVersionItems = null;

    void Awake()
    {
    }

    /// <summary>
    /// Drops the cached references when this component is destroyed; the objects they point to are
    /// not destroyed.
    /// </summary>
    private void OnDestroy()
    {
        PlayerController = null;
        CameraGameplayRefs = null;
        SceneEntrancePoints = null;
        SingleSceneEnemyManager = null;
        SceneCinematicRefs = null;
        SceneFlowDirector = null;
        SceneLights = null;
        m_sceneWaveController = null;
        m_sceneVersionItems = null;
    }

    /// <summary>
    /// Caches the first controller found. While none exists in the scene, every access repeats the
    /// FindObjectOfType search and returns null.
    /// </summary>
    private SceneWaveController GetSceneWaveController()
    {
        if (m_sceneWaveController == null)
        {
            m_sceneWaveController = FindObjectOfType<SceneWaveController>();
            return m_sceneWaveController;
        }
        else return m_sceneWaveController;
    }

    void Start()
    {
        // Runs before the flag check, so the load notification is sent even when manager loading
        // is skipped.
        LoadTestManager.OnSceneReadyLoaded();
        // Make this the first thing that starts checking things
        if (DontTryToLoadGameManagers)
            return;

        if (SceneFlowDirector == null)
        {
            SceneFlowDirector = FindObjectOfType<SceneFlowDirector>();

            // Created on a new empty GameObject, so the scene has a flow director even if none was
            // placed in it.
            if (SceneFlowDirector == null)
            {
                GameObject sfdObject = new GameObject();
                sfdObject.name = "[SceneFlowDirector]";

                SceneFlowDirector = sfdObject.AddComponent<SceneFlowDirector>();
            }
        }

        m_sceneVersionItems = FindObjectOfType<SceneVersionItems>();
    }

    /// <summary>
    /// Static, so it applies to every instance and stays set across scene loads until code resets
    /// it.
    /// </summary>
    public static bool DontTryToLoadGameManagers;

    int frame = 0;

    bool started = false;
    // Update is called once per frame
    void Update()
    {
        if (DontTryToLoadGameManagers)
            return;

        if (started)
            return;

        // Traced from frame 0: the first Update raises frame to 1 and returns, and the second sees
        // 1 < 1 false, sets started and runs setup. That lets every component finish its own Start
        // first.
        if (frame < 1)
        {
            frame++;
            return;
        }
        started = true;
        GameplaySceneManager.NewSceneSetup();
    }

    /// <summary>
    /// Returns null until Start has run, when the scene has no SceneVersionItems, or when
    /// DontTryToLoadGameManagers made Start skip the lookup.
    /// </summary>
    public SceneVersionItems GetSceneVersionItems()
    {
        return m_sceneVersionItems;
    }
}
