using System;
using System.Collections.Generic;
using FlowDirector.Data;
using FlowDirector.Graph;
using UnityEngine;
using Abstract.SerializableCollection;
using Sirenix.OdinInspector;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// General database that stores data about current game
[CreateAssetMenu(fileName = "FlowDirectorUnityDB", menuName = "FlowDirector/DB/FlowDirectorDBUnity", order = 1)]
public class FlowDirectorUnityDB : ScriptableObject
{
    /// Key scene ID
    public Table_Scenes table_scenes;
    public Table_Puzzles table_puzzles;
    public Table_PuzzlesData table_puzzlesData;

    /// Key actor ID
    public Table_SceneActors table_sceneActors;
    public Table_FGConnection table_FGConnection;
    public Table_FGActorData table_FGActorData;
    public Table_FGConnectionByScene table_FGConnectionByScene;

    public static string GetNewID()
    {
        return Guid.NewGuid().ToString();
    }

    public void SetChanged()
    {
    }

    public Dictionary<string, TableData_Scene> GetTableScene()
    {
        return table_scenes;
    }
    
    public Dictionary<string, TableData_SceneActor> GetTableSceneActor()
    {
        return table_sceneActors;
    }
    
    public Dictionary<string, TableData_Puzzle> GetTablePuzzle()
    {
        return table_puzzles;
    }
    
#region USED FOR PUZZLES AND SCENES

    
    [Serializable]
    public class Table_Scenes: TableBase<TableData_Scene>
    {
        public bool Add(TableData_Scene data)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                return true;
            }
        }
        public void ForceAdd(TableData_Scene dataPuzzleValue)
        {
            Add(dataPuzzleValue.uid, dataPuzzleValue);
        }
    }

    [Serializable]
    public class Table_SceneActors : TableBase<TableData_SceneActor>
    {
        public bool Add(TableData_SceneActor data)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                return true;
            }
        }
        public void ForceAdd(TableData_SceneActor dataPuzzleValue)
        {
            Add(dataPuzzleValue.uid, dataPuzzleValue);
        }
    }

    [Serializable]
    public class Table_Puzzles : Dictionary<string, TableData_Puzzle>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TableData_Puzzle> keys = new List<TableData_Puzzle>();

        public bool Add(TableData_Puzzle data)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                return true;
            }
        }
        
        public void ForceAdd(TableData_Puzzle dataPuzzleValue)
        {
            Add(dataPuzzleValue.uid, dataPuzzleValue);
        }

        public void OnBeforeSerialize()
        {
            keys.Clear();
            foreach(KeyValuePair<string, TableData_Puzzle> pair in this)
            {
                keys.Add(pair.Value);
                pair.Value.uid = pair.Key;
            }
        }

        public void OnAfterDeserialize()
        {
            this.Clear();

            for(int i = 0; i < keys.Count; i++)
                this.Add(keys[i].uid, keys[i]);
        }

        public string InternalAdd(TableData_Puzzle value, string key = null)
        {
            if (String.IsNullOrEmpty(key))
            {
                key = GetNewID();
            }

            if (ContainsKey(key))
            {
                return null;
            }
            
            Add(key, value);
            
            return key;
        }
    }
    
    
    [Serializable]
    public class Table_PuzzlesData: TableBase<TableData_PuzzleData>
    {
        public bool Add(TableData_PuzzleData data, string puzzleUID)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                data.ref_uid_puzzle = puzzleUID;
                data.dataValue = new DataValue(data.dataValue)
                {
                    uid = uid
                };
                return true;
            }
        }
        
        public TableData_PuzzleData AddDataValue(DataValue data, string puzzleUID)
        {
            var puzzleData = new TableData_PuzzleData();
            puzzleData.dataValue = data;
            if (!Add(puzzleData, puzzleUID))
            {
                return null;
            }
            else
            {
                puzzleData.name = data.dataName;
                return puzzleData;
            }
        }

        public Table_PuzzlesData Clone()
        {
            Table_PuzzlesData cloned = new Table_PuzzlesData();
            foreach (var pair in this)
            {
                var cloneData = pair.Value.Clone();
                cloned.Add(pair.Key, cloneData);
            }

            return cloned;
        }
        
        public void ForceAdd(TableData_PuzzleData dataPuzzleValue)
        {
            Add(dataPuzzleValue.uid, dataPuzzleValue);
        }
    }
    
    

    [Serializable]
    public class Table_FGConnection : TableBase<TableData_FGConnection>
    {
        public bool Add(TableData_FGConnection data)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                return true;
            }
        }
        
        public void ForceAdd(TableData_FGConnection dataConnection)
        {
            Add(dataConnection.uid, dataConnection);
        }
    }
    
    
    
    [Serializable]
    public class Table_FGActorData : TableBase<TableData_FGActorData>
    {
        public bool Add(TableData_FGActorData data)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                return true;
            }
        }
        
        public void ForceAdd(TableData_FGActorData actorData)
        {
            Add(actorData.uid, actorData);
        }
    }
    
    [Serializable]
    public class Table_FGConnectionByScene : TableBase<TableData_FGConnectionByScene> {
        
        public bool Add(TableData_FGConnectionByScene data)
        {
            string uid = InternalAdd(data, data.uid);
            if (String.IsNullOrEmpty(uid))
            {
                return false;
            }
            else
            {
                data.uid = uid;
                return true;
            }
        }
        
        public void ForceAdd(TableData_FGConnectionByScene connection)
        {
            Add(connection.uid, connection);
        }
    }
    

    
    [Serializable]
    public class TableData_Puzzle
    {
        public string uid;
        public string name;
        public string ref_uid_scene;
        public string ref_triggerActor;
        public string ref_is_completed;
        public bool isFlowGraph;
        public FD_Graph_BaseGraph puzzleObject;
        public List<string> ref_auxtrigger;
    }

    [Serializable]
    public class TableData_FGConnection
    {
        public string uid;
        public string uid_puzzle;
    }

    [Serializable]
    public class TableData_FGConnectionByScene
    {
        public string uid;
        public string uid_connection;
        public string uid_scene;
    }

    
    [Serializable]
    public class TableData_FGActorData
    {
        public string uid;
        public string name;
        public string actorType;
        public string ref_fgConnection;
    }
    
    [Serializable]
    public class TableData_Scene
    {
        public string uid;
        public string name;
        public string sceneFileName;
    }
    
    [Serializable]
    public class TableData_SceneActor
    {
        public string uid;
        public string name;
        public string ref_uid_scene;
    }
    
    [Serializable]
    public class TableData_PuzzleData
    {
        public string uid;
        public string name;
        public string ref_uid_puzzle;

        public DataValue dataValue;

        public TableData_PuzzleData Clone()
        {
            return new TableData_PuzzleData()
            {
                name = name,
                uid = uid,
                ref_uid_puzzle = ref_uid_puzzle,
                dataValue = new DataValue(dataValue)
            };
        }
    }

    public class TableBase<T> : SerializableDictionary<string, T>
    {
        public string InternalAdd(T value, string key = null)
        {
            if (String.IsNullOrEmpty(key))
            {
                key = GetNewID();
            }

            if (ContainsKey(key))
            {
                return null;
            }
            
            Add(key, value);
            
            return key;
        }
    }


    public class FgConnectionConsolidated
    {
        public string uid;
        public TableData_FGConnection connection;
        public TableData_Puzzle puzzleData;
        public Dictionary<string, TableData_FGActorData> actors;
        public Dictionary<string, TableData_Scene> scenes;
        public FD_Graph_BaseGraph clonedGraph;
        public string intanceUID;
        public SceneFlowGraph sceneFlowGraph;

        public void Destroy()
        {
            uid = null;
            connection = null;
            puzzleData = null;
            actors?.Clear();
            actors = null;
            scenes?.Clear();
            scenes = null;
            DestroyImmediate(clonedGraph);
            intanceUID = null;
            sceneFlowGraph = null;
        }
    }
    
    #endregion

}
