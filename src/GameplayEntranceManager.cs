/*
 * Moves the player between scenes through doors, menu exits and debug auto-teleports, and keeps
 * the locked or open state of every door. InitialSetup pairs the door connectors of all scenes
 * into m_doorData. OnSceneEnter copies the current scene's share into m_doorsOnScene and pushes
 * each lock state onto its AutomaticDoor, and a light change repeats that push. Transitions do
 * their work inside a LoadingCurtainsManager curtain callback; MoveThroughEntrance and
 * TeleportToScene save, wait for the gameplay scene manager's ResetManager callback, and only then
 * load through an intermediate scene. Other managers change door locks through SendAsyncPacket,
 * read lock state through SendSyncPacket and force transitions through IncomingPacket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameplayEntranceManager : TormentedManager
{
        //General
        IGameplaySceneManager m_gameplaySceneManager;
        UserDataManager m_userDataManager;
        HintableManager hintableManager;

        /// <summary>
        /// Pending scene IDs for the debug auto-teleport. Both modes share it, and it is refilled
        /// only once it is null or empty, so a queue started by one mode is drained before the
        /// other mode's list is loaded.
        /// </summary>
        Queue<string> scenes;
        float time;
        private string scene;
        /// <summary>
        /// Gates Update. It is set true at the end of InitialSetup and OnSceneEnter and false in
        /// OnSceneExit, so no auto-teleport fires while a scene is being torn down or built.
        /// </summary>
        private bool managerReady = false;
        /// <summary>
        /// Latches after one auto-teleport so Update launches at most one per scene; OnSceneExit
        /// and Reset clear it.
        /// </summary>
        private bool launchedNextSceneTest = false;

        /// <summary>
        /// Seconds counted toward the one-second wait before an auto-teleport. Both modes add to
        /// it, and OnSceneExit and Reset set it back to zero.
        /// </summary>
        float autoteleportTime = 0;
        private bool autoTeleportenabled = false;
        private bool autoTextureTeleportenabled = false;
        /// <summary>
        /// Static, so the count of auto-teleports keeps growing across scenes and instances; it is
        /// only used in log lines.
        /// </summary>
        public static int scenesCount = 0;

        /// <summary>
        /// Serializable record that pairs a door uid with its locked and force-locked flags.
        /// </summary>
        [Serializable]
        public class DoorPersistenceInfo
        {
                public string dooruid;
                public bool isLocked;
                public bool isForceLocked;
        }

        /// <summary>
        /// Every door of every scene, keyed by DoorData.uid and built once in BuildDoorPairs. Each
        /// two-sided DoorData carries both connectors, as sideA and sideB.
        /// </summary>
        Dictionary<string, DoorData> m_doorData = new Dictionary<string, DoorData>();
        /// <summary>
        /// Subset of m_doorData whose doors lie in the current scene. BuildSceneDoors rebuilds it
        /// on scene enter, and it is set to null on scene exit.
        /// </summary>
        Dictionary<string, DoorData> m_doorsOnScene = new Dictionary<string, DoorData>();
        public UnityEngine.Rendering.PostProcessing.PostProcessVolume transitionPostProcess;
        public float tempStreamingMipmapsMemoryBudget = 128;

        /// <summary>
        /// Drops the manager references and empties both door tables. The null-conditional calls
        /// matter because OnSceneExit leaves m_doorsOnScene null.
        /// </summary>
        void OnDestroy()
        {
                m_gameplaySceneManager = null;
                m_userDataManager = null;
                hintableManager = null;
                m_doorData?.Clear();
                m_doorsOnScene?.Clear();
        }

        #region INIT SETUP
        /// <summary>
        /// Passes null to the base so the readiness callback fires only here, after the references
        /// are stored and the door pairs are built. BuildDoorPairs reads m_gameplaySceneManager and
        /// m_userDataManager, so the assignments must come first.
        /// </summary>
        public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
        {
                base.InitialSetup(managerRefs, null);
                hintableManager = managerRefs.hintableManager;
                m_gameplaySceneManager = managerRefs.gameplaySceneManager;
                m_userDataManager = managerRefs.userDataManager;
                BuildDoorPairs(m_gameplaySceneManager.GetSceneData().doorData.doorsByScene);
                managerReady = true;
                m_userDataManager.OnLightStateChangeEvent += E_OnLightChange;
                onManagerReady?.Invoke(true);
        }

        public void DowngradeTexture()
        {
        }

        #region EVENTUALLY CALLED METHODS
        /// <summary>
        /// BuildSceneDoors must run before SetDoorsOnScene, because the second call only walks the
        /// m_doorsOnScene table that the first produces.
        /// </summary>
        public override void OnSceneEnter(Action<bool> onManagerReady)
        {
                base.OnSceneEnter(onManagerReady);
                BuildSceneDoors();
                SetDoorsOnScene();
                managerReady = true;
                onManagerReady?.Invoke(true);
        }

        /// <summary>
        /// Clears the per-scene door table and the auto-teleport timer and latch, so the next scene
        /// waits its own full second. Only the plain auto-teleport flag is turned off here; texture
        /// testing stays on across scenes.
        /// </summary>
        public override void OnSceneExit(Action<bool> onManagerReady)
        {
                base.OnSceneExit(onManagerReady);
                managerReady = false;
                m_doorsOnScene = null;
                autoTeleportenabled = false;
                launchedNextSceneTest = false;
                autoteleportTime = 0;
                onManagerReady?.Invoke(true);
        }

        #endregion
        #endregion

        /// <summary>
        /// Debug auto-teleport loop, active only while the manager is ready and the debug menu is
        /// closed. Time accumulates in autoteleportTime; at 60 frames per second each frame adds
        /// about 0.0167, so about 60 frames after entering a scene the threshold of 1 is crossed,
        /// the latch is set and the next queued scene is loaded. With scenes A, B and C queued, A
        /// is loaded first, then B, then C, after which the list is fetched again.
        /// </summary>
        void Update()
        {

                if (managerReady == true)
                {
                        if (autoTeleportenabled == true && !DebugMenu.GetStatus())
                        {
                                autoteleportTime += Time.deltaTime;
                                if (autoteleportTime >= 1 && !launchedNextSceneTest)
                                {
                                        launchedNextSceneTest = true;

                                        if (scenes == null || scenes.Count == 0)
                                        {
                                                // Plain mode cycles through GetScenesList. The queue
                                                // is rebuilt from it whenever it has run dry, so the
                                                // run repeats without end.
                                                scenes = new Queue<string>(m_gameplaySceneManager.GetSceneData().gameScenes.GetScenesList());
                                        }

                                        string sceneToGo = scenes.Dequeue();


                                        scenesCount++;

                                        Debug.Log("Scenes Loaded = " + scenesCount);
                                        // TeleportToScene saves by default, so every automatic hop
                                        // also writes user data.
                                        TeleportToScene(sceneToGo);

                                }
                        }

                        // Texture mode shares the timer and latch with plain mode, so if both are
                        // on, only one teleport still fires per scene.
                        if (autoTextureTeleportenabled == true && !DebugMenu.GetStatus())
                        {

                                // Logged every frame while texture mode is on, not once per
                                // teleport.
                                Debug.Log("Texture Testing enabled");
                                autoteleportTime += Time.deltaTime;
                                if (autoteleportTime >= 1 && !launchedNextSceneTest)
                                {
                                        launchedNextSceneTest = true;

                                        if (scenes == null || scenes.Count == 0)
                                        {
                                                // Texture mode draws from GetScenesLoadTest instead
                                                // of GetScenesList.
                                                scenes = new Queue<string>(m_gameplaySceneManager.GetSceneData().gameScenes.GetScenesLoadTest());
                                        }

                                        string sceneToGo = scenes.Dequeue();
                                        Debug.Log("sceneToGo = " + sceneToGo);

                                        scenesCount++;

                                        Debug.Log("Scenes Loaded = " + scenesCount);
                                        TeleportToScene(sceneToGo);

                                }
                        }




                }


        }

        public void TurnOnAutoTeleporter()
        {
                autoTeleportenabled = true;
        }

        public void TurnOnTextureAutoTeleporter()
        {
                autoTextureTeleportenabled = true;
        }

        #region DOORS

        #region INIT LOGIC
        /// <summary>
        /// Rebuilds the current-scene table by keeping each entry of m_doorData whose DoorData
        /// reports it is on the current scene ID. A new dictionary is made each time, so entries
        /// from the previous scene never linger.
        /// </summary>
        void BuildSceneDoors()
        {
                //Extraigo los teleports de la escena que estoy cargando
                m_doorsOnScene = m_doorData.Where(keypair => keypair.Value.IsDoorOnScene(m_gameplaySceneManager.GetCurrentSceneID())).ToDictionary(p => p.Key, q => q.Value);
        }
        /// <summary>
        /// Locked here means CanEnterOnDoor returned false, so light state and the all-doors-open
        /// setting decide it, not only the saved flag. setOnEndFrame is true, so each door takes
        /// the initial-status path with no callback.
        /// </summary>
        void SetDoorsOnScene()
        {
                //Teniendo los datos de teleport de la escena obtengo sus estados desde UserData y los pongo en escena
                foreach (var d in m_doorsOnScene)
                {
                        DoorData doorData = d.Value;
                        bool isLocked = !CanEnterOnDoor(doorData);
                        SetStatusOnSceneDoor(doorData, isLocked, null, true);
                }
        }

        //Evento de cambio de luces para la puerta
        private void E_OnLightChange(bool lightStatus)
        {
                SetDoorsOnScene();
        }

        //Se construyen las sides a0 y a1 de las dataSO de Scene y se crea un diccionario de DoorData, la clave es la composicion de la dos PuertaIDs
        public class TempDoorConnectorData
        {
                public SceneDataSO.DoorConnector doorConnector;
                public string sceneID;
        }

        /// <summary>
        /// Builds m_doorData in two passes. The first keys every connector of every scene as
        /// "SceneID.DoorID"; Dictionary.Add throws if a scene lists the same door ID twice. The
        /// second turns each key into a DoorData: a one-sided connector gets one with no partner,
        /// and a two-sided one is joined to the connector found at SceneIdOnOpen.DoorToTeleport.
        /// User data then applies saved state before the table replaces m_doorData.
        /// </summary>
        void BuildDoorPairs(List<SceneDataSO.SceneTeleportDoor> sceneTeleportDoors)
        {
                //Creo un diccionario de doorConnector con su correspondiente sceneID
                Dictionary<string, TempDoorConnectorData> tempDoorConnectorData = new Dictionary<string, TempDoorConnectorData>();

                string currScene = m_gameplaySceneManager.GetCurrentSceneID();

                foreach (var sceneTeleportDoorIT in sceneTeleportDoors)
                {
                        foreach (var doorConnectorIt in sceneTeleportDoorIT.SceneDoors)
                        {
                                string doorID = sceneTeleportDoorIT.SceneID + "." + doorConnectorIt.DoorID;
                                TempDoorConnectorData doorConnectorData = new TempDoorConnectorData();
                                doorConnectorData.sceneID = sceneTeleportDoorIT.SceneID;
                                doorConnectorData.doorConnector = doorConnectorIt;
                                tempDoorConnectorData.Add(doorID, doorConnectorData);
                        }
                }

                //Aqui construyo los datos de puertas con los doorConnector recogidos
                Dictionary<string, DoorData> tempDoorData = new Dictionary<string, DoorData>();

                foreach (var keypairTeleport in tempDoorConnectorData)
                {
                        string uid = keypairTeleport.Key;
                        var teleportDoor = keypairTeleport.Value;
                        DoorData doorData = null;

                        if (teleportDoor.doorConnector.isOneSided == false)
                        {
                                // The partner key is built the same way as in the first pass: a
                                // connector that opens onto scene Kitchen, door D2, looks up
                                // "Kitchen.D2".
                                string pair = teleportDoor.doorConnector.SceneIdOnOpen + "." + teleportDoor.doorConnector.DoorToTeleport;

                                // A two-sided door whose partner is not defined in any scene is
                                // dropped and gets no DoorData at all.
                                if (!tempDoorConnectorData.ContainsKey(pair))
                                        continue;

                                // Skips the second side of a pair already built from the first.
                                // For "Hall.D1" and "Kitchen.D2" it looks for "Hall.D1/Kitchen.D2"
                                // or "Kitchen.D2/Hall.D1" among the keys, which are DoorData uids.
                                if (DoorUIDExists(uid, pair, tempDoorData))
                                        continue;

                                var pairOfTeleportDoors = tempDoorConnectorData[pair];
                                doorData = new DoorData(uid, pair, teleportDoor.doorConnector, pairOfTeleportDoors.doorConnector, teleportDoor.sceneID, pairOfTeleportDoors.sceneID);
                        }
                        else
                        {
                                doorData = new DoorData(uid, null, teleportDoor.doorConnector, null, teleportDoor.sceneID, null);
                        }

                        // Add throws ArgumentException if this uid is already present.
                        tempDoorData.Add(doorData.uid, doorData);
                }


                // Seting doors from Persistence data
                m_userDataManager.DoorDataSetOnInit(ref tempDoorData);

                m_doorData = tempDoorData;
        }

        /// <summary>
        /// Adds a DoorData to m_doorsOnScene when its connector belongs to the current scene. A
        /// null doorData is resolved silently through GetDoorDataByID with the connector's DoorID.
        /// If that also fails, nothing is added, and a uid already present is not added twice.
        /// </summary>
        void AddToSceneDoors(string currScene, TempDoorConnectorData teleportDoor, DoorData doorData, Dictionary<string, DoorData> doorDataDict)
        {
                if (doorData == null)
                        doorData = GetDoorDataByID(teleportDoor.doorConnector.DoorID, false);

                if (doorData == null)
                        return;

                //Almaceno los doorData que pertenecen a la escena actual
                if (string.Equals(currScene, teleportDoor.sceneID))
                {
                        var isDataAlreadyAdded = m_doorsOnScene.ContainsKey(doorData.uid);
                        if (!isDataAlreadyAdded)
                                m_doorsOnScene.Add(doorData.uid, doorData);
                }
        }

        /// <summary>
        /// Tests both orders of "A/B" so a pair is found whichever side built it. For A = "Hall.D1"
        /// and B = "Kitchen.D2" it checks "Hall.D1/Kitchen.D2" and "Kitchen.D2/Hall.D1".
        /// </summary>
        bool DoorUIDExists(string sideA_UID, string sideB_UID, Dictionary<string, DoorData> tempDoorData)
        {
                string sideA = sideA_UID + "/" + sideB_UID;
                string sideB = sideB_UID + "/" + sideA_UID;
                return tempDoorData.ContainsKey(sideA) || tempDoorData.ContainsKey(sideB);
        }

        /// <summary>
        /// Finds which spelling of a door uid a list stores and returns it, or null. A paired uid
        /// "A/B" matches "A/B" first, then "B/A", so with a list holding only "B/A" the call
        /// returns "B/A". A uid with no "/" must match exactly, and parts after a second "/" are
        /// ignored.
        /// </summary>
        public static string ListHasUID(string doorUID, List<string> data)
        {
                string[] ids = doorUID.Split('/');
                string id0 = ids[0];
                if (ids.Length > 1)
                {
                        string id1 = ids[1];
                        string fullID0 = id0 + "/" + id1;
                        string fullID1 = id1 + "/" + id0;
                        if (data.Contains(fullID0) || data.Contains(fullID1))
                        {
                                if (data.Contains(fullID0))
                                        return fullID0;
                                else if (data.Contains(fullID1))
                                        return fullID1;
                        }
                }
                else if (data.Contains(id0))
                {
                        return id0;
                }
                return null;
        }

        #endregion
        #region LOGIC
        /// <summary>
        /// Door transition: resolves the connector by ID in the current scene, maps its target
        /// scene ID through GetSceneIndex, stops audio and opens the curtain captioned with the
        /// scene's localized name. Inside the curtain callback it records the destination door and
        /// soft-saves, then loads the target through the intermediate scene only once ResetManager
        /// reports back. A missing connector or an unmapped scene only logs.
        /// </summary>
        public void MoveThroughEntrance(string doorID)
        {
                var data = m_gameplaySceneManager.GetDoorConnectorCurrScene(doorID);
                if (data != null)
                {
                        string SceneToGo = m_gameplaySceneManager.GetSceneIndex(data.SceneIdOnOpen);
                        if (!string.IsNullOrEmpty(SceneToGo))
                        {
                                var currentScene = SceneManager.GetSceneByName(SceneToGo);
                                time = Time.realtimeSinceStartup;
                                StopAllAudios();
                                string newSceneName = MultilanguageUIManager.GetSceneNameByID(SceneToGo);
                                LoadingCurtainsManager.StartCurtain(() =>
                                {
                                        // The door saved is DoorToTeleport, the partner door in
                                        // the scene being entered, and the save happens under the
                                        // curtain rather than before it.
                                        m_userDataManager.SaveDoorMovement(data.DoorToTeleport);
                                        m_gameplaySceneManager.SoftSave();

                                        scene = SceneToGo;

                                        m_gameplaySceneManager.ResetManager((resetOK) =>
                                               {
                                                       // out of the callback the game will be manually restarted
                                                       LoadScene(SceneToGo);
                                               });
                                }, newSceneName);
                        }
                        else
                        {
                                Debug.Log("SceneNotFound");
                        }
                }
                else
                {
                        Debug.Log("Door connector with name" + doorID + " doesn't exist!!");
                }
        }

        /// <summary>
        /// Kills every sound effect and stops the shadow and phantasm music so none of it carries
        /// into the next scene.
        /// </summary>
        public void StopAllAudios()
        {
                SFXManagerProxy.Instance.KillAllSounds();

                m_gameplaySceneManager.GetMusicManager().StopShadowMusic();
                m_gameplaySceneManager.GetMusicManager().StopPhantasmMusic(2);
        }

        /// <summary>
        /// Teleports by scene ID rather than by door. When saveOnExit is true, a full Save runs
        /// before the curtain, unlike the soft save of MoveThroughEntrance. After ResetManager
        /// reports back, the ID "MenuCredits" is sent straight to the credits scene by name.
        /// Otherwise resetManager chooses between a plain intermediate-scene load and one that
        /// first calls DestroyOnSceneUnload and passes forceReset.
        /// </summary>
        public void TeleportToScene(string sceneID, bool saveOnExit = true, bool resetManager = false)
        {
                string SceneToGo = m_gameplaySceneManager.GetSceneIndex(sceneID);
                if (!string.IsNullOrEmpty(SceneToGo))
                {
                        var currentScene = SceneManager.GetSceneByName(SceneToGo);
                        time = Time.realtimeSinceStartup;
                        if (saveOnExit)
                        {
                                m_userDataManager.Save();
                        }

                        StopAllAudios();

                        string newSceneName = MultilanguageUIManager.GetSceneNameByID(SceneToGo);



                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                scene = SceneToGo;

                                m_gameplaySceneManager.ResetManager((resetOK) =>
                                {
                                        // out of the callback the game will be manually restarted
                                        if (sceneID == "MenuCredits")
                                        {
                                                ((GameplaySceneManager)m_gameplaySceneManager).DestroyOnSceneUnload();
                                                SceneManager.LoadScene(m_gameplaySceneManager.GetGameSettings().creditsMenuSceneName);
                                                return;
                                        }

                                        if (!resetManager)
                                        {
                                                LoadScene(SceneToGo);
                                        }
                                        else
                                        {
                                                ((GameplaySceneManager)m_gameplaySceneManager).DestroyOnSceneUnload();
                                                LoadScene(SceneToGo, true);
                                        }
                                });
                        }, newSceneName);

                }
                else
                {
                        Debug.Log("SceneNotFound id:" + sceneID + " - " + SceneToGo);
                }
        }

        /// <summary>
        /// Door and scene teleports load through LoadingCurtainsManager's intermediate scene.
        /// forceReset is only true on TeleportToScene's resetManager path.
        /// </summary>
        void LoadScene(string sceneToGo, bool forceReset = false)
        {
                LoadingCurtainsManager.LoadIntermediateScene(sceneToGo, forceReset);
        }

        /// <summary>
        /// Test path: the argument is already a scene name, so GetSceneIndex is skipped, nothing is
        /// saved, ResetManager is not called, and the scene is loaded directly with SceneManager
        /// inside the curtain.
        /// </summary>
        public void TeleportToSceneTesting(string sceneID)
        {
                string SceneToGo = sceneID; //No se usas los ids, se usa el nombre de la escena! Va OK para los Test de Load&Memory
                if (!string.IsNullOrEmpty(SceneToGo))
                {
                        var currentScene = SceneManager.GetSceneByName(SceneToGo);
                        time = Time.realtimeSinceStartup;

                        StopAllAudios();

                        string newSceneName = MultilanguageUIManager.GetSceneNameByID(SceneToGo);

                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                scene = SceneToGo;

                                SceneManager.LoadScene(SceneToGo);
                        }, newSceneName);

                }
                else
                {
                        Debug.Log("SceneNotFound id:" + sceneID + " - " + SceneToGo);
                }
        }
        /// <summary>
        /// Like TeleportToSceneTesting, this loads the given scene name directly without
        /// ResetManager. It can save first, and it always uses a fixed curtain caption instead of a
        /// localized scene name.
        /// </summary>
        public void ForcedTeleportToScene(string sceneID, bool saveOnExit = true)
        {
                string SceneToGo = sceneID;
                Debug.Log("Teleport to scene: " + SceneToGo);
                if (!string.IsNullOrEmpty(SceneToGo))
                {
                        var currentScene = SceneManager.GetSceneByName(SceneToGo);
                        time = Time.realtimeSinceStartup;
                        if (saveOnExit)
                        {
                                m_userDataManager.Save();
                        }

                        StopAllAudios();
                        string newSceneName = MultilanguageUIManager.GetSceneNameByID(SceneToGo);
                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                scene = SceneToGo;

                                SceneManager.LoadScene(SceneToGo);
                        }, "Tormented Souls");

                }
                else
                {
                        Debug.Log("SceneNotFound id:" + sceneID + " - " + SceneToGo);
                }
        }

        /// <summary>
        /// Coroutine that starts an async load and yields once per frame until Unity reports it
        /// finished.
        /// </summary>
        IEnumerator LoadAsyncScene(string SceneToGo)
        {
                // The Application loads the Scene 
                AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneToGo);

                // Wait until the asynchronous scene fully loads
                while (!asyncLoad.isDone)
                {
                        yield return null;
                }
        }

        /// <summary>
        /// Returns to the main menu. Inside the curtain the user data is reset and then saved, so
        /// the reset state is what gets persisted; then ResetManager runs, and its callback calls
        /// DestroyOnSceneUnload and loads the menu by name. This curtain is opened with no caption
        /// argument, and a blank menu name only logs.
        /// </summary>
        public void MoveToMainMenu()
        {
                GameSettingsSO gameSettings = m_gameplaySceneManager.GetGameSettings();
                if (!string.IsNullOrEmpty(gameSettings.mainMenuSceneName))
                {
                        StopAllAudios();
                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                // keepind in this scope the use of m_userDataManager & m_gameplaySceneManager :)
                                m_userDataManager.ResetData(false);
                                m_userDataManager.Save();
                                m_gameplaySceneManager.ResetManager((resetOK) =>
                                       {
                                               // out of the callback the game will be manually restarted                 
                                               ((GameplaySceneManager)m_gameplaySceneManager).DestroyOnSceneUnload();
                                               SceneManager.LoadScene(gameSettings.mainMenuSceneName);
                                       });

                        });
                }
                else
                {
                        Debug.Log("SceneNotFound");
                }
        }

        /// <summary>
        /// Audio is stopped before the scene name check, so it stops even when the name is missing
        /// and only a log follows.
        /// </summary>
        public void MoveToLoseMenu()
        {
                StopAllAudios();
                GameSettingsSO gameSettings = m_gameplaySceneManager.GetGameSettings();
                if (!string.IsNullOrEmpty(gameSettings.loseMenuSceneName))
                {
                        // A soft save is made before the lose menu, without the reset that the
                        // main menu applies.
                        m_gameplaySceneManager.SoftSave();
                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                // keepind in this scope the use of m_userDataManager & m_gameplaySceneManager :)
                                m_gameplaySceneManager.ResetManager((resetOK) =>
                                       {
                                               // out of the callback the game will be manually restarted                 
                                               ((GameplaySceneManager)m_gameplaySceneManager).DestroyOnSceneUnload();
                                               SceneManager.LoadScene(gameSettings.loseMenuSceneName);
                                       });
                        });
                }
                else
                {
                        Debug.Log("SceneNotFound");
                }
        }

        /// <summary>
        /// Credits path: no audio is stopped here. A full Save runs under a curtain captioned with
        /// a single space, then ResetManager runs, and its callback calls DestroyOnSceneUnload and
        /// loads directly by name.
        /// </summary>
        public void MoveToCreditsMenu()
        {
                GameSettingsSO gameSettings = m_gameplaySceneManager.GetGameSettings();
                if (!string.IsNullOrEmpty(gameSettings.creditsMenuSceneName))
                {
                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                // keepind in this scope the use of m_userDataManager & m_gameplaySceneManager :)
                                m_userDataManager.Save();
                                m_gameplaySceneManager.ResetManager((resetOK) =>
                                       {
                                               // out of the callback the game will be manually restarted                 
                                               ((GameplaySceneManager)m_gameplaySceneManager).DestroyOnSceneUnload();
                                               SceneManager.LoadScene(gameSettings.creditsMenuSceneName);
                                       });
                        }, " ");
                }
                else
                {
                        Debug.Log("SceneNotFound");
                }
        }

        /// <summary>
        /// Shadows scene: soft-saves before the curtain and takes its caption from the localized
        /// name of "ShadowsScene". Inside the curtain it calls DestroyOnSceneUnload and loads
        /// directly, without waiting on ResetManager.
        /// </summary>
        public void MoveToShadowsAnimationScene()
        {
                GameSettingsSO gameSettings = m_gameplaySceneManager.GetGameSettings();
                if (!string.IsNullOrEmpty(gameSettings.shadowsSceneName))
                {
                        m_gameplaySceneManager.SoftSave();
                        string newSceneName = MultilanguageUIManager.GetSceneNameByID("ShadowsScene");
                        LoadingCurtainsManager.StartCurtain(() =>
                        {
                                ((GameplaySceneManager)m_gameplaySceneManager).DestroyOnSceneUnload();
                                SceneManager.LoadScene(gameSettings.shadowsSceneName);
                        }, newSceneName);
                }
                else
                {
                        Debug.Log("SceneNotFound");
                }
        }

        #endregion

        #region USER DATA DOOR LOCKING LOGIC

        /// <summary>
        /// Lock change requested by packet: writes the saved flag first, then updates the scene
        /// door. A door that cannot be resolved still invokes OnEndCallback, so the packet sender's
        /// completion runs either way.
        /// </summary>
        void SetDoorStatus(string doorID, bool isLocked, System.Action OnEndCallback)
        {
                DoorData doorData = GetDoorDataByID(doorID);
                if (doorData == null)
                {
                        OnEndCallback?.Invoke();
                        return;
                }

                doorData.doorPersistenceData.isLocked = isLocked;
                SetStatusOnSceneDoor(doorData, isLocked, OnEndCallback);
        }

        /// <summary>
        /// Resolves a door ID from the current scene to its DoorData. The connector gives the
        /// candidate keys for the current scene through GetCurrentDoorIDs, and GetDoorData tries
        /// them in order. Returns null when no connector exists, logging an error unless
        /// alertOnDoorError is false; it can also return null when neither key is in m_doorData.
        /// </summary>
        DoorData GetDoorDataByID(string doorID, bool alertOnDoorError = true)
        {
                var doorConnector = m_gameplaySceneManager.GetDoorConnectorCurrScene(doorID);

                if (doorConnector == null)
                {
                        if (alertOnDoorError)
                                Debug.LogError("Door ->" + doorID + " doesent exist, cant be changed");

                        return null;
                }

                string currScene = m_gameplaySceneManager.GetCurrentSceneID();
                string[] doorIDs = doorConnector.GetCurrentDoorIDs(currScene);

                var doorData = GetDoorData(doorIDs);
                return doorData;
        }

        /// <summary>
        /// Finds the live door object through the hintable manager, trying side A's door ID and
        /// then side B's, and uses side A's behaviour when both are found. sideB is null for
        /// one-sided doors.
        /// </summary>
        void SetStatusOnSceneDoor(DoorData doorData, bool isLocked, System.Action OnEndCallback, bool setOnEndFrame = false)
        {
                //Busco si exites la puerta en la escena, necesito saber en que lado (A o B estoy en este script)
                HintableBehaviour interactuableDoor = null;

                var sideA_hintBehaviour = hintableManager.GetHintableBehaviour(doorData.sideA.DoorID);
                var sideB_hintBehaviour = doorData.sideB == null ? null : hintableManager.GetHintableBehaviour(doorData.sideB.DoorID);
                

                if (sideA_hintBehaviour != null)
                {
                        interactuableDoor = sideA_hintBehaviour;
                }
                else if (sideB_hintBehaviour != null)
                {
                        interactuableDoor = sideB_hintBehaviour;
                }

                if (interactuableDoor != null)
                {

                        var autDoor = interactuableDoor.GetComponent<AutomaticDoor>();
                        // A door object with no AutomaticDoor has nothing to update, so the
                        // callback fires at once and only the saved state changes.
                        if (autDoor == null)
                        {
                                OnEndCallback?.Invoke();
                                return;
                        }


                        // The initial path used on scene entry takes no callback, so OnEndCallback
                        // is not invoked there; SetDoorsOnScene passes null anyway.
                        if (setOnEndFrame)
                                autDoor.SetInitialDoorStatus(isLocked);
                        else
                                autDoor.SetDoorStatus(isLocked, OnEndCallback);
                }
                else
                {
                        // Neither side is registered in the current scene, so this logs an error
                        // and still completes the callback.
                        Debug.LogError("Door interactuable null, not expected behaviour" + doorData.sideA + "/" + doorData.sideB);
                        OnEndCallback?.Invoke();
                }
        }
        #endregion

        #region INCOMING PACKETS
        #region PACKETS
        /// <summary>
        /// Command for IncomingPacket; ForceDoorEntrance is the only action. For typeOfDoor Door,
        /// doorID is a door connector ID; for Scene it is a scene ID handed to TeleportToScene; the
        /// menu types ignore it.
        /// </summary>
        public class Packet
        {
                public enum ActionType
                {
                        ForceDoorEntrance,
                }

                public enum TypeOfDoor
                {
                        Door = 0,
                        MainMenu = 1,
                        LoseMenu = 2,
                        CreditsMenu = 3,
                        Scene = 4
                }
                public ActionType actionType;

                public TypeOfDoor typeOfDoor;

                public string doorID;
        }

        /// <summary>
        /// SetState true means open: SendAsyncPacket passes its negation as isLocked.
        /// </summary>
        public class SetDoorPacket : GameplayDoorPacket
        {
                public bool SetState;
                public string doorID;
        }
        #endregion

        public class GameplayDoorPacket : TSManagerPacket
        {

        }

        public class GameplayEntranceManagerPacketSync : TSManagerSyncPacket
        {
        }

        /// <summary>
        /// Request and response travel in one object. The caller fills Ask_DoorID, and
        /// SendSyncPacket writes Response_DoorStatus, with true meaning unlocked.
        /// </summary>
        public class VariableDoorStatus : GameplayEntranceManagerPacketSync
        {
                public string Ask_DoorID;
                public bool Response_DoorStatus;
        }

        /// <summary>
        /// Only SetDoorPacket is acted on; other GameplayDoorPacket types and other packets are
        /// ignored. The packet's OnReady becomes the completion callback of the lock change.
        /// </summary>
        public void SendAsyncPacket(TSManagerPacket packet)
        {
                if (packet is GameplayDoorPacket)
                {
                        if (packet is SetDoorPacket setDoorPacket)
                        {
                                SetDoorStatus(setDoorPacket.doorID, !setDoorPacket.SetState, packet.OnReady);
                        }
                }
        }

        /// <summary>
        /// Answers door-status queries synchronously by filling in and returning the same packet.
        /// The response starts false, so an unknown door reads as locked, and the lookup in
        /// m_doorData uses the uid of the resolved DoorData. Any other packet type gets null.
        /// </summary>
        public TSManagerSyncPacket SendSyncPacket(TSManagerSyncPacket incomingPacket)
        {
                if (incomingPacket is VariableDoorStatus variableDoorPacket)
                {
                        string doorPreferencesId = variableDoorPacket.Ask_DoorID;
                        variableDoorPacket.Response_DoorStatus = false;
                        var doorData = GetDoorDataByID(doorPreferencesId, true);
                        if (doorData == null)
                                return variableDoorPacket;

                        var doorDataChecking = m_doorData[doorData.uid];
                        variableDoorPacket.Response_DoorStatus = !doorDataChecking.doorPersistenceData.isLocked;
                        return variableDoorPacket;
                }
                return null;
        }
        #endregion

        /// <summary>
        /// Forced transitions from other systems. Each typeOfDoor value matches one branch: Door
        /// goes through MoveThroughEntrance, Scene through TeleportToScene with default saving, and
        /// the menu values to their menu methods. Packets of any other type, or with another
        /// action, do nothing.
        /// </summary>
        public void IncomingPacket(object packet)
        {
                if (packet is Packet p)
                {
                        if (p.actionType == Packet.ActionType.ForceDoorEntrance)
                        {
                                if (p.typeOfDoor == Packet.TypeOfDoor.Door)
                                {
                                        MoveThroughEntrance(p.doorID);
                                }
                                if (p.typeOfDoor == Packet.TypeOfDoor.LoseMenu)
                                {
                                        MoveToLoseMenu();
                                }
                                if (p.typeOfDoor == Packet.TypeOfDoor.MainMenu)
                                {
                                        MoveToMainMenu();
                                }
                                if (p.typeOfDoor == Packet.TypeOfDoor.CreditsMenu)
                                {
                                        MoveToCreditsMenu();
                                }
                                if (p.typeOfDoor == Packet.TypeOfDoor.Scene)
                                {
                                        TeleportToScene(p.doorID);
                                }
                        }


                }
        }

        #region PUBLIC GETTERS

        /// <summary>
        /// A door counts as enterable according to DoorData.IsDoorOpened, given the current lights
        /// state from user data and the game-wide EnabledAllDoorsOpen setting.
        /// </summary>
        bool CanEnterOnDoor(DoorData doorData)
        {
                var lightState = m_userDataManager.GetLightsState();
                var openAllDoors = m_gameplaySceneManager.GetSceneData().gameSettings.EnabledAllDoorsOpen;
                return doorData.IsDoorOpened(lightState, openAllDoors);
        }
        /// <summary>
        /// Public form taking a connector: resolves its DoorData for the current scene the same way
        /// GetDoorDataByID does, then applies the same check.
        /// </summary>
        public bool CanEnterOnDoor(SceneDataSO.DoorConnector doorConnector)
        {
                //Resolver la puerta para ver si es de tipo A o B
                string currScene = m_gameplaySceneManager.GetCurrentSceneID();
                string[] doorIDs = doorConnector.GetCurrentDoorIDs(currScene);

                var doorData = GetDoorData(doorIDs);
                return CanEnterOnDoor(doorData);
        }

        /// <summary>
        /// Looks up ids[0], then ids[1], and returns the first DoorData found, or null. ids must
        /// hold at least one element, and a second one whenever the first is missing.
        /// </summary>
        public DoorData GetDoorData(string[] ids)
        {
                DoorData doorData = null;
                if (m_doorData.ContainsKey(ids[0]))
                        doorData = m_doorData[ids[0]];
                else if (m_doorData.ContainsKey(ids[1]))
                        doorData = m_doorData[ids[1]];

                return doorData;
        }

        #endregion

        /// <summary>
        /// Restarts the auto-teleport wait and clears the latch so another hop can fire; the scene
        /// queue and mode flags are left alone.
        /// </summary>
        public void Reset()
        {
                autoteleportTime = 0;
                launchedNextSceneTest = false;
        }
        #endregion
}
