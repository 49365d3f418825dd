/*
 * A persistent singleton runs a full-screen black fade curtain around scene changes and also loads
 * scenes through an empty intermediate scene. A caller passes a mid-step callback to StartCurtain,
 * Update fades the image to black, shows the loading text and runs that callback, and the curtain
 * stays black until ContinueCurtain starts the fade back out and later runs the ready callback.
 * The scene loader counts loads and, every tenth time or when forced, replaces every loaded scene
 * and frees unused assets, instead of only disabling the previous scene. Update also lets the
 * staged target scene activate once it has finished loading.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingCurtainsManager : MonoBehaviour
{
    /// <summary>
    /// Starts at 1 rather than defaultInOutTime; it only takes the default after the first reset.
    /// </summary>
    private float m_curtainInOutTime = 1;
    public float defaultInOutTime = 1;
    public Canvas canvas;
    public Image fadeImage;
    public GameObject loadingText;
    public GameObject CinematicBlackBars;
    public float defaultMinimumBlackTime;
    private string gameName = "Tormented Souls";
    private TextMeshProUGUI m_loadingText;
    
    /// <summary>
    /// Set by the first Awake; the static entry points read it, and several of them fall back to
    /// running their callback at once when it is null.
    /// </summary>
    private static LoadingCurtainsManager m_instance ;
    
    private System.Action m_inCurtainMidStepCallback;
    private System.Action m_onCurtainReady;

    /// <summary>
    /// Curtain phase: -1 fades in to black, 0 holds black, 1 fades out to clear.
    /// </summary>
    private int m_curtainStatus;
    private float m_curtainTimer;

    private bool m_runningCurtain;
    public float m_minimumBlackTime;
    private string m_cachedString = "";

    public GameObject skipCinematicHint;

    private void Awake()
    {
        // The first instance keeps itself across scene loads and starts in the fade-in phase, and
        // any later copy destroys its whole GameObject.
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(this);
            m_curtainStatus = -1;
            m_loadingText = loadingText.GetComponent<TextMeshProUGUI>();
            
            ShowSkipCinematicHint(false);
        }
        else if (m_instance != this)
        {
            DestroyImmediate(gameObject);
        }
    }

    public static void StartCurtain(System.Action onCurtainMidStepCallback, string loadText = null)
    {
        if (m_instance == null)
        {
            onCurtainMidStepCallback?.Invoke();
            return;
        }
        
        // The cached string keeps the base text without the scene count, so the dots animation and
        // EnableTextTween(false) rebuild the text from that base.
        if (loadText == null)
            m_instance.m_cachedString = m_instance.m_loadingText.text = m_instance.gameName;
        else
            m_instance.m_cachedString = m_instance.m_loadingText.text = loadText;
        
        if (GameplayEntranceManager.scenesCount > 0)
            m_instance.m_loadingText.text += GameplayEntranceManager.scenesCount.ToString();
        
        m_instance.m_inCurtainMidStepCallback = onCurtainMidStepCallback;
        m_instance.StartCurtain();
    }

    /// <summary>
    /// This only acts while the curtain holds black (status 0); in any other phase, or with no
    /// instance, the callback runs at once with no fade-out.
    /// </summary>
    public static void ContinueCurtain(System.Action onCurtainReady = null)
    {
        if (m_instance == null)
        {
            onCurtainReady?.Invoke();
            return;
        }
        
        if (m_instance.m_curtainStatus != 0)
        {
            onCurtainReady?.Invoke();
            return;
        }

        m_instance.loadingText.SetActive(false);
        m_instance.m_onCurtainReady = onCurtainReady;
        // The timer is zeroed so the fade-out lerp starts from full black.
        m_instance.m_curtainTimer = 0;
        m_instance.m_curtainStatus = 1;
    }

    private int m_textTweenID = -1;
    private void EnableTextTween(bool set = true)
    {
        if (set)
        {
            // Ping-pongs a 0.2 s value tween forever; its ratio drives the dot count in
            // TweenUpdateText.
            var t = LeanTween.value(loadingText, 0, 1, 0.2f)
                .setOnUpdateRatio(TweenUpdateText)
                .setLoopPingPong(-1);
            m_textTweenID = t.id;
        }
        else
        {
            LeanTween.cancel(m_textTweenID);
            m_instance.m_loadingText.text = m_cachedString;
        }
    }

    private void TweenUpdateText(float value, float ratio)
    {
        Debug.Log(value+ " - " + ratio);
        var str = "";
        // Ratio 0.1 gives ".", 0.3 gives "..", 0.5 gives "...", and 0.9 gives "....".
        if (ratio < 0.2)
            str = ".";
        else if (ratio >= 0.2 && ratio < 0.4)
            str = "..";
        else if (ratio >= 0.4 && ratio <= 0.8)
            str = "...";
        else if (ratio > 0.8)
            str = "....";

        str = m_cachedString + str;
        
        m_instance.m_loadingText.SetText(str);
    }

    private void StartCurtain()
    {
        // Restarting while a curtain runs resets it to clear at phase -1, so the fade starts over
        // from transparent.
        if (m_runningCurtain)
        {
            ResetCurrentCurtain();
        }

        m_runningCurtain = true;
    }

    private void StopCurtain()
    {
        ResetCurrentCurtain();
        m_runningCurtain = false;
    }

    private void ResetCurrentCurtain()
    {
        loadingText.SetActive(false);
        ShowSkipCinematicHint(false);
        m_curtainTimer = 0;
        m_runningCurtain = false;
        m_curtainStatus = -1;
        fadeImage.color = new Color(0, 0, 0, 0);
        // Custom times therefore last only until the next reset, and starting over an already
        // running curtain discards times set just before.
        m_minimumBlackTime = defaultMinimumBlackTime;
        m_curtainInOutTime = defaultInOutTime;
    }

    public static void SetCustomFadeInOutTime(float time)
    {
        m_instance.m_curtainInOutTime = time;
    }

    public static void SetCustomMinimumBlackTime(float time)
    {
        m_instance.m_minimumBlackTime = time;
    }

    public static void NoEventsCurtainStart()
    {
        Color c = Color.black;
        c.a = 255;
        m_instance.fadeImage.color = Color.black;
    }

    public static void NoEventsCurtainStop()
    {
        Color c = Color.black;
        c.a = 0;
        m_instance.fadeImage.color = c;
    }

    private void Update()
    {
        if (m_runningCurtain)
        {
            m_curtainTimer += Time.deltaTime;
            Color c = Color.black;
            c.a = 0;
            if (m_curtainStatus == -1)
            {
                // Color.Lerp clamps its factor, so with a 1 s time the alpha is 0.25 at 0.25 s and
                // stays at 1 after that.
                c = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), m_curtainTimer / m_curtainInOutTime);
                if (m_curtainTimer >= m_curtainInOutTime)
                {
                    c = Color.black;
                    m_curtainStatus = 0;
                    loadingText.SetActive(true);
                    // The mid-step callback runs once, on the frame the screen becomes fully
                    // black, which is when a scene swap is hidden.
                    m_inCurtainMidStepCallback?.Invoke();
                }
            }
            else if (m_curtainStatus == 0)
            {
                c = Color.black;
            }
            else if (m_curtainStatus == 1)
            {
                // Mirrors the fade-in: with a 1 s time the alpha is 0.75 at 0.25 s.
                c = Color.Lerp(new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), m_curtainTimer / m_curtainInOutTime);
                if (m_curtainTimer >= m_curtainInOutTime)
                {
                    // StopCurtain resets the phase to -1 and stops Update from driving the image,
                    // and the ready callback runs after that.
                    m_curtainStatus = 0;
                    StopCurtain();
                    m_onCurtainReady?.Invoke();
                }
            }

            fadeImage.color = c;
        }

        if (loadStatus == 1)
        {
            if (loadOperation != null)
            {
                // With allowSceneActivation off, progress stops at 0.9; activation is then
                // allowed, and the load's completed handler finishes the swap.
                if (loadOperation.progress >= 0.9f)
                {
                    loadStatus = 2;
                    loadOperation.allowSceneActivation = true;
                    loadOperation = null;
                }
            }
        }
    }

    public static void SetCinematicBlackBars(bool active)
    {
        if (m_instance == null)
        {
            Debug.LogError("Bars are null");
            return;
        }

        if (m_instance.CinematicBlackBars != null)
        {
            // Any running bar fade is cancelled first, so a new call replaces it.
            if (LeanTween.isTweening(m_instance.tweenID)) LeanTween.cancel(m_instance.tweenID);
            if (active)
            {
                m_instance.CinematicBlackBars.SetActive(active);
                // Both bars take the top bar's color with the tweened alpha, fading in over
                // fadeTime.
                m_instance.tweenID = LeanTween.value(m_instance.topBar.gameObject, 0, 1, m_instance.fadeTime).setOnUpdate((float val) =>
                {
                    Color c = m_instance.topBar.color;
                    c.a = val;
                    m_instance.topBar.color = c;
                    m_instance.bottomBar.color = c;
                }).id;
            }
            else
            {
                // The fade-out always starts from alpha 1, hides the skip hint on each update, and
                // turns the bars off when it completes.
                m_instance.tweenID = LeanTween.value(m_instance.topBar.gameObject, 1, 0, m_instance.fadeTime)
                    .setOnUpdate((float val) =>
                    {
                        Color c = m_instance.topBar.color;
                        c.a = val;
                        m_instance.topBar.color = c;
                        m_instance.bottomBar.color = c;
                        ShowSkipCinematicHint(false);
                    })
                    .setOnComplete(() => { m_instance.CinematicBlackBars.SetActive(active); }).id;
            }
        }
        else
        {
            Debug.LogWarning("cinematic black bars missing");
        }
    }

    public Image topBar;
    public Image bottomBar;

    public float fadeTime = 0.6f;

    private int tweenID;

    public static void ShowSkipCinematicHint(bool value)
    {
        m_instance.skipCinematicHint.SetActive(value);
    }

    private static string gameManagerSceneName = "GameplaySceneComponents";
    private static string emptyLoadScene = "LoadMidScene";
    private static string unloadingScene = null;



    private static AsyncOperation loadOperation = null;
    public static int loadStatus = 0;

    /// <summary>
    /// With 10, loads one to nine keep the previous scene loaded but disabled, and the tenth
    /// resets.
    /// </summary>
    private static int m_timesToResetMemory = 10;
    private static string sceneToLoadOnReady = null;
    private static int s_loadCount = 0;

    /// <summary>
    /// Loads go active scene -&gt; empty mid scene -&gt; target; MidLoadSceneReady runs once the mid
    /// scene has loaded.
    /// </summary>
    public static void LoadIntermediateScene(string sceneToGo, bool forceReset = false)
    {
        sceneToLoadOnReady = sceneToGo;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        // The active scene's name is stored so that scene can be unloaded once the target is
        // active.
        s_loadCount++;
        unloadingScene = SceneManager.GetActiveScene().name;
        if (forceReset)
        {
            s_loadCount = m_timesToResetMemory;
        }

        // A single-mode load replaces every scene, so there is no previous scene left to unload.
        if (s_loadCount >= m_timesToResetMemory)
        {
            unloadingScene = null;
            SceneManager.LoadSceneAsync(emptyLoadScene).completed += (operation) => MidLoadSceneReady();
        }
        else
        {
            SceneManager.LoadSceneAsync(emptyLoadScene, LoadSceneMode.Additive).completed += (operation) => MidLoadSceneReady();
        }
    }

    public static void MidLoadSceneReady()
    {
        Scene sc = SceneManager.GetActiveScene();

        // Reached with the counter at the threshold only after a single-mode load, so unused
        // assets are freed and the count restarts at zero.
        if (s_loadCount >= m_timesToResetMemory)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
            s_loadCount = 0;
        }
        else
        {
            // After an additive load the previous scene is still active, and its roots are turned
            // off so it stops running while the target loads.
            var roots = sc.GetRootGameObjects();
            foreach (var g in roots)
            {
                g.SetActive(false);
            }
        }


        // Activation is held back, and Update releases it once progress reaches 0.9.
        loadOperation = SceneManager.LoadSceneAsync(sceneToLoadOnReady, LoadSceneMode.Additive);
        loadOperation.allowSceneActivation = false;
        loadStatus = 1;
        loadOperation.completed += (operation) =>
        {
            // The target becomes active before the other scenes are unloaded; the gameplay
            // components scene is unloaded only if it is loaded, and the empty mid scene is always
            // unloaded.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneToLoadOnReady));
            Scene gameManagerScene = SceneManager.GetSceneByName(gameManagerSceneName);
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            if (gameManagerScene.IsValid())
            {
                SceneManager.UnloadSceneAsync(gameManagerSceneName);
            }

            if (unloadingScene != null)
            {
                SceneManager.UnloadSceneAsync(unloadingScene);
            }

            SceneManager.UnloadSceneAsync(emptyLoadScene);
        };
    }
}
