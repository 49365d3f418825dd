/*
 * Connects graph-driven puzzles to the game's other managers, one scene at a time. On scene enter
 * it loads the scene's flow-director puzzles, keyed by puzzle UID, and its flow graph instances,
 * keyed by instance UID; it clones and starts each flow graph, then fires a setup event on both
 * sets. On scene exit it tears all of that down. Scene actor events come in through
 * EventFromSceneDirector, graph commands go out through EventToFlowDirector to the matching
 * manager, and replies return through SendGamePacketEventToPuzzle, which picks the dictionary by
 * graph type. At most one puzzle is active at a time, taken from a forced request or from the
 * trigger manager's current trigger.
 */
using Cinemachine;
using FlowDirector.Graph;
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.DataManager;
using FlowDirector.Nodes.Gameplay.Enemies;
using FlowDirector.Nodes.Gameplay.Menu;
using FlowDirector.Nodes.Gameplay.Player;
using FlowDirector.Nodes.Gameplay.SFX;
using static FlowDirectorUnityDB;
using System;
using System.Collections.Generic;
using TS;
using TS.Items;
using UnityEngine;
using GraphConnector = FlowDirector.Graph.GraphConnector;

public class FlowDirectorManager : TormentedManager
{
    /// <summary>
    /// Wraps a packet a graph sends to the game together with the sender's address. puzzleUID is
    /// the key into m_puzzleDict when graphType is FLOWDIRECTOR and into m_flowGraphs, as an
    /// instance UID, when it is FLOWGRAPH, so a reply can reach the same graph.
    /// </summary>
    public class PacketEvent
    {
        public object packet;
        public string puzzleUID;
        public string nodeUID;
        public FlowDirectorManager.GraphType graphType;
    }

    public class UserActionEvent
    {
        public UserInputManager.UserAction userAction;
        public object payload;
    }

    /// <summary>
    /// Records which puzzle the player is in and which actor started it. The base version reports
    /// every reference as actor-triggered and returns the connector of the stored graph, or null
    /// when no graph is set.
    /// </summary>
    public class PuzzleReference
    {
        public string actorID;
        public GraphType graphType;
        protected FD_Graph_BaseGraph graph;
        /// <summary>
        /// Read by OnPlayerPuzzleTriggerForced on the trigger manager's current trigger.
        /// </summary>
        public bool IsForcedPuzzle;

        public virtual bool HasBeenTriggeredByActor()
        {
            return true;
        }

        public virtual GraphConnector GetGraph()
        {
            return graph?.connector;
        }
    }

    /// <summary>
    /// Reference to a flow-director puzzle from m_puzzleDict. actorID stays empty until SetTrigger
    /// is called, and ForceSetCurrentPuzzleToActive never calls it, so forced references report
    /// that no actor triggered them.
    /// </summary>
    public class PuzzleReferenceGraphDirector : PuzzleReference
    {
        public string puzzleUID;

        public PuzzleReferenceGraphDirector()
        {
            graphType = GraphType.FLOWDIRECTOR;
        }

        public void SetTrigger(string actorID)
        {
            this.actorID = actorID;
        }

        public void SetPuzzle(string puzzleToSet)
        {
            puzzleUID = puzzleToSet;
        }

        public override bool HasBeenTriggeredByActor()
        {
            return !string.IsNullOrEmpty(actorID);
        }

        public void SetData(FD_Graph_BaseGraph graph)
        {
            this.graph = graph;
        }
    }

    /// <summary>
    /// Reference to one flow graph instance. SetData copies the instance UID and database UID from
    /// the consolidated data, overwriting whatever SetTrigger and SetPuzzle stored, and points the
    /// base graph field at the cloned graph.
    /// </summary>
    public class PuzzleReferenceFlowGraph : PuzzleReference
    {
        public string flowGraphInstanceUID;
        public string flowGraphID;
        public FgConnectionConsolidated graphData;

        public PuzzleReferenceFlowGraph()
        {
            graphType = GraphType.FLOWGRAPH;
        }

        public void SetTrigger(string sceneGraphInstanceUID, string actorID)
        {
            this.actorID = actorID;
            flowGraphInstanceUID = sceneGraphInstanceUID;
        }

        public void SetPuzzle(string puzzleUID)
        {
            flowGraphID = puzzleUID;
        }

        public void SetData(FgConnectionConsolidated graphData)
        {
            graph = graphData.clonedGraph;
            this.graphData = graphData;
            this.flowGraphInstanceUID = graphData.intanceUID;
            this.flowGraphID = graphData.uid;
        }

        public override bool HasBeenTriggeredByActor()
        {
            return !string.IsNullOrEmpty(actorID);
        }

        /// <summary>
        /// Reads the connector through graphData rather than the base field. Once SetData has run,
        /// both hold the same cloned graph; before that, graphData is null.
        /// </summary>
        public override GraphConnector GetGraph()
        {
            return graphData.clonedGraph.connector;
        }
    }

