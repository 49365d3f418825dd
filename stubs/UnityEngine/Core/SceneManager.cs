// Stand-in for Unity's SceneManager: scenes are built by the host's registered builders, by name, at the end of a frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        sealed class Registration
        {
            internal string name;
            internal Action builder;
        }

        // A pending load or unload; they complete in the order they were asked for.
        sealed class SceneOp
        {
            internal bool unload;
            internal SceneData scene;
            internal LoadSceneMode mode;
            internal Action builder;
            internal AsyncOperation operation;
            internal int loadingFrames;
        }

        /// <summary>
        /// Load time here is a fixed count of end-of-frame steps. An async load shows progress 0.3,
        /// 0.6 and 0.9 after the first three ProcessOps calls and completes on the fourth at the
        /// earliest. In Unity, progress and timing follow the actual loading.
        /// </summary>
        const int FramesToLoad = 3;

        static readonly List<Registration> s_Registered = new List<Registration>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<SceneOp> s_Ops = new List<SceneOp>();
        static SceneData s_Active;
        static SceneData s_DontDestroy;
        static SceneData s_Building;
        static int s_NextHandle;

        public static int sceneCount => s_Loaded.Count;

        public static int sceneCountInBuildSettings => s_Registered.Count;

        public static Scene GetActiveScene()
        {
            // Before any scene is loaded or any object is made, this gives a Scene with handle 0,
            // which IsValid reports as false; at runtime Unity always has an active scene.
            return new Scene(s_Active != null ? s_Active.handle : 0);
        }

        public static bool SetActiveScene(Scene scene)
        {
            var data = scene.Data;
            if (data == null || data == s_DontDestroy)
            {
                throw new ArgumentException("SceneManager.SetActiveScene failed; the scene is invalid.");
            }
            if (!data.isLoaded)
            {
                throw new ArgumentException("SceneManager.SetActiveScene failed; scene '" + data.name + "' is not loaded and therefore cannot be set active.");
            }
            s_Active = data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in s_Loaded)
            {
                if (s.name == SceneName(name))
                {
                    return new Scene(s.handle);
                }
            }
            return new Scene(0);
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_Loaded.Count)
            {
                throw new ArgumentException("SceneManager.GetSceneAt: index out of range.");
            }
            return new Scene(s_Loaded[index].handle);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            return Queue(sceneName, mode, operation) ? operation : null;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = null;
            int loaded = 0;
            foreach (var s in s_Loaded)
            {
                if (data == null && s.name == SceneName(sceneName))
                {
                    data = s;
                }
                if (s.isLoaded)
                {
                    loaded++;
                }
            }
            if (data == null)
            {
                return null;
            }
            if (data.isLoaded && loaded <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + SceneUtility.GetScenePathByBuildIndex(data.buildIndex) + "(build index: " + data.buildIndex + "), is not supported.");
                return null;
            }
            var operation = new AsyncOperation();
            s_Ops.Add(new SceneOp { unload = true, scene = data, operation = operation });
            return operation;
        }

        static string SceneName(string nameOrPath)
        {
            return nameOrPath != null && nameOrPath.Contains("/") ? Path.GetFileNameWithoutExtension(nameOrPath) : nameOrPath;
        }

        static bool Queue(string sceneName, LoadSceneMode mode, AsyncOperation operation)
        {
            var reg = s_Registered.Find(r => r.name == SceneName(sceneName));
            if (reg == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            var data = NewScene(reg);
            s_Loaded.Add(data);
            s_Ops.Add(new SceneOp { scene = data, mode = mode, builder = reg.builder, operation = operation });
            return true;
        }

        static SceneData NewScene(Registration reg)
        {
            return new SceneData { handle = ++s_NextHandle, name = reg.name, buildIndex = s_Registered.IndexOf(reg) };
        }

        // End of frame: async loads progress (0.3 a frame, held at 0.9 while allowSceneActivation is false);
        // an operation completes only after every earlier one has.
        internal static void ProcessOps()
        {
            bool blocked = false;
            foreach (var op in s_Ops.ToArray())
            {
                bool ready = true;
                if (!op.unload && op.operation != null)
                {
                    op.loadingFrames++;
                    op.operation.m_Progress = Math.Min(0.9f, op.loadingFrames * 0.3f);
                    ready = op.loadingFrames > FramesToLoad && op.operation.allowSceneActivation;
                }
                if (blocked || !ready)
                {
                    blocked = true;
                    continue;
                }
                s_Ops.Remove(op);
                if (op.unload)
                {
                    Unload(op.scene);
                }
                else
                {
                    RunLoad(op.scene, op.mode, op.builder);
                }
                if (op.operation != null)
                {
                    op.operation.Complete();
                }
            }
        }

        static void Unload(SceneData data)
        {
            if (!s_Loaded.Contains(data))
            {
                return;
            }
            DestroyRoots(data);
            s_Loaded.Remove(data);
            data.isLoaded = false;
            if (s_Active == data)
            {
                s_Active = s_Loaded.Find(s => s.isLoaded);
            }
        }

        static void DestroyRoots(SceneData data)
        {
            foreach (var root in data.roots.ToArray())
            {
                Lifecycle.DestroyNow(root);
            }
        }

        // Single: every other scene goes (DontDestroyOnLoad objects stay). The builder's objects get
        // Awake/OnEnable after it returns, as after Unity deserializes a scene.
        static void RunLoad(SceneData data, LoadSceneMode mode, Action builder)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var other in s_Loaded.ToArray())
                {
                    if (other != data)
                    {
                        DestroyRoots(other);
                        s_Loaded.Remove(other);
                        other.isLoaded = false;
                    }
                }
                s_Active = data;
            }
            if (!s_Loaded.Contains(data))
            {
                s_Loaded.Add(data);
            }
            if (s_Active == null)
            {
                s_Active = data;
            }
            var previous = s_Building;
            s_Building = data;
            Lifecycle.BeginDefer();
            try
            {
                builder?.Invoke();
            }
            finally
            {
                s_Building = previous;
                data.isLoaded = true;
                Lifecycle.EndDefer();
            }
            EngineHost.RaiseSceneLoaded(new Scene(data.handle), mode);
        }

        internal static void Register(string name, Action builder)
        {
            var reg = s_Registered.Find(r => r.name == name);
            if (reg != null)
            {
                reg.builder = builder;
            }
            else
            {
                s_Registered.Add(new Registration { name = name, builder = builder });
            }
        }

        internal static string RegisteredName(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < s_Registered.Count ? s_Registered[buildIndex].name : null;
        }

        // Pressing Play in a scene: it loads at once.
        internal static void LoadFirst(string name)
        {
            var reg = s_Registered.Find(r => r.name == name);
            if (reg == null)
            {
                throw new ArgumentException("No scene registered with the name '" + name + "'.");
            }
            RunLoad(NewScene(reg), LoadSceneMode.Single, reg.builder);
        }

        internal static SceneData FindData(int handle)
        {
            if (handle == 0)
            {
                return null;
            }
            if (s_DontDestroy != null && s_DontDestroy.handle == handle)
            {
                return s_DontDestroy;
            }
            return s_Loaded.Find(s => s.handle == handle);
        }

        // The scene being built, else the active scene (an untitled one is made if there is none).
        internal static SceneData SceneForNewObject()
        {
            if (s_Building != null)
            {
                return s_Building;
            }
            if (s_Active == null)
            {
                s_Active = new SceneData { handle = ++s_NextHandle, name = "", buildIndex = -1, isLoaded = true };
                s_Loaded.Add(s_Active);
            }
            return s_Active;
        }

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            scene.roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (go.m_Scene != null)
            {
                go.m_Scene.roots.Remove(go);
                go.m_Scene = null;
            }
        }

        internal static List<GameObject> AllRoots()
        {
            var result = new List<GameObject>();
            foreach (var s in s_Loaded)
            {
                result.AddRange(s.roots);
            }
            if (s_DontDestroy != null)
            {
                result.AddRange(s_DontDestroy.roots);
            }
            return result;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject go)
        {
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_IsPrefab)
            {
                return;
            }
            if (s_DontDestroy == null)
            {
                s_DontDestroy = new SceneData { handle = ++s_NextHandle, name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
            }
            RemoveRoot(go);
            AddRoot(go, s_DontDestroy);
        }

        internal static void Reset(bool clearRegistrations)
        {
            s_Loaded.Clear();
            s_Ops.Clear();
            s_Active = null;
            s_DontDestroy = null;
            s_Building = null;
            s_NextHandle = 0;
            if (clearRegistrations)
            {
                s_Registered.Clear();
            }
        }
    }
}
