/*
 * Keeps the lookup tables that route events between one node graph and the FlowDirectorManager it
 * runs under. In the editor, AddNode, RemoveNode and the Update...UsedByNode methods keep the
 * serialized maps keyed by node uid current: node to actor, node to puzzle data, and node to
 * external data. At play time OnPlayStartSetup stores the manager and the optional flow-graph
 * data. It then inverts those maps into node lists per actor uid or per data uid and subscribes to
 * data changes for those uids. Incoming actor events, game packets and data changes are dispatched
 * to the matching FD_BaseNode instances, while outgoing events pass through InOutFilterPackages,
 * which may change input state, before reaching the manager. When isFlowGraph is set, actor uids
 * are translated through flowGraphActorTranslation on the way in and through its inverse on the
 * way out, and instanceGUID is sent in place of puzzleID.
 */
using Abstract.SerializableCollection;
using FlowDirector;
using FlowDirector.Data;
using FlowDirector.Graph;
using FlowDirector.Nodes;
using static FlowDirector.Nodes.ActorController.ActorAnimator;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.UserActions;
using FlowDirector.Nodes.Internal;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XNode;
using static FlowDirectorManager;

namespace FlowDirector.Graph
{
    [Serializable]
    public class GraphConnector
    {
        /// <summary>
        /// Set true by TriggerPuzzleActiveEvent and false by PuzzleExitEvent.
        /// </summary>
        [NonSerialized]public bool isMainPuzzle = false;
        
        /// <summary>
        /// Is Flowgraph?
        /// </summary>
        public bool isFlowGraph;

        /// <summary>
        /// Guid for instances
        /// </summary>
        [NonSerialized] public string instanceGUID;
        /// <summary>
        /// Flowgraph data from db
        /// </summary>
        [NonSerialized] FlowDirectorUnityDB.FgConnectionConsolidated m_flowGraphData;
        
        /// <summary>
        /// Graph UID
        /// </summary>
        public string puzzleID;
        /// <summary>
        /// Scene where is loaded graph, stays empty on Flowdirector graphs
        /// </summary>
        public string puzzleSceneID;
        /// <summary>
        /// Actor list UID used on graph
        /// </summary>
        public List<string> ActorsUsed;
        /// <summary>
        /// All nodes ordered by uid
        /// </summary>
        public DictionaryStringNode NodeListByID;
        /// <summary>
        /// Actor uid user on node  - Dictionary<NodeUid, actorUid>
        /// </summary>
        public DictionaryString ActorsUsedByNode;
        /// <summary>
        /// Nodelist by actor uid
        /// </summary>
        [NonSerialized] 
        public Dictionary<string, List<Node>> NodesUsedByActors = null;
        
        /// <summary>
        /// Assigned in OnPlayStartSetup. Most outgoing methods dereference it without a null check,
        /// so they require setup to have run first; only SetInput and PuzzleDataGet tolerate it
        /// being missing.
        /// </summary>
        [NonSerialized] 
        public FlowDirectorManager m_connectedFlowDirector;
        
        /// <summary>
        /// Plain wrapper over m_enabledInputs; SetInput is the only writer in this class.
        /// </summary>
        [HideInInspector]
        public bool enabledInputs
        {
            get
            {
                return m_enabledInputs;
            }
            set
            {
                m_enabledInputs = value;
            }
        }

        /// <summary>
        /// Starts true, so inputs count as enabled until a SetInputs packet or a filtered packet
        /// turns them off.
        /// </summary>
        [NonSerialized]
        private bool m_enabledInputs = true;
        
        /// <summary>
        /// Todos los data del puzzle
        /// </summary>
        public DictionaryStringDataValue FlowData;
        public DictionaryStringNode FlowDataByNode;
        /// <summary>
        /// Data utilizada por nodo
        /// </summary>
        public DictionaryString PuzzleDataUsedByNode;
        /// <summary>
        /// Nodos escuchando la data [GuidDataListening, List<Node>]
        /// </summary>
        public Dictionary<string, List<Node>> NodesUsedByPuzzleData = null;
        
