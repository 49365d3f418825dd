/*
 * Holds one scene's actors and child flow graphs and sits between FlowDirectorManager and them.
 * SetupManager must run first: it fills sceneID if empty, binds each actor to this director, and
 * collects the child SceneFlowGraphs, calling Setup on each and indexing it by the instance uid
 * that Setup generates. Outbound events go to FlowDirectorManager.EventFromSceneDirector with
 * either the scene id or a graph instance uid, plus a flag telling which. Inbound events go
 * straight to a scene actor or, by instance uid, to the matching graph; the sync variant chooses
 * by the packet's graphType and returns the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlowDirector.Graph;
using UnityEngine;
using Abstract.SerializableCollection;

public class SceneFlowDirector: MonoBehaviour
{

    /// <summary>
    /// Sender id for events from scene actors. SetupManager overwrites it only when it is empty.
    /// </summary>
    public string sceneID;

    /// <summary>
    /// Key: uid in scene
    /// Value: reference to the actor in the scene
    /// </summary>
    public DictionaryStringSceneFlowActor m_sceneActors = new DictionaryStringSceneFlowActor();
    
    private FlowDirectorManager m_flowDirectorManager;
    private List<SceneFlowGraph> sceneFlowGraphs = new List<SceneFlowGraph>();
    
    /// <summary>
    /// Cached by SceneInstance and cleared in OnDestroy, so a later scene's director is looked up
    /// again.
    /// </summary>
    protected static SceneFlowDirector sceneInstance;
    /// <summary>
    /// Keyed by each graph's instanceUID, as assigned in SetupManager.
    /// </summary>
    private Dictionary<string, SceneFlowGraph> sceneFlowGraphDictionary = new Dictionary<string, SceneFlowGraph>();

    private void OnDestroy()
    {
        m_flowDirectorManager = null;
        sceneInstance = null;
        m_sceneActors?.Clear();
        m_sceneActors = null;
        sceneFlowGraphs?.Clear();
        sceneFlowGraphs = null;
        sceneFlowGraphDictionary?.Clear();
        sceneFlowGraphDictionary = null;
    }
    
    public void SetupManager(FlowDirectorManager flowDirectorManager,string currID)
    {
        if (string.IsNullOrEmpty(sceneID))
        {
            sceneID = currID;
        }
        m_flowDirectorManager = flowDirectorManager;
        foreach (var pair in m_sceneActors)
        {
            pair.Value?.SetActor(this, null);
        }

        // Without includeInactive, graphs on inactive child objects are skipped and never set up.
        SceneFlowGraph[] sceneFlowGraphs = transform.GetComponentsInChildren<SceneFlowGraph>();
        this.sceneFlowGraphs = sceneFlowGraphs.ToList();
        foreach (SceneFlowGraph flowGraph in sceneFlowGraphs)
        {
            flowGraph.Setup(this);
            // Setup must run before this Add, because Setup generates the instanceUID used as the
            // key.
            sceneFlowGraphDictionary.Add(flowGraph.instanceUID, flowGraph);
        }
    }

    /// <summary>
    /// Returns the actor's id only when that id is registered and the stored actor has the same
    /// refName. Otherwise, for example when the id points to an actor with a different refName, it
    /// returns an empty string.
    /// </summary>
    public string GetRegisteredActor(SceneFlowActor flowActor)
    {
        if (!String.IsNullOrEmpty(flowActor.id) && m_sceneActors.ContainsKey(flowActor.id) && String.Equals(m_sceneActors[flowActor.id].refName, flowActor.refName))
        {
            return flowActor.id;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Lazy lookup: the cached instance, else the first one found in loaded scenes, else a new
    /// GameObject named [SceneFlowDirector] carrying this component.
    /// </summary>
    public static SceneFlowDirector SceneInstance()
    {
        if (sceneInstance == null)
        {
            sceneInstance = (SceneFlowDirector)FindObjectOfType(typeof(SceneFlowDirector));
            if (sceneInstance == null)
            {
                GameObject sceneFlowManager =
                    new GameObject("[SceneFlowDirector]", typeof(SceneFlowDirector));
                sceneInstance = sceneFlowManager.GetComponent<SceneFlowDirector>();
            }
        }

        return sceneInstance;
    }

    public string RegisterActor(SceneFlowActor flowActor)
    {
        return null;
    }

    private string InternalRegisterActor(SceneFlowActor flowActor)
    {
        return null;
    }

    public string GetUID(SceneFlowActor sceneFlowActor)
    {
        return string.Empty;
    }

    public void UnregisterActor(string sceneFlowActorUID)
    {
    }

    /// <summary>
    /// Scene-actor path: sends under sceneID with the flag false.
    /// </summary>
    public void SendEventToDirector(string actorID, object payload = null)
    {
        m_flowDirectorManager.EventFromSceneDirector(sceneID, actorID, payload, false);
    }

    /// <summary>
    /// Graph path used by SceneFlowGraph.SendEventToDirector: sends under the graph instance uid
    /// with the flag true.
    /// </summary>
    public void SendEventToDirector(string instanceUid, string externalActor, object payload)
    {
        m_flowDirectorManager.EventFromSceneDirector(instanceUid, externalActor, payload, true);
    }

    /// <summary>
    /// A null id, an unknown id or a null stored actor drops the event without logging.
    /// </summary>
    public void SendEventToActor(string actorID, object payload = null)
    {
        if (actorID == null)
        {
            return;
        }
        if (m_sceneActors.ContainsKey(actorID) && m_sceneActors[actorID] != null)
        {
            m_sceneActors[actorID].ReceivedEventFromDirector(payload);
        }
    }

    /// <summary>
    /// An unknown instance uid is logged at normal level and the event dropped.
    /// </summary>
    public void SendEventToActor(string instanceUid, string actorUid, object payload)
    {
        if (!sceneFlowGraphDictionary.ContainsKey(instanceUid))
        {
            Debug.Log("Flow graph don't exist instanceuid: " + instanceUid);
            return;
        }

        sceneFlowGraphDictionary[instanceUid].SendEventToActor(actorUid, payload);
    }

    /// <summary>
    /// Returns the list built in SetupManager itself, so changes by callers affect this director.
    /// </summary>
    public List<SceneFlowGraph> GetUsedFlowGraphs()
    {
        return sceneFlowGraphs;
    }

    /// <summary>
    /// FLOWDIRECTOR packets go to a scene actor by actorUID. FLOWGRAPH packets go to the graph
    /// keyed by senderGraphUID, which translates actorUID through its own map. Any miss logs an
    /// error and returns null.
    /// </summary>
    public SceneActorPacketSync SendEventToActorSync(SceneActorPacketSync actorPacketSync)
    {
        if (actorPacketSync.graphType == FlowDirectorManager.GraphType.FLOWDIRECTOR)
        {
            if (m_sceneActors.ContainsKey(actorPacketSync.actorUID))
            {
                return m_sceneActors[actorPacketSync.actorUID]
                    .ReceivedEventFromDirectorSync(actorPacketSync);
            }
            else
            {
                Debug.LogError("Actor not found, can't send package");
            }
        }
        else if (actorPacketSync.graphType == FlowDirectorManager.GraphType.FLOWGRAPH)
        {
            if (sceneFlowGraphDictionary.ContainsKey(actorPacketSync.senderGraphUID))
            {
                return sceneFlowGraphDictionary[actorPacketSync.senderGraphUID]
                    ?.SendEventToActorSync(actorPacketSync);
            }
            else
            {
                Debug.LogError("Graph not found, cant send package");
            }
        }
        else
        {
            Debug.LogError("can read this type of graphs");
        }

        return null;
    }
    
}
