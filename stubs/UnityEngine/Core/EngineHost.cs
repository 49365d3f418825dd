// Stand-in for the Unity player itself: the one host-facing class that registers scenes, loads the first and runs frames.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static bool s_QuitSent;

        // Seconds per frame (default 1/60); time only moves when frames are stepped.
        public static float TimeStep { get; set; } = 1f / 60f;

        // Set by Application.Quit; Step runs no more frames until Reset.
        public static bool QuitRequested { get; internal set; }

        // Where Debug output goes ("Warning: " / "Error: " prefixed); default: the console.
        public static Action<string> LogHandler = Console.WriteLine;

        // Raised after a scene's builder has run and its objects got Awake/OnEnable.
        public static event Action<Scene, LoadSceneMode> SceneLoaded;

        // Adds a scene to the "build settings" (its build index is the registration order).
        public static void RegisterScene(string name, Action builder)
        {
            SceneManager.Register(name, builder);
        }

        // As pressing Play in that scene: it is built at once; Start and Update come with the first Step.
        public static void LoadFirstScene(string name)
        {
            SceneManager.LoadFirst(name);
        }

        // A prefab asset: `build` fills it (children, components, fields); its scripts get no messages and it is in
        // no scene; Instantiate makes live copies.
        public static GameObject CreatePrefab(string name, Action<GameObject> build = null)
        {
            Lifecycle.BeginDefer();
            GameObject prefab;
            try
            {
                prefab = new GameObject(name, false);
                prefab.m_IsPrefab = true;
                build?.Invoke(prefab);
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            return prefab;
        }

        public static void SetLayerName(int layer, string name)
        {
            LayerMask.SetName(layer, name);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void StepSeconds(float seconds)
        {
            Step((int)Math.Ceiling(seconds / TimeStep - 1e-4));
        }

        // Steps until the condition holds (checked before each frame); false if it still fails after maxFrames.
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame();
            }
            return condition();
        }

        // One frame in Unity's order.
        static void Frame()
        {
            Time.BeginFrame(TimeStep);
            Hook(PlayerLoopHooks.EarlyUpdate);
            Lifecycle.RunStarts();
            while (Time.NextFixedStep())
            {
                Lifecycle.RunFixedUpdate();
                Hook(PlayerLoopHooks.FixedUpdate);
            }
            Scheduler.RunInvokes();
            Lifecycle.RunUpdate();
            Scheduler.RunCoroutines();
            Hook(PlayerLoopHooks.Update);
            Lifecycle.RunLateUpdate();
            Hook(PlayerLoopHooks.LateUpdate);
            Lifecycle.RunPendingDestroys();
            SceneManager.ProcessOps();
            Hook(PlayerLoopHooks.EndOfFrame);
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                Lifecycle.SendApplicationQuit();
            }
        }

        static void Hook(Action hook)
        {
            if (hook == null)
            {
                return;
            }
            foreach (Action a in hook.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            try
            {
                SceneLoaded?.Invoke(scene, mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Log(string message)
        {
            LogHandler?.Invoke(message);
        }

        // Destroys every object (OnDisable/OnDestroy run), forgets the scenes and their registrations, time and
        // TimeStep, timers, quit and the other stand-ins' state (PlayerLoopHooks.Reset). Layer names and LogHandler stay.
        public static void Reset()
        {
            foreach (var root in SceneManager.AllRoots())
            {
                Lifecycle.DestroyNow(root);
            }
            foreach (var o in Object.LiveObjects())
            {
                if (!(o is Component))
                {
                    Lifecycle.DestroyNow(o);
                }
            }
            Object.ResetRegistry();
            Lifecycle.Reset();
            Scheduler.Reset();
            SceneManager.Reset(true);
            Time.Reset();
            Application.Reset();
            Screen.Reset();
            Cursor.Reset();
            TimeStep = 1f / 60f;
            QuitRequested = false;
            s_QuitSent = false;
            Hook(PlayerLoopHooks.Reset);
        }
    }
}