        /// <summary>
        /// External Data utilizada por nodo
        /// </summary>
        public DictionaryString ExternalPuzzleDataUsedByNode;
        /// <summary>
        /// Nodos escuchando la external data [GuidDataListening, List<Node>]
        /// </summary>
        public Dictionary<string, List<Node>> NodesUsedByExternalPuzzleData = null;

        public DictionaryString ExternalPuzzleData;

        public DictionaryStringNode ExternalPuzzleDataByNode;
        /// <summary>
        /// Flowgraph actors translated to FD 
        /// </summary>
        public DictionaryString flowGraphActorTranslation = null;
        /// <summary>
        /// Flowgraph actors translated to FD  INVERTED
        /// </summary>
        public Dictionary<string, string> flowGraphActorTranslationInverted = null;

        /// <summary>
        /// A null node is rejected before the map is created. A duplicate uid is logged and
        /// ignored, so the first node registered under a uid is kept.
        /// </summary>
        public void AddNode(string uid, Node node)
        {
            if (node == null)
            {
                Debug.LogError("Cant add null node");
                return;
            }
            if (NodeListByID == null)
                NodeListByID = new DictionaryStringNode();
            if (!NodeListByID.ContainsKey(uid))
                NodeListByID.Add(uid, node);
            else
                Debug.LogError("node Already Exist");
        }

        /// <summary>
        /// Besides the node itself, this drops the node's entries from the actor, data and external
        /// data maps. It does not rebuild the NodesUsedBy* indexes; those are refreshed on the next
        /// Update...UsedByNode call or OnPlayStartSetup.
        /// </summary>
        public void RemoveNode(string uid)
        {
            if (NodeListByID == null)
                NodeListByID = new DictionaryStringNode();
            if (!NodeListByID.ContainsKey(uid))
            {
                Debug.LogError("node don't exist");
                return;
            }

            NodeListByID.Remove(uid);
            if (ActorsUsedByNode != null)
                ActorsUsedByNode.Remove(uid);
            if (PuzzleDataUsedByNode != null)
                PuzzleDataUsedByNode.Remove(uid);
            if (ExternalPuzzleDataUsedByNode != null)
                ExternalPuzzleDataUsedByNode.Remove(uid);
        }

        /// <summary>
        /// Only registers newNode under newUid. Actor and data assignments stored under oldUid are
        /// not carried over to newUid.
        /// </summary>
        public void CopyNode(string oldUid, string newUid, Node newNode)
        {
            AddNode(newUid, newNode);
        }

        /// <summary>
        /// Each collection is cleared before the field is nulled. A connector made by Clone shares
        /// these same collection objects, except NodeListByID, so clearing here also empties them
        /// for the connector it was cloned from.
        /// </summary>
        public void Destroy()
        {
            instanceGUID = null;
            m_flowGraphData = null;
            puzzleID = null;
            puzzleSceneID = null;

            ActorsUsed?.Clear();
            ActorsUsed = null;
            NodeListByID?.Clear();
            NodeListByID = null;
            ActorsUsedByNode?.Clear();
            ActorsUsedByNode = null;
            NodesUsedByActors?.Clear();
            NodesUsedByActors = null;
            m_connectedFlowDirector = null;
            FlowData?.Clear();
            FlowData = null;
            FlowDataByNode?.Clear();
            FlowDataByNode = null;
            PuzzleDataUsedByNode?.Clear();
            PuzzleDataUsedByNode = null;
            NodesUsedByPuzzleData?.Clear();
            NodesUsedByPuzzleData = null;
            ExternalPuzzleDataUsedByNode?.Clear();
            ExternalPuzzleDataUsedByNode = null;
            NodesUsedByExternalPuzzleData?.Clear();
            NodesUsedByExternalPuzzleData = null;
            ExternalPuzzleData?.Clear();
            ExternalPuzzleData = null;
            flowGraphActorTranslation?.Clear();
            flowGraphActorTranslation = null;
            flowGraphActorTranslationInverted?.Clear();
            flowGraphActorTranslationInverted = null;
        }

