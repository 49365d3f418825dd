/*
 * Routes events between a director and the actors of one flow-graph instance in the scene. Setup,
 * which SceneFlowDirector.SetupManager calls for each child graph, gives the instance a fresh
 * GUID, binds every serialized actor to this graph and builds the reverse of the serialized
 * external-to-local map. Events from the director carry an external actor uid, which is translated
 * to the local key and delivered to the SceneFlowActor. Events from actors go the other way: they
 * are translated back to the external uid and forwarded with the instance uid.
 */
using System;
using System.Collections.Generic;
using FlowDirector.Graph;
using UnityEngine;
using Abstract.SerializableCollection;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

public class SceneFlowGraph: MonoBehaviour
{
    /// <summary>
    /// This param would be used to work with different flowGraph INSTANCES
    /// </summary>
    [HideInInspector] public string instanceUID;

    public string flowGraphDataUID;
    
    /// <summary>
    /// Key: actorUID (sotred in db)
    /// Value: graph node (stored in the graph)
    /// </summary>
    public DictionaryStringSceneFlowActor m_puzzleActors = new DictionaryStringSceneFlowActor();
    /// <summary>
    /// Serialized map from external actor uid to the local key in m_puzzleActors. Its values must
    /// be unique, because Setup adds each value as a key of the reverse map and Dictionary.Add
    /// throws on a duplicate.
    /// </summary>
    public DictionaryString m_puzzleActorsExternalToLocal = new DictionaryString();
    /// <summary>
    /// Not serialized and filled only by Setup, so SendEventToDirector finds no translations until
    /// Setup has run.
    /// </summary>
    private Dictionary<string, string> m_puzzleActorsLocalToExternal = new Dictionary<string, string>();

    private SceneFlowDirector sceneFlowDirector;
    private bool m_isValid;

    /// <summary>
    /// Empties the maps and drops the references so a destroyed component holds no actors or
    /// director. Methods called afterwards find null fields.
    /// </summary>
    private void OnDestroy()
    {
        instanceUID = null;
        flowGraphDataUID = null;
        m_puzzleActors?.Clear();
        m_puzzleActors = null;
        sceneFlowDirector = null;
        m_puzzleActorsExternalToLocal?.Clear();
        m_puzzleActorsExternalToLocal = null;
        m_puzzleActorsLocalToExternal?.Clear();
        m_puzzleActorsLocalToExternal = null;
    }
    
    public void Setup(SceneFlowDirector sceneFlowDirector)
    {
        // A new GUID on every Setup call, so the same object gets a different instance id each
        // time. SceneFlowDirector keys its graph dictionary by this value.
        instanceUID = Guid.NewGuid().ToString();
        
        this.sceneFlowDirector = sceneFlowDirector;
        foreach (var pair in m_puzzleActors)
        {
            pair.Value.SetActor(this, null);
        }

        // Setup is meant to run once per object, since a second run adds the same reverse keys
        // again and Add throws.
        m_puzzleActorsExternalToLocal.ForEach((keypair) =>
        {
            m_puzzleActorsLocalToExternal.Add(keypair.Value, keypair.Key);
        });
    }

    /// <summary>
    /// Execute this when a puzzle instance is created
    /// Use SceneFlowPlayer to start execution for this instance
    /// </summary>
    /// <param name="data"></param>
    public void Validate(FlowDirectorUnityDB.FgConnectionConsolidated data)
    {
    }

    /// <summary>
    /// Two-step lookup: external uid to local key, then local key to actor. A miss at either step
    /// logs an error and drops the event.
    /// </summary>
    public void SendEventToActor(string actorUid, object payload)
    {
        if (!m_puzzleActorsExternalToLocal.ContainsKey(actorUid))
        {
            Debug.LogError("External actor uid not set on SceneFlow Graph : " + actorUid);
            return;
        }

        string actorUidInLevel = m_puzzleActorsExternalToLocal[actorUid];
        if (!m_puzzleActors.ContainsKey(actorUidInLevel))
        {
            Debug.LogError("External actor don't have internal translation : "  + actorUid);
            return;
        }
        
        m_puzzleActors[actorUidInLevel].ReceivedEventFromDirector(payload);
    }

    /// <summary>
    /// Reverse path: the local actor id is translated to its external uid, then forwarded with
    /// instanceUID so the director can tell which graph instance sent it.
    /// </summary>
    public void SendEventToDirector(string id, object payload)
    {
        if (!m_puzzleActorsLocalToExternal.ContainsKey(id))
        {
            Debug.LogError("Internal actor don't have external translation : " + id);
            return;
        }

        string actorUid = m_puzzleActorsLocalToExternal[id];
        sceneFlowDirector.SendEventToDirector(instanceUID, actorUid, payload);
    }

    /// <summary>
    /// Same translation as SendEventToActor, but it returns the actor's reply packet, or null when
    /// either lookup fails.
    /// </summary>
    public SceneActorPacketSync SendEventToActorSync(SceneActorPacketSync actorPacketSync)
    {
        string actorUid = actorPacketSync.actorUID;
        if (!m_puzzleActorsExternalToLocal.ContainsKey(actorUid))
        {
            Debug.LogError("External actor uid not set on SceneFlow Graph : " + actorUid);
            return null;
        }

        string actorUidInLevel = m_puzzleActorsExternalToLocal[actorUid];
        if (!m_puzzleActors.ContainsKey(actorUidInLevel))
        {
            Debug.LogError("External actor don't have internal translation : " +  actorUid);
            return null;
        }

        return m_puzzleActors[actorUidInLevel].ReceivedEventFromDirectorSync(actorPacketSync);
    }
}

namespace FlowDirector.Graph
{
    /// <summary>
    /// Same list-backed serialization scheme as DictionaryString, with SceneFlowActor values, so
    /// actor references assigned in the editor persist with the scene.
    /// </summary>
    [Serializable]
    public class DictionaryStringSceneFlowActor : Dictionary<string, SceneFlowActor>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<string> keys = new List<string>();

        [SerializeField]
        private List<SceneFlowActor> values = new List<SceneFlowActor>();

        // save the dictionary to lists
        public void OnBeforeSerialize()
        {
            keys.Clear();
            values.Clear();
            foreach(KeyValuePair<string, SceneFlowActor> pair in this)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }

        // load dictionary from lists
        public void OnAfterDeserialize()
        {
            this.Clear();

            if(keys.Count != values.Count)
                throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));

            for(int i = 0; i < keys.Count; i++)
                this.Add(keys[i], values[i]);
        }
    }
}