    public enum GraphType
    {
        NONE,
        FLOWDIRECTOR,
        FLOWGRAPH
    }

    /// <summary>
    /// True when the trigger manager holds an active trigger. It reads m_triggermanager directly,
    /// so it needs OnSceneEnter to have created it.
    /// </summary>
    public bool OnPlayerPuzzleTrigger
    {
        get
        {
            return m_triggermanager.GetCurrentActiveTrigger() != null;
        }
    }

    /// <summary>
    /// Like OnPlayerPuzzleTrigger, but false before a scene is entered, and true only when the
    /// current trigger is flagged as forced.
    /// </summary>
    public bool OnPlayerPuzzleTriggerForced
    {
        get
        {
            return m_triggermanager != null && m_triggermanager.GetCurrentActiveTrigger() != null
            && m_triggermanager.GetCurrentActiveTrigger().IsForcedPuzzle;
        }
    }

    private SceneFlowDirector m_sceneFlowDirector;
    public DataQueryManager m_dataQueryManager;
    private GameplayCameraManager m_cameraManager;
    private PlayerMovementManager m_playerManager;
    private UserDataManager m_userDataManager;
    private GameplayMenuManager m_menuManager;
    private CinematicManager m_cinematicManager;
    private FlowDirectorDataManager m_FDDataManager;

    private EnemiesManager m_enemiesManager;
    private UserInputManager m_inputManager;
    private CutSceneManager m_cutSceneVideoManager;
    private TrophyManager m_trophyManager;


    [UnityEngine.HideInInspector]
    public SceneDataSO AllScenesData;
    /// <summary>
    /// Set at the end of OnSceneEnter and cleared in OnSceneExit.
    /// </summary>
    bool isInitialized = false;

    //CurrentSceneinfo
    private string cachedCurrSceneID;

    //puzzleReference
    public Dictionary<string, FD_Graph_BaseGraph> m_puzzleDict; //Key(PuzzleUID)+instance/thisgraph/..
    public Dictionary<string, FgConnectionConsolidated> m_flowGraphs; //KeyInstance FlowDatabaseUID + Instance

    //Puzzle
    private PuzzleReference m_currentPuzzleActive;
    /// <summary>
    /// Pending forced puzzle, filled by ForceSetCurrentPuzzleToActive. SetActiveCurrentPuzzle moves
    /// it into m_currentPuzzleActive and clears it, and it takes precedence over the trigger
    /// manager's trigger.
    /// </summary>
    private PuzzleReference m_currentPuzzleSetToActive;

    /// <summary>
    /// Invoked by PuzzleExitEvent before the active puzzle is cleared. Subscribers are dropped only
    /// in OnDestroy.
    /// </summary>
    public Action puzzleExitEvent;
    private IGameplaySceneManager m_sceneManager;
    private GameplayEntranceManager m_entranceManager;
    private FlowDirectorTriggerManager m_triggermanager;
    /// <summary>
    /// Gates EventFromSceneDirector. It is true from the end of OnSceneEnter until OnSceneExit, so
    /// actor events that arrive during loading or after exit are dropped.
    /// </summary>
    private bool m_runningManager;

    /// <summary>
    /// Stores references to the other managers once. Scene-specific state waits for OnSceneEnter,
    /// and the ready callback is invoked synchronously with true.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady = null)
    {
        base.InitialSetup(managerRefs);
        m_dataQueryManager = managerRefs.dataQueryManager;
        m_cameraManager = managerRefs.cameraManager;
        m_playerManager = managerRefs.characterManager;
        m_userDataManager = managerRefs.userDataManager;
        m_menuManager = managerRefs.menuManager;
        m_sceneManager = managerRefs.gameplaySceneManager;
        m_enemiesManager = managerRefs.enemiesManager;
        this.m_entranceManager = managerRefs.entranceManager;
        m_inputManager = managerRefs.inputManager;
        m_cutSceneVideoManager = managerRefs.cutSceneManager;
        m_cinematicManager = managerRefs.cinematicManager;
        m_trophyManager = managerRefs.trophyManager;

        AllScenesData = managerRefs.gameplaySceneManager.GetSceneData();

        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Order matters here. The scene ID must be cached before LoadRequiredPuzzles queries by it.
    /// The scene flow director must be set up before LoadRequiredFlowGraphs asks it for used flow
    /// graphs. SceneSetupEvent runs last, so both dictionaries are filled when it fires.
    /// </summary>
    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        m_sceneFlowDirector = m_managerRefs.sceneRequiredComponents.SceneFlowDirector;
        // A new trigger manager is created for each scene and given a back reference to this
        // manager.
        m_triggermanager = new FlowDirectorTriggerManager();
        m_triggermanager.directorManager = this;

        cachedCurrSceneID = (string)m_dataQueryManager.RunQuery(DataQueryManager.QueryType.Scene_CurrentID);

        m_FDDataManager = new FlowDirectorDataManager(m_dataQueryManager, m_userDataManager);

        LoadRequiredPuzzles();

        if (m_sceneFlowDirector)
            m_sceneFlowDirector.SetupManager(this, cachedCurrSceneID);

        LoadRequiredFlowGraphs();

        isInitialized = true;
        m_runningManager = true;
        SceneSetupEvent();

        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Mirrors OnSceneEnter in reverse. m_FDDataManager.Destroy is called without a null check, so
    /// this expects OnSceneEnter to have run for the scene.
    /// </summary>
    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);