        /// <summary>
        /// Creates only the collections that are still null and keeps existing contents. The
        /// external data maps are not created here.
        /// </summary>
        public void PuzzleSetData(string puzzleUid, string sceneUid, string puzzleName)
        {
            puzzleID = puzzleUid;
            puzzleSceneID = sceneUid;

            if (ActorsUsed == null)
                ActorsUsed = new List<string>();

            if (NodeListByID == null)
                NodeListByID = new DictionaryStringNode();

            if (ActorsUsedByNode == null)
                ActorsUsedByNode = new DictionaryString();

            if (PuzzleDataUsedByNode == null)
                PuzzleDataUsedByNode = new DictionaryString();
        }

        #region Inspector Managemnt
        /// <summary>
        /// Get actor used on node
        /// </summary>
        /// <param name="nodeUid"></param>
        /// <returns></returns>
        public string GetActorUsedOnNode(string nodeUid)
        {
            // ActorsUsedByNode must already exist, because this method does not create it. A node
            // with no actor yields an empty string.
            if (ActorsUsedByNode.ContainsKey(nodeUid))
                return ActorsUsedByNode[nodeUid];
            return String.Empty;
        }
        /// <summary>
        /// Update and add actor names on node
        /// </summary>
        /// <param name="nodeUid"></param>
        /// <param name="actorUid"></param>
        public void UpdateActorUsedOnNode(string nodeUid, string actorUid)
        {
            // An empty or null actorUid removes the node's assignment. For example, "n1" set to
            // "a" and then to "" leaves no entry for "n1". Every change rebuilds the whole actor
            // index.
            Debug.Log(nodeUid + " - " + actorUid);
            if (ActorsUsedByNode == null)
                ActorsUsedByNode = new DictionaryString();

            if (!ActorsUsedByNode.ContainsKey(nodeUid))
            {
                if (!string.IsNullOrEmpty(actorUid))
                    ActorsUsedByNode.Add(nodeUid, actorUid);
            }
            else
            {
                if (!string.IsNullOrEmpty(actorUid))
                    ActorsUsedByNode[nodeUid] = actorUid;
                else
                    ActorsUsedByNode.Remove(nodeUid);
            }
            BuildNodesUsedByActors();
        }

        public void TriggerUpdate()
        {
        }

        #endregion

        #region FlowDirectorManager Events
        /// <summary>
        /// Actor trigger an event for nodes
        /// </summary>
        /// <param name="actorId"></param>
        /// <param name="obj"></param>
        public void TriggerActorEvent(string actorId, object obj)
        {
            // The "in" filter runs before dispatch, so input-toggling packets take effect even
            // when no node listens to this actor. Every listed node is cast to FD_BaseNode, and
            // any other node type would throw.
            InOutFilterPackages("in", obj);
            
            if (NodesUsedByActors != null && NodesUsedByActors.ContainsKey(actorId))
                foreach (var n in NodesUsedByActors[actorId])
                {
                    ((FD_BaseNode)n).OnExternalActorEvent(actorId, obj);
                }
        }
        /// <summary>
        /// Setup on play
        /// </summary>
        public void OnPlayStartSetup(FlowDirectorManager flowDirectorManager, FlowDirectorUnityDB.FgConnectionConsolidated flowGraphData = null)
        {
            // The order below matters. isFlowGraph must be set before BuildNodesUsedByActors,
            // which builds the inverted translation. Both data indexes and the manager reference
            // must exist before ConnectPuzzleDataListeners reads them. Without flowGraphData,
            // isFlowGraph keeps its serialized value.
            m_connectedFlowDirector = flowDirectorManager;
            if (flowGraphData != null)
            {
                isFlowGraph = true;
                m_flowGraphData = flowGraphData;
                instanceGUID = flowGraphData.intanceUID;
            }

            BuildNodesUsedByActors();
            BuildNodesUsedByPuzzleData();
            BuildNodesUsedByExternalPuzzleData();
            ConnectPuzzleDataListeners();
        }

