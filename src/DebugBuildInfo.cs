/*
 * Shows the build version, current scene ID and last door on a debug overlay, plus a frame-rate
 * readout averaged over a time interval. InitialSetup(ManagerRefs) has to run before OnSceneEnter,
 * because OnSceneEnter reads its values through the gameplay and user data managers stored there.
 * If the overlay is not already on, OnSceneEnter restores its on/off state from saved user data.
 * While the overlay is on, Update calls CountFPS every frame; while it is off, no frames are
 * counted.
 */
using UnityEngine;
using TMPro;

public class DebugBuildInfo : MonoBehaviour
{
    public TextMeshProUGUI gameVersion;
    public TextMeshProUGUI currentScene;
    public TextMeshProUGUI lastDoor;

    [Header("FPS")]
    public TextMeshProUGUI fpsCount;
    public float updateInterval = 0.5f;

    private float accum = 0.0f; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private bool lastHudStatus;

    private GameplaySceneManager m_gameplayManager;
    private bool m_menuOn = false;

    private UserDataManager m_userDataManager;
    #region Initial config 

    public void InitialSetup(ManagerRefs gameplayManagerRefs)
    {
        m_gameplayManager = (GameplaySceneManager)gameplayManagerRefs.gameplaySceneManager;
        m_userDataManager = gameplayManagerRefs.userDataManager;
    }
    public void OnSceneEnter()
    {
        var version = m_gameplayManager.GetSceneData().gameSettings.buildSettings.buildVersion;
        var sceneID = m_gameplayManager.GetCurrentSceneID();
        var last = m_userDataManager.GetLastDoor();

        gameVersion.text = version;
        currentScene.text = sceneID;
        lastDoor.text = last;
        // Once the overlay is on, later scene entries do not read the saved flag again, so it
        // stays on.
        if (!m_menuOn)
        {
            m_menuOn = m_userDataManager.GetDebugBuildInfo();
            TurnMenu(m_menuOn);
        }
    }
    /// <summary>
    /// Fills the labels directly instead of going through the managers, and leaves the on/off state
    /// alone. m_gameplayManager is set only by the other overload, and OnSceneEnter depends on it.
    /// </summary>
    public void InitialSetup(string buildVersion, string sceneID, string lastDoor, UserDataManager dataManager = null)
    {
        if (dataManager != null)
        {
            m_userDataManager = dataManager;
        }
        gameVersion.text = buildVersion;
        currentScene.text = sceneID;
        this.lastDoor.text = lastDoor;
    }
    void Start()
    {
        timeleft = updateInterval;
    }
    #endregion Initial config 

    void Update()
    {
        if (!m_menuOn)
        {
            return;
        }
        CountFPS();
    }

    /// <summary>
    /// Saves the choice through the user data manager when one is set. It then shows or hides the
    /// parent object of each label, so each label's whole container is toggled.
    /// </summary>
    void TurnMenu(bool value)
    {
        m_menuOn = value;
        m_userDataManager?.SetDebugBuildInfo(m_menuOn);
        gameVersion.transform.parent.gameObject.SetActive(value);
        currentScene.transform.parent.gameObject.SetActive(value);
        lastDoor.transform.parent.gameObject.SetActive(value);
        fpsCount.transform.parent.gameObject.SetActive(value);
    }
    void CountFPS()
    {
        // Update interval
        timeleft -= Time.deltaTime;
        // Each frame adds an instantaneous rate scaled by timeScale. For example, deltaTime 0.02
        // at timeScale 1 adds 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            fpsCount.text = System.String.Format("{0:F2} FPS", fps);
            // Example: 25 frames of 0.02 s give accum 1250 over frames 25, so fps is 50 and the
            // text turns green. Below 10 it is red, and from 10 up to 30 it is yellow.
            if (fps < 10)
                fpsCount.color = Color.red;
            else if (fps < 30)
                fpsCount.color = Color.yellow;
            else
                fpsCount.color = Color.green;
            // The interval restarts at its full length, so any time overshot past zero is not
            // carried into the next interval.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    void OnDestroy()
    {
        gameVersion = null;
        currentScene = null;
        lastDoor = null;
        fpsCount = null;
        m_gameplayManager = null;
        m_userDataManager = null;
    }
}