        // Cleared first, so actor events that arrive during teardown are ignored.
        m_runningManager = false;
        m_sceneFlowDirector = null;
        isInitialized = false;

        //clear puzzleReference
        m_FDDataManager.Destroy();
        m_FDDataManager = null;
        m_puzzleDict?.Clear();
        m_puzzleDict = null;
        m_currentPuzzleActive = null;
        m_currentPuzzleSetToActive = null;

        if (m_flowGraphs != null && m_flowGraphs.Count > 0)
        {
            // Each consolidated flow graph is destroyed before the dictionary is dropped. Puzzle
            // graphs in m_puzzleDict are only cleared, not destroyed.
            foreach (var item in m_flowGraphs)
            {
                item.Value?.Destroy();
            }
        }

        m_flowGraphs?.Clear();
        m_flowGraphs = null;

        m_triggermanager = null;
        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Releases the same state as OnSceneExit, with null checks throughout. It also drops every
    /// manager reference and the exit subscribers, so this component no longer holds them.
    /// </summary>
    private void OnDestroy()
    {
        m_FDDataManager?.Destroy();
        m_FDDataManager = null;

        m_puzzleDict?.Clear();
        m_puzzleDict = null;

        if (m_flowGraphs != null && m_flowGraphs.Count > 0)
        {
            foreach (var item in m_flowGraphs)
            {
                item.Value?.Destroy();
            }
        }

        m_flowGraphs?.Clear();
        m_flowGraphs = null;

        m_sceneManager = null;
        m_sceneFlowDirector = null;
        m_dataQueryManager = null;
        m_cameraManager = null;
        m_playerManager = null;
        m_userDataManager = null;
        m_menuManager = null;
        m_cinematicManager = null;
        m_enemiesManager = null;
        m_inputManager = null;
        m_cutSceneVideoManager = null;
        m_trophyManager = null;

        AllScenesData = null;

        cachedCurrSceneID = null;
        //puzzleReference

        m_currentPuzzleActive = null;
        m_currentPuzzleSetToActive = null;

        puzzleExitEvent = null;
        m_entranceManager = null;
        m_triggermanager = null;
    }

    /// <summary>
    /// Queries the puzzles for the cached scene ID. A null result becomes an empty dictionary, so
    /// Update, EventFromSceneDirector and SceneSetupEvent can iterate it safely. Each puzzle gets
    /// OnPlayStartSetup with this manager before any event reaches it.
    /// </summary>
    public void LoadRequiredPuzzles()
    {
        var dict = ((Dictionary<string, FD_Graph_BaseGraph>)m_dataQueryManager.RunQuery(DataQueryManager.QueryType.FlowDirector_GetPuzzlesOnScene, cachedCurrSceneID));
        if (dict == null) dict = new Dictionary<string, FD_Graph_BaseGraph>();
        m_puzzleDict = dict;

        foreach (var item in m_puzzleDict)
        {
            item.Value.OnPlayStartSetup(this);
        }
    }

    /// <summary>
    /// Builds m_flowGraphs in three passes. First it fetches consolidated data for each flow graph
    /// the scene uses, keyed by its scene instance UID. Then it clones each graph, and finally it
    /// validates and starts them. Only entries whose ValidateGraph returns false are started and
    /// kept.
    /// </summary>
    public void LoadRequiredFlowGraphs()
    {
        var usedFlowGraphs = m_sceneFlowDirector.GetUsedFlowGraphs();
        Dictionary<string, FgConnectionConsolidated> flowsConnections = new Dictionary<string, FgConnectionConsolidated>();
        foreach (var item in usedFlowGraphs)
        {
            string databaseUID = item.flowGraphDataUID;

            // A null result skips that instance, so it never appears in m_flowGraphs. Two scene
            // entries with the same instance UID make Add throw.
            FgConnectionConsolidated consolidatedData = (FgConnectionConsolidated)m_dataQueryManager.RunQuery(DataQueryManager.QueryType.FlowGraph_GetAllData, databaseUID);
            if (consolidatedData != null)
            {
                flowsConnections.Add(item.instanceUID, consolidatedData);
                consolidatedData.intanceUID = item.instanceUID;
                consolidatedData.sceneFlowGraph = item;
            }

            // Assigned inside the loop. When the scene uses no flow graphs, m_flowGraphs keeps its
            // previous value, and the early return below is taken when that value is null.
            m_flowGraphs = flowsConnections;
        }

        if (m_flowGraphs == null)
        {
            return;
        }

        //generate a copy of connections for the flow graph connections so can be consumed
        foreach (var item in flowsConnections)
        {
            var flowConnection = item.Value;
            // Clones the graph stored with the database data, so each scene instance works on its
            // own copy. Both passes below and every later delivery use clonedGraph.
            flowConnection.clonedGraph = flowConnection.puzzleData.puzzleObject.Clone();
        }

        Dictionary<string, FgConnectionConsolidated> validFlowGraphs = new Dictionary<string, FgConnectionConsolidated>();


        foreach (var item in flowsConnections)
        {
            var flowConnection = item.Value;
            // The scene-side entry runs its Validate against the consolidated data before the
            // graph's own check.
            flowConnection.sceneFlowGraph.Validate(flowConnection);

            // Example: with instances A and B, where only B's ValidateGraph returns true, A is
            // started through OnStart and kept. B is dropped, and events later addressed to B log
            // a not-found error.
            if (!flowConnection.clonedGraph.ValidateGraph())
            {
                flowConnection.clonedGraph.OnStart(this, flowConnection);
                validFlowGraphs.Add(item.Key, item.Value);
            }
        }

        m_flowGraphs = validFlowGraphs;
    }