        /// <summary>
        /// Build Nodes used by actors
        /// </summary>
        public void BuildNodesUsedByActors()
        {
            // Replaces the index on every call. For example, {n1:a, n2:a, n3:b} becomes
            // {a:[n1,n2], b:[n3]}. ActorsUsedByNode and NodeListByID must be non-null.
            NodesUsedByActors = new Dictionary<string, List<Node>>();
            foreach (var item in ActorsUsedByNode)
            {
                string nodeUid = item.Key;
                string actorUid = item.Value;
                // For an actor's first node, a node missing from NodeListByID is logged and
                // skipped, and the actor gets no entry yet; a later node with the same actor then
                // creates it. Later missing nodes are skipped without a log.
                if (!NodesUsedByActors.ContainsKey(actorUid))
                {
                    List<Node> nodes = new List<Node>();
                    //get node and add
                    if (!NodeListByID.ContainsKey(nodeUid))
                    {
                        Debug.LogError("OnPuzzle: " + puzzleID + " actor: " + actorUid + " is not assigned or lost");
                        continue;
                    }
                    Node node = NodeListByID[nodeUid];
                    nodes.Add(node);
                    NodesUsedByActors.Add(actorUid, nodes);
                }
                else
                {
                    var nodesContainers = NodesUsedByActors[actorUid];
                    if (NodeListByID.ContainsKey(nodeUid))
                    {
                        Node nodeContainer = NodeListByID[nodeUid];
                        nodesContainers.Add(nodeContainer);
                    }
                }
            }

            // Add throws on a duplicate key, so every translated value in
            // flowGraphActorTranslation must be distinct. The map must also be non-null whenever
            // isFlowGraph is set.
            if (isFlowGraph)
            {
                DictionaryString translatedDictionaryInverted = new DictionaryString();
                
                foreach (var item in flowGraphActorTranslation)
                {
                    translatedDictionaryInverted.Add(item.Value, item.Key);
                }

                flowGraphActorTranslationInverted = translatedDictionaryInverted;

            }
        }
        /// <summary>
        /// Control user inputs
        /// </summary>
        /// <param name="setEnabled"></param>
        /// <param name="blockGlobalInputs"></param>
        private void SetInput(bool setEnabled, bool blockGlobalInputs)
        {
            // Stores the state locally first. When no manager is connected, the change is only
            // recorded here.
            enabledInputs = setEnabled;
            m_connectedFlowDirector?.SetInputs(enabledInputs, blockGlobalInputs);
        }
        #endregion

        #region  FlowDirectorManager Play mode Controlls - Graph talk
        /// <summary>
        /// Actor event to external Objects
        /// </summary>
        /// <param name="actorId"></param>
        /// <param name="payload"></param>
        public void SendEventToExternalActor(string actorId, object payload)
        {
            // In flow-graph mode the indexer throws when actorId has no inverse translation. The
            // instance uid is sent along so the scene can scope the actor lookup to this graph
            // instance.
            InOutFilterPackages("out", payload);


            if (isFlowGraph)
            {
                //translate Actor Id
                string translatedActorId = flowGraphActorTranslationInverted[actorId];

                m_connectedFlowDirector.SendActorEventToScene(m_flowGraphData.intanceUID, translatedActorId, payload);
                return;
            }
            m_connectedFlowDirector.SendActorEventToScene(actorId, payload);
        }
        /// <summary>
        /// Graph event to scene
        /// </summary>
        /// <param name="node"></param>
        /// <param name="pk"></param>
        public void SendEventToGame(string node, object pk)
        {
            // The packet is built before the SetInputs check, but a SetInputs packet is consumed
            // locally. It changes input state and is neither filtered nor forwarded to the
            // manager.
            PacketEvent newEvent = new PacketEvent();
            newEvent.packet = pk;
            newEvent.nodeUID = node;
            newEvent.puzzleUID = puzzleID;
            newEvent.graphType = GraphType.FLOWDIRECTOR;

            if (isFlowGraph)
            {
                newEvent.puzzleUID = instanceGUID;
                newEvent.graphType = GraphType.FLOWGRAPH;
            }

            if (pk is SetInputs.Packet rt)
            {
                SetInput(rt.toSet, rt.BlockGlobalInputs);
                return;
            }
            InOutFilterPackages("out", pk);
             
            m_connectedFlowDirector.EventToFlowDirector(newEvent);
        }