    /// <summary>
    /// Forwards an update tick to each loaded flow-director puzzle; flow graphs receive none from
    /// here. Returns early when no scene's puzzles are loaded.
    /// </summary>
    public void Update()
    {
        if (m_puzzleDict == null)
            return;

        foreach (var item in m_puzzleDict)
        {
            item.Value?.TriggerUpdateEvent();
        }
    }

    /// <summary>
    /// Makes the input manager act as if the ActionateHintable user action had occurred.
    /// </summary>
    public void ForceTriggerUserAction()
    {
        m_inputManager.ForceAction(UserInputManager.UserAction.ActionateHintable);
    }

    //we create a caching point for this events so we dont need to do it on the scene eventsms
    public void EventFromSceneDirector(string sceneId, string actorId, object payload, bool isFlowGraph = false)
    {
        // Events are dropped outside the window opened by OnSceneEnter and closed by OnSceneExit.
        if (!m_runningManager)
        {
            return;
        }

        // Flow trigger payloads go to the trigger manager first. The graphs below still receive
        // the same payload afterwards.
        var packet = payload as ActorEvent_TriggerFlow.FlowTriggerPayload;
        if (packet != null)
        {
            m_triggermanager.FlowTriggerEventFromScene(sceneId, actorId, packet, isFlowGraph);
        }

        // For flow-director puzzles, the event is broadcast to every loaded puzzle. For flow
        // graphs, sceneId serves as the instance UID key, so only that one instance receives it.
        if (!isFlowGraph)
        {
            if (m_puzzleDict == null)
                return;

            foreach (var item in m_puzzleDict)
            {
                item.Value.TriggerActorEvent(actorId, payload);
            }
        }
        else
        {
            //already instantiated FlowGraph in the scene, we have a codbase for all scenes but we need to instantiate the correct flow graphs
            if (!m_flowGraphs.ContainsKey(sceneId))
            {
                // sceneId must match the key LoadRequiredFlowGraphs used, the scene instance UID.
                // An instance dropped during validation also ends up here.
                Debug.LogError("Intance of FlowGraph not found with id: " + sceneId);
                return;
            }

            m_flowGraphs[sceneId].clonedGraph.TriggerActorEvent(actorId, payload);
        }
    }

    public void SendActorEventToScene(string actorId, object payload)
    {
        m_sceneFlowDirector.SendEventToActor(actorId, payload);
    }

    /// <summary>
    /// Overload for flow graphs: the instance UID tells the scene flow director which instance's
    /// actor to address.
    /// </summary>
    public void SendActorEventToScene(string intanceUid, string actor, object payload)
    {
        m_sceneFlowDirector.SendEventToActor(intanceUid, actor, payload);
    }

    /// <summary>
    /// Promotes one puzzle to active, and a pending forced puzzle wins over the trigger manager's
    /// current trigger. When a puzzle is found, it hides the current trigger and sends the
    /// puzzle-active event with the reference's actorID, which is null for forced puzzles.
    /// </summary>
    public void SetActiveCurrentPuzzle()
    {
        if (m_currentPuzzleActive != null)
        {
            Debug.LogError("Trying to active 2 puzzles at once, only one can be active");
            return;
        }

        if (m_currentPuzzleSetToActive != null)
        {
            m_currentPuzzleActive = m_currentPuzzleSetToActive;
            m_currentPuzzleSetToActive = null;
        }
        else if (m_triggermanager.GetCurrentActiveTrigger() != null)
        {
            m_currentPuzzleActive = m_triggermanager.GetCurrentActiveTrigger();
        }

        if (m_currentPuzzleActive != null)
        {
            m_triggermanager.ShowCurrentTrigger(false);
            var graph = m_currentPuzzleActive.GetGraph();
            // When the graph is missing, the reference remains in m_currentPuzzleActive. Until
            // PuzzleExitEvent clears it, further calls log the two-puzzle error.
            if (graph == null)
            {
                Debug.LogError("Graph not found or connected");
                return;
            }
            graph.TriggerPuzzleActiveEvent(m_currentPuzzleActive.actorID);
        }
        else
        {
            Debug.LogError("No puzzle on trigger to enable");
        }
    }