        /// <summary>
        /// Event triggered from game
        /// </summary>
        /// <param name="packetEvent"></param>
        public void ReceivedEventFromGame(PacketEvent packetEvent)
        {
            // A known node gets two callbacks in order: OnExternalActorEvent with an empty actor
            // id, then EventReceivedFromGame. An unknown uid is only logged.
            if (NodeListByID.ContainsKey(packetEvent.nodeUID))
            {
                ((FD_BaseNode)NodeListByID[packetEvent.nodeUID]).OnExternalActorEvent("", packetEvent.packet);
                ((FD_BaseNode)NodeListByID[packetEvent.nodeUID]).EventReceivedFromGame(packetEvent.packet);
                return;
            }
            Debug.Log("No node triggered");
        }

        /// <summary>
        /// Extra local in/out events to manage some features
        /// </summary>
        /// <param name="pk"></param>
        public void InOutFilterPackages(string direction, object pk)
        {
            // Two packet interfaces are recognised, and their false cases differ. For the first,
            // true calls SetInput(true, true) and false calls SetInput(false, false). For the
            // LeanTweenAnimator one, true calls SetInput(true, true) and false calls
            // SetInput(false, true). A null InputEnabled result changes nothing.
            if (pk is INodePacket_SetDirectorInput packet)
            {
                var valueSet = packet.InputEnabled();

                if (valueSet.HasValue)
                {
                    if (valueSet == true)
                    {
                        SetInput(true, true);
                    }
                    else if (valueSet == false)
                    {
                        SetInput(false, false);
                    }
                    else
                        Debug.Log("valueNotSet");
                }
            }
            // The first branch does not return, so a packet implementing both interfaces is
            // applied twice and this second setting is the one left in place.
            if (pk is FlowDirector.Nodes.ActorController.LeanTweenAnimator.INodePacket_SetDirectorInput packet2)
            {
                var valueSet = packet2.InputEnabled();

                if (valueSet.HasValue)
                {
                    if (valueSet == true)
                    {
                        SetInput(true, true);
                        return;
                    }
                    else if (valueSet == false)
                    {
                        SetInput(false, true);
                        return;
                    }
                    Debug.Log("valueNotSet");
                }
            }
        }

        #endregion


        #region FlowDirectorManager Incoming Events: Actor - Graph - Puzzle 
        /// <summary>
        /// Send activate event to graph
        /// </summary>
        public void TriggerPuzzleActiveEvent(string actorId = null)
        {
            // A flow-graph caller passes its own actor uid, which is mapped to the FlowDirector
            // uid the nodes use. An unknown uid is logged and replaced with an empty string, and
            // the activation is still broadcast.
            isMainPuzzle = true;
            
            PuzzleActivateEvent.PacketActivateEvent pk = new PuzzleActivateEvent.PacketActivateEvent();

            //localize actorId
            if (isFlowGraph && !string.IsNullOrEmpty(actorId))
            {
                if (!flowGraphActorTranslation.ContainsKey(actorId))
                { 
                    Debug.LogError("Not found translation for actor uid: "  + actorId + "  on puzzle " + m_flowGraphData.clonedGraph.name);
                    actorId = String.Empty;
                }
                else
                {
                    actorId = flowGraphActorTranslation[actorId];
                }
            }

            // Every FD_BaseNode is notified; nodes of other types are skipped by the as-cast.
            foreach (var node in NodeListByID)
            {
                (node.Value as FD_BaseNode)?.OnActivateEvent(actorId);
            }
        }
        /// <summary>
        /// Send user action event to graph
        /// </summary>
        /// <param name="userAction"></param>
        /// <param name="payload"></param>
        public void TriggerUserInputEvent(UserInputManager.UserAction userAction, object payload)
        {
            // The event object is created only when the first matching node is found, and that one
            // instance is shared by every Gameplay_UserActions_OnInputEvent node.
            Gameplay_UserActions_OnInputEvent.InputEvent ev = null;
            //pack event

            foreach (var nodePair in NodeListByID)
            {
                if (nodePair.Value is Gameplay_UserActions_OnInputEvent node)
                {
                    if (ev == null)
                    {
                        ev = new Gameplay_UserActions_OnInputEvent.InputEvent
                        {
                            userAction = userAction, payload = payload
                        };
                    }
                   
                    node.OnExternalActorEvent("", ev);

                }
            }
        }