    /// <summary>
    /// Queues a flow-director puzzle to become active on the next SetActiveCurrentPuzzle call.
    /// Returns false without queuing if the UID is not loaded in this scene. A second call before
    /// activation replaces the queued reference.
    /// </summary>
    public bool ForceSetCurrentPuzzleToActive(string puzzleUID)
    {
        if (!m_puzzleDict.ContainsKey(puzzleUID))
        {
            Debug.LogError("Puzzle don't load on this scene id: " + puzzleUID);
            return false;
        }

        var puzzleRef = new PuzzleReferenceGraphDirector();
        puzzleRef.SetPuzzle(puzzleUID);
        var graph = m_puzzleDict[puzzleUID];
        puzzleRef.SetData(graph);

        m_currentPuzzleSetToActive = puzzleRef;
        return true;
    }

    /// <summary>
    /// Subscribers are notified while m_currentPuzzleActive still points at the puzzle. Only then
    /// is it cleared and the trigger shown again.
    /// </summary>
    public void PuzzleExitEvent()
    {
        //distribute event to the world objects so they know they must come back to it normal sate
        puzzleExitEvent?.Invoke();
        m_currentPuzzleActive = null;
        m_triggermanager.ShowCurrentTrigger(true);
    }

    /// <summary>
    /// Dispatches a graph's packet by its runtime type. The checks are independent ifs, so a packet
    /// matching several types is handled by each, and unknown types are ignored. Replies follow one
    /// of three styles: routing data that lets the target manager answer through
    /// EventFromGameToFlowDirector, callbacks on the packet that call SendGamePacketEventToPuzzle,
    /// or no reply at all.
    /// </summary>
    public void EventToFlowDirector(PacketEvent packetEvent) //cache method to manage the events for our gameplay
    {
        if (packetEvent.packet is EnemiesManager.EnemyManagerPacket enemyPacket)
        {            
            // Fresh routing data holds the original packet event and the reply method, so an
            // answer sent through that route reaches the graph named in packetEvent.
            enemyPacket.routingData = new TSManagerPacket.RoutingData();
            enemyPacket.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_enemiesManager.SendPacket(enemyPacket);
        }

        if (packetEvent.packet is ActorCinematic.Packet)
        {
            var cinematicPayload = (ActorCinematic.Packet)packetEvent.packet;
            // The cinematic manager gets a completion callback instead of routing data. The graph
            // hears back only when OnCinematicEnd is invoked.
            cinematicPayload.OnCinematicEnd = () =>
            {
                SendGamePacketEventToPuzzle(packetEvent);
            };
            m_cinematicManager.StartCinematicFromPacket(cinematicPayload);
        }

        if (packetEvent.packet is PlayerMovementManager.PlayerPacket movementPacket)
        {
            movementPacket.routingData = new TSManagerPacket.RoutingData();
            movementPacket.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_playerManager.SendPacket(movementPacket);
        }

        if (packetEvent.packet is CutSceneManager.CutSceneManagerPacket cutScenePacket)
        {
            cutScenePacket.routingData = new TSManagerPacket.RoutingData();
            cutScenePacket.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_cutSceneVideoManager.SendAsyncPackage(cutScenePacket);
        }

        if (packetEvent.packet is GameplayCameraManager.CameraManagerPacket)
        {
            var cameraPacket = (GameplayCameraManager.CameraManagerPacket)packetEvent.packet;
            cameraPacket.routingData = new TSManagerPacket.RoutingData();
            cameraPacket.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_cameraManager.SendPacket(cameraPacket);
        }

        if (packetEvent.packet is FlowDirector.Nodes.Gameplay.Player.Gameplay_Player_EnableModel.Packet)
        {
            var playerCommmand = (FlowDirector.Nodes.Gameplay.Player.Gameplay_Player_EnableModel.Packet)packetEvent.packet;
            var packet = new FlowDirector.Nodes.Gameplay.Player.Gameplay_Player_EnableModel.Packet();

            // Applied synchronously and answered at once. puzzleUID is looked up with the indexer
            // in m_puzzleDict or m_flowGraphs by graph type, so a missing key throws here instead
            // of being logged.
            m_playerManager.ShowPlayerMesh(playerCommmand.modelStateToSet);
            if (packetEvent.graphType == GraphType.FLOWDIRECTOR)
            {
                m_puzzleDict[packetEvent.puzzleUID].connector.ReceivedEventFromGame(packetEvent);
            }
            else
            {
                m_flowGraphs[packetEvent.puzzleUID].clonedGraph.connector.ReceivedEventFromGame(packetEvent);

            }
        }

        if (packetEvent.packet is GameplayMenuManager.MenuManagerPacket)
        {
            var menuPacket = (GameplayMenuManager.MenuManagerPacket)packetEvent.packet;
            menuPacket.routingData = new TSManagerPacket.RoutingData();
            menuPacket.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_menuManager.SendPacket(menuPacket);
        }

        if (packetEvent.packet is GameplayEntranceManager.GameplayDoorPacket)
        {
            var doorPayload = (GameplayEntranceManager.GameplayDoorPacket)packetEvent.packet;
            doorPayload.routingData = new TSManagerPacket.RoutingData();
            doorPayload.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_entranceManager.SendAsyncPacket(doorPayload);
        }

        // Conversation, grab-item and save packets can only reach the inner branches when they are
        // also OpenMenu packets. They complete through their own callbacks and pass a null menu
        // callback. Any other menu packet completes through the menu callback.
        if (packetEvent.packet is OpenMenu.Packet)
        {
            var menuPayload = (OpenMenu.Packet)packetEvent.packet;
            if (packetEvent.packet is ActorConversation.ConversationPacket)
            {
                var conversationCommand = (ActorConversation.ConversationPacket)packetEvent.packet;
                conversationCommand.OnConversationDone = () =>
                {
                    SendGamePacketEventToPuzzle(packetEvent);
                };
                m_menuManager.OpenMenuRefactor(menuPayload.menuState, menuPayload.Open, menuPayload, null);
            }
            else if (packetEvent.packet is MenuGrabItem.GrabItemPacket)
            {
                //hookup the complete event action so we know that the user action was done
                var grabItemPacket = (MenuGrabItem.GrabItemPacket)packetEvent.packet;
                grabItemPacket.OnUserGetItem = () =>
                {
                    SendGamePacketEventToPuzzle(packetEvent);
                };
                m_menuManager.OpenMenuRefactor(menuPayload.menuState, menuPayload.Open, grabItemPacket, null);
            }
            else if (packetEvent.packet is OpenSaveMenuPacket)
            {
                var packet = (OpenSaveMenuPacket)packetEvent.packet;

                // Each outcome sets its own response flag on the packet before replying, so the
                // graph reads accept or cancel from the packet it sent.
                packet.OnUserSaveOK = () =>
                {
                    //hookup the complete event action so we know that the user action was done
                    packet.responseUserAccept = true;
                    SendGamePacketEventToPuzzle(packetEvent);
                };

                packet.OnUserSaveCancel = () =>
                {
                    packet.responseUserCancel = true;
                    SendGamePacketEventToPuzzle(packetEvent);
                };

                m_menuManager.OpenMenuRefactor(menuPayload.menuState, menuPayload.Open, packet, null);

            }
            else
            {
                m_menuManager.OpenMenuRefactor(menuPayload.menuState, menuPayload.Open, menuPayload, () =>
                {
                    SendGamePacketEventToPuzzle(packetEvent);
                });
            }
        }

        if (packetEvent.packet is FlowDirector.Nodes.Gameplay.DataManager.InventoryManagement_RemoveSaveItem.Packet)
        {
            var item = (InventoryManagement_RemoveSaveItem.Packet)packetEvent.packet;
            if (item.eventTriggered == InventoryManagement_RemoveSaveItem.Packet.EventType.AddItemToInventory)
            {
                // The completion reply sends the packetEvent carrying the newly built packet, so
                // the graph receives the status and save data.
                m_sceneManager.AddItemToInventory(item.itemID, (bool b, CollectableSaveData saveData) =>
                {
                    InventoryManagement_RemoveSaveItem.Packet packet = new FlowDirector.Nodes.Gameplay.DataManager.InventoryManagement_RemoveSaveItem.Packet();
                    packet.eventTriggered = InventoryManagement_RemoveSaveItem.Packet.EventType.AddItemToInventory;
                    packet.status = b;
                    packet.savedData = saveData;
                    packetEvent.packet = packet;
                    SendGamePacketEventToPuzzle(packetEvent);
                });

            }
            else if (item.eventTriggered == InventoryManagement_RemoveSaveItem.Packet.EventType.RemoveItemFromInventory)
            {
                // Removes one unit of the item, by GUID, synchronously. It replies at once with a
                // new packet that carries only the removal status and replaces the original packet
                // in packetEvent.
                var removeStatus = m_sceneManager.RemoveItemFromInventory(item.itemGUID, 1, false);

                InventoryManagement_RemoveSaveItem.Packet packet = new FlowDirector.Nodes.Gameplay.DataManager.InventoryManagement_RemoveSaveItem.Packet();
                packet.eventTriggered = InventoryManagement_RemoveSaveItem.Packet.EventType.RemoveItemFromInventory;
                packet.status = removeStatus;
                packetEvent.packet = packet;
                SendGamePacketEventToPuzzle(packetEvent);
            }
        }

        // Entrance, trophy and hintable packets send no reply back to the graph.
        if (packetEvent.packet is GameplayEntranceManager.Packet)
        {
            var entrancePacket = (GameplayEntranceManager.Packet)packetEvent.packet;
            m_entranceManager.IncomingPacket(entrancePacket);
        }

        if (packetEvent.packet is PlaySFX.SFXPacket)
        {
            var sfxPacket = (PlaySFX.SFXPacket)packetEvent.packet;
            
            // Non-locational sounds reply when the PlaySFX callback fires. For monolithic sounds,
            // the monolithic call carries no callback, so completion comes from the PlaySFX call
            // that follows it.
            if (!sfxPacket.isLocational)
            {
                if (sfxPacket.isMonolithic)
                {
                    m_menuManager.m_sfxManager.PlayMonolithicSFX(sfxPacket.MonolithicID, sfxPacket.SFXId, 1, sfxPacket.shouldLoop, 1, GlobalSFXManager.SoundChannels.Default);
                    m_menuManager.m_sfxManager.PlaySFX(sfxPacket.SFXId, 0, 1, () =>
                    {
                        SendGamePacketEventToPuzzle(packetEvent);
                    });
                }
                else
                {
                    m_menuManager.m_sfxManager.PlaySFX(sfxPacket.SFXId, 1, 1, () =>
                    {
                        SendGamePacketEventToPuzzle(packetEvent);
                    });
                }

            }
            else
            {
                // Locational sounds are not played here. The packet gets an action that plays the
                // sound at the object passed to it and is sent to the scene actor named by
                // actorID; flow graphs address that actor through their instance UID. This branch
                // sends no reply to the graph.
                if (packetEvent.graphType == GraphType.FLOWGRAPH)
                {
                    sfxPacket.PlaySFXAction = (go) =>
                    {
                        m_menuManager.m_sfxManager.PlaySFXWithLocation(sfxPacket.SFXId, go, 1, false, 1);
                    };

                    //we need to send the event manually to the actor
                    SendActorEventToScene(packetEvent.puzzleUID, sfxPacket.actorID, sfxPacket);
                }
                else
                {
                    sfxPacket.PlaySFXAction = (go) =>
                    {
                        m_menuManager.m_sfxManager.PlaySFXWithLocation(sfxPacket.SFXId, go, 1, false, 1);
                    };

                    //we need to send the event manually to the actor
                    SendActorEventToScene(sfxPacket.actorID, sfxPacket);
                }
            }
        }

        if (packetEvent.packet is DisableHintable.DisableHintablePacket) 
        {
            var hintablePacket = (DisableHintable.DisableHintablePacket)packetEvent.packet;

            // Sent only when a trigger UID is set, and that UID is used as the actor ID in the
            // scene.
            if (!string.IsNullOrEmpty(hintablePacket.triggerUID))
            {
                SendActorEventToScene(hintablePacket.triggerUID, hintablePacket);
            }
        }

        if (packetEvent.packet is UserDataManager.UserDataManagerPacket)
        {
            var userPacket = (UserDataManager.UserDataManagerPacket)packetEvent.packet;
            userPacket.routingData = new TSManagerPacket.RoutingData();
            userPacket.routingData.SetupRoute(packetEvent, EventFromGameToFlowDirector);
            m_userDataManager.SendPacket(userPacket);
        }

        if (packetEvent.packet is TrophyManager.Packet)
        {
            var trophyPacket = (TrophyManager.Packet)packetEvent.packet;
            m_trophyManager.ManageInputPackage(trophyPacket);
        }
    }

    //setup a survey of this flow to each manager so we can manage async calls
    public void EventFromGameToFlowDirector(PacketEvent packetEvent)
    {
        // Reply entry point handed to managers through routing data. It discards the delivery
        // result.
        SendGamePacketEventToPuzzle(packetEvent);
    }

    /// <summary>
    /// Routes a reply back by graph type. FLOWDIRECTOR looks puzzleUID up in m_puzzleDict, and
    /// FLOWGRAPH looks it up in m_flowGraphs as an instance UID. Returns true when delivered, false
    /// with a logged error when the key is unknown, and false silently for NONE.
    /// </summary>
    private bool SendGamePacketEventToPuzzle(PacketEvent packetEvent)
    {
        var puzzleUID = packetEvent.puzzleUID;
        //diferenciate if the event is send to a puzzle or a flow graph, this must be this easy to integrate a scenefd on any fg
        if (packetEvent.graphType == GraphType.FLOWDIRECTOR)
        {
            if (m_puzzleDict.ContainsKey(puzzleUID))
            {
                m_puzzleDict[packetEvent.puzzleUID].connector.ReceivedEventFromGame(packetEvent);
                return true;
            }
            else
            {
                Debug.LogError("No puzzle on puzzleDict with uid:" + puzzleUID);
                return false;
            }
        }
        else if (packetEvent.graphType == GraphType.FLOWGRAPH)
        {
            if (m_flowGraphs.ContainsKey(puzzleUID))
            {
                m_flowGraphs[puzzleUID].clonedGraph.connector.ReceivedEventFromGame(packetEvent);
                return true;
            }
            else
            {
                Debug.LogError("No puzzle on m_flowGraphs with uid:" + puzzleUID);
                return false;
            }
        }

        return false;

    }