        /// <summary>
        /// Event triggered when player exits from trigger section
        /// </summary>
        public void PuzzleExitEvent()
        {
            // Input is restored with SetInput(true, true) before the manager is told, so leaving a
            // puzzle does not leave input disabled.
            isMainPuzzle = false;

            //discard all inputs
            SetInput(true, true);

            m_connectedFlowDirector.PuzzleExitEvent();
        }
        #endregion

        #region FlowDirectorVariableManager
        /// <summary>
        /// Update Nodes Listeners of puzzle data
        /// </summary>
        /// <param name="nodeUid"></param>
        /// <param name="dataSelected"></param>
        public void UpdatePuzzleDataUsedByNode(string nodeUid, string dataSelected)
        {
            // Same rule as UpdateActorUsedOnNode: an empty selection removes the node's entry, and
            // every change rebuilds the data index.
            if (PuzzleDataUsedByNode == null)
                PuzzleDataUsedByNode = new DictionaryString();

            if (!PuzzleDataUsedByNode.ContainsKey(nodeUid))
            {
                if (!string.IsNullOrEmpty(dataSelected))
                    PuzzleDataUsedByNode.Add(nodeUid, dataSelected);
            }
            else
            {
                if (!string.IsNullOrEmpty(dataSelected))
                    PuzzleDataUsedByNode[nodeUid] = dataSelected;
                else
                    PuzzleDataUsedByNode.Remove(nodeUid);
            }
            BuildNodesUsedByPuzzleData();
        }

        /// <summary>
        /// Update Nodes Listeners of external data
        /// </summary>
        /// <param name="nodeUid"></param>
        /// <param name="dataSelected"></param>
        public void UpdateExternalPuzzleDataUsedByNode(string nodeUid, string dataSelected)
        {
            // Creates the external map on first use; OnPlayStartSetup needs it to exist.
            if (ExternalPuzzleDataUsedByNode == null)
                ExternalPuzzleDataUsedByNode = new DictionaryString();

            if (!ExternalPuzzleDataUsedByNode.ContainsKey(nodeUid))
            {
                if (!string.IsNullOrEmpty(dataSelected))
                    ExternalPuzzleDataUsedByNode.Add(nodeUid, dataSelected);
            }
            else
            {
                if (!string.IsNullOrEmpty(dataSelected))
                    ExternalPuzzleDataUsedByNode[nodeUid] = dataSelected;
                else
                    ExternalPuzzleDataUsedByNode.Remove(nodeUid);
            }
            BuildNodesUsedByExternalPuzzleData();
        }

        /// <summary>
        /// Build Nodes used by PuzzleData - Data vailability
        /// </summary>
        private void BuildNodesUsedByPuzzleData()
        {
            // Groups nodes by data uid. For example, {n1:d, n2:d, n3:e} becomes {d:[n1,n2],
            // e:[n3]}. PuzzleDataUsedByNode must be non-null.
            NodesUsedByPuzzleData = new Dictionary<string, List<Node>>();
            foreach (var item in PuzzleDataUsedByNode)
            {
                string nodeUid = item.Key;
                string dataUid = item.Value;
                if (!NodesUsedByPuzzleData.ContainsKey(dataUid))
                {
                    List<Node> nodes = new List<Node>();
                    // Unlike the actor build, a node uid missing from NodeListByID throws here.
                    // RemoveNode clears this map and ExternalPuzzleDataUsedByNode, so removed
                    // nodes are not looked up by either build.
                    Node node = NodeListByID[nodeUid];
                    nodes.Add(node);
                    NodesUsedByPuzzleData.Add(dataUid, nodes);
                }
                else
                {
                    var nodesContainers = NodesUsedByPuzzleData[dataUid];
                    Node nodeContainer = NodeListByID[nodeUid];
                    nodesContainers.Add(nodeContainer);
                }
            }
        }

        /// <summary>
        /// Build Nodes used by external PuzzleData - Data vailability
        /// </summary>
        private void BuildNodesUsedByExternalPuzzleData()
        {
            // Same grouping as the puzzle data build, with the same rule that every node uid must
            // be present in NodeListByID.
            NodesUsedByExternalPuzzleData = new Dictionary<string, List<Node>>();
            foreach (var item in ExternalPuzzleDataUsedByNode)
            {
                string nodeUid = item.Key;
                string dataUid = item.Value;
                if (!NodesUsedByExternalPuzzleData.ContainsKey(dataUid))
                {
                    List<Node> nodes = new List<Node>();
                    Node node = NodeListByID[nodeUid];
                    nodes.Add(node);
                    NodesUsedByExternalPuzzleData.Add(dataUid, nodes);
                }
                else
                {
                    var nodesContainers = NodesUsedByExternalPuzzleData[dataUid];
                    Node nodeContainer = NodeListByID[nodeUid];
                    nodesContainers.Add(nodeContainer);
                }
            }
        }

        /// <summary>
        /// Graph request puzzle data from game
        /// </summary>
        /// <param name="dataUid"></param>
        /// <returns></returns>
        public DataValue PuzzleDataGet(string dataUid)
        {
            // An empty uid is only warned about and is still passed to the data store.
            if (string.IsNullOrEmpty(dataUid))
                Debug.LogWarning("empty data uid");

            // Returns null instead of throwing when no manager or no data store is connected.
            if (!m_connectedFlowDirector || m_connectedFlowDirector.flowDirectorData == null)
                return null;

            return m_connectedFlowDirector.flowDirectorData.PuzzleDataGet(dataUid);
        }
        
        /// <summary>
        /// Graph update puzzle data on game
        /// </summary>
        /// <param name="dataUid"></param>
        /// <param name="value"></param>
        public void PuzzleDataSet(string dataUid, DataValue value)
        {
            // Unlike PuzzleDataGet, this has no null check and requires a connected manager with
            // data.
            m_connectedFlowDirector.flowDirectorData.PuzzleDataUpdate(dataUid, value);
        }

        /// <summary>
        /// Connect Listener of data used
        /// </summary>
        private void ConnectPuzzleDataListeners()
        {
            //Internal
            List<string> uidsListeningInternal = new List<string>();
            // The subscribed uids are collected when this runs. The callbacks read the current
            // indexes, so uids added to the indexes later are not subscribed.
            foreach (var item in NodesUsedByPuzzleData)
            {
                uidsListeningInternal.Add(item.Key);
            }
            m_connectedFlowDirector.flowDirectorData.SubscribeDataListener(uidsListeningInternal, PuzzleDataFromGameUpdated); //IGNORE warning

            //External
            List<string> uidsListeningExternal = new List<string>();
            foreach (var item in NodesUsedByExternalPuzzleData)
            {
                uidsListeningExternal.Add(item.Key);
            }
            m_connectedFlowDirector.flowDirectorData.SubscribeDataListener(uidsListeningExternal, ExternalPuzzleDataFromGameUpdated); //IGNORE warning
        }

        /// <summary>
        /// Puzzle data was updated
        /// </summary>
        /// <param name="dataUID"></param>
        /// <param name="dataValue"></param>
        private void PuzzleDataFromGameUpdated(string dataUID, DataValue dataValue)
        {
            // Every node listening to the uid gets the same value. An unknown uid is logged, not
            // thrown.
            if (NodesUsedByPuzzleData.ContainsKey(dataUID))
            {
                foreach (var node in NodesUsedByPuzzleData[dataUID])
                {
                    ((FD_BaseNode)node).OnPuzzleDataChangeEvent(dataUID, dataValue);
                }
            }
            else
                Debug.LogError("Wrong data listener connected (not fatal error)");
        }