    //SetUpManagerEvents
    public void SceneSetupEvent()
    {
        // Called at the end of OnSceneEnter. Flow graphs are reached through their cloned graph,
        // as in every other flow graph delivery.
        if (m_puzzleDict != null)
        {
            foreach (var item in m_puzzleDict)
            {
                item.Value?.connector.TriggerSceneSetupEvent();
            }
        }

        if (m_flowGraphs != null)
        {
            foreach (var item in m_flowGraphs)
            {
                item.Value?.clonedGraph.connector.TriggerSceneSetupEvent();
            }
        }
    }

    /// <summary>
    /// Sends user input only to the active puzzle. Nothing happens when no puzzle is active or its
    /// graph is null.
    /// </summary>
    public void TriggerUserActionOnCurrentPuzzle(UserInputManager.UserAction userAction, object payload)
    {
        if (m_currentPuzzleActive == null)
            return;

        m_currentPuzzleActive.GetGraph()?.TriggerUserInputEvent(userAction, payload);
    }

    /// <summary>
    /// Only menu action packets are forwarded, and only to MenuEvents nodes in the active puzzle.
    /// Other actions, and the case with no active puzzle, do nothing.
    /// </summary>
    public void TriggerGameActionOnCurrentActivePuzzle(object gameAction)
    {
        if (gameAction is GameplayMenuManager.MenuManagerActionPacket)
        {
            m_currentPuzzleActive?.GetGraph().SendGameEventToNodesByNodeType(typeof(MenuEvents), gameAction);
        }
    }