        /// <summary>
        /// External Puzzle data was updated
        /// </summary>
        /// <param name="dataUID"></param>
        /// <param name="dataValue"></param>
        private void ExternalPuzzleDataFromGameUpdated(string dataUID, DataValue dataValue)
        {
            // Nodes receive external changes through the same OnPuzzleDataChangeEvent as internal
            // ones, so only the data uid tells them apart.
            if (NodesUsedByExternalPuzzleData.ContainsKey(dataUID))
            {
                foreach (var node in NodesUsedByExternalPuzzleData[dataUID])
                {
                    ((FD_BaseNode)node).OnPuzzleDataChangeEvent(dataUID, dataValue);
                }
            }
            else
                Debug.LogError("Wrong data listener connected (not fatal error)");
        }
        #endregion

        public void TriggerSceneSetupEvent()
        {
            // Each SceneSetupEvent node gets its own new packet, unlike TriggerUserInputEvent,
            // which shares one.
            foreach (var nodePair in NodeListByID)
            {
                if (nodePair.Value is SceneSetupEvent node)
                {
                    SceneSetupEvent.Packet ev = new SceneSetupEvent.Packet();
                    node.OnExternalActorEvent("", ev);
                }
            }
        }

        #region GameEvents from Game

        /// <summary>
        /// Send GameEvent to nodes
        /// </summary>
        /// <param name="gameAction"></param>
        public void SendGameEventToNodesByNodeType(Type type, object gameAction)
        {
            // The type must match exactly, so subclasses of type are not notified. Null nodes are
            // skipped by the null-conditional.
            foreach (var nodePair in NodeListByID)
            {
                if (nodePair.Value?.GetType() == type)
                {
                    ((FD_BaseNode)nodePair.Value).EventReceivedFromGame(gameAction);
                }
            }
        }
        public void SendPackageFromGameToNode()
        {

        }

        //Send packet to Flowdirector  getter actor
        public object SendQueryToGame(object pk)
        {
            // Returns whatever the manager's query returns, without changing it.
            return m_connectedFlowDirector.SendQueryFromPuzzleToGame(pk);
        }
        #endregion


        public bool ValidateGraph()
        {
            return false;
        }

        /// <summary>
        /// Mutates the caller's packet in place before forwarding it. senderGraphUID is
        /// instanceGUID in both modes, so outside flow-graph mode it holds whatever instanceGUID
        /// was last set to.
        /// </summary>
        public SceneActorPacketSync SendEnventToSceneActorSync(SceneActorPacketSync actorPacketSync, string uid)
        {
            //update packet with graph data
            actorPacketSync.senderGraphNodeUID = uid;
            actorPacketSync.senderGraphUID = instanceGUID;
            actorPacketSync.graphType = GraphType.FLOWDIRECTOR;

            // The inverse lookup throws when the packet's actor uid has no translation.
            if (isFlowGraph)
            {
                //translate Actor Id
                actorPacketSync.actorUID = flowGraphActorTranslationInverted[actorPacketSync.actorUID];
                actorPacketSync.graphType = GraphType.FLOWGRAPH;
            }

            return m_connectedFlowDirector.SendEnventToSceneActorSync(actorPacketSync);
        }

        #region LoadPatch
        /// <summary>
        /// MemberwiseClone is a shallow copy, so the clone shares every other collection and
        /// reference with this connector; only NodeListByID is replaced.
        /// </summary>
        public GraphConnector Clone(List<Node> graphClonedNodes)
        {
            var clone = this.MemberwiseClone() as GraphConnector;

            var cnodeList = new DictionaryStringNode();
            foreach (Node n in graphClonedNodes)
            {
                // Null entries are skipped, and a duplicate uid in the cloned list makes Add
                // throw.
                if (n)
                    cnodeList.Add(n.uid, n);
            }

            // For example, 5 original nodes and a cloned list of 5 with one null entry gives 4
            // entries, and null is returned.
            if (NodeListByID.Count != cnodeList.Count)
            {
                Debug.Log("Error clonning graphconnector");
                return null;
            }

            clone.NodeListByID = cnodeList;

            return clone;
        }
        #endregion


    }
}