    /// <summary>
    /// Only enemy action packets are forwarded, to EnemiesEvents nodes in every flow-director
    /// puzzle. Flow graphs do not receive them.
    /// </summary>
    public void TriggerGameActionOnAllPuzzles(object gameAction)
    {
        if (gameAction is EnemiesManager.EnemiesManagerActionPacket)
        {
            if (m_puzzleDict == null)
                return;

            foreach (var item in m_puzzleDict)
            {
                item.Value?.connector.SendGameEventToNodesByNodeType(typeof(EnemiesEvents), gameAction);
            }
        }
    }

    /// <summary>
    /// Null outside a loaded scene, since OnSceneEnter creates it and OnSceneExit drops it.
    /// </summary>
    public FlowDirectorDataManager flowDirectorData { get { return m_FDDataManager; } }

    /// <summary>
    /// The menu manager always gets the new input state. The scene manager's global inputs change
    /// only when blockGlobalInputs is true, and then to the same value.
    /// </summary>
    public void SetInputs(bool enabledInputs, bool blockGlobalInputs)
    {
        var packet = new GameplayMenuManager.SetInputs();
        packet.setTo = enabledInputs;
        m_menuManager.SendPacket(packet);

        if (blockGlobalInputs)
        {
            m_sceneManager.SetInputs(packet.setTo);
        }
    }

    /// <summary>
    /// Synchronous counterpart of EventToFlowDirector: the answer is returned directly instead of
    /// routed back. Checks run in order and the first match wins; any other packet type returns
    /// null.
    /// </summary>
    public object SendQueryFromPuzzleToGame(object packetEvent)
    {
        if (packetEvent is UserDataManager.UserDataManagerPacket)
        {
            return m_userDataManager.SendPacketQuery((UserDataManager.UserDataManagerPacket)packetEvent);
        }
        else if (packetEvent is GameplayEntranceManager.GameplayEntranceManagerPacketSync)
        {
            return m_entranceManager.SendSyncPacket((GameplayEntranceManager.GameplayEntranceManagerPacketSync)packetEvent);
        }
        else if (packetEvent is EnemiesManager.EnemyManagerPacket)
        {
            Debug.Log("SendQueryFromPuzzleToGame - enemypacket");
            return m_enemiesManager.SendPacketSync((EnemiesManager.EnemyManagerPacket)packetEvent);
        }

        return null;
    }

    /// <summary>
    /// Synchronous actor query through the scene flow director, returning the reply packet it
    /// produces.
    /// </summary>
    public SceneActorPacketSync SendEnventToSceneActorSync(SceneActorPacketSync actorPacketSync)
    {
        return m_sceneFlowDirector.SendEventToActorSync(actorPacketSync);
    }
}
