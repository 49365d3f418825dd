/*
 * Answers read-only lookups against the FlowDirector database held in flowDB, chosen by a
 * QueryType value. The public RunQuery switches to one private handler and returns its result as
 * object, so callers must cast to the type that handler builds. Most handlers fill a FlowDirector
 * query object through the private RunQuery, which attaches the database and a success callback
 * and passes back whether FD_DBQueries.Run succeeded; the handlers then read the query's fields.
 * FlowGraph_GetAllData instead reads the database tables directly. The lifecycle overrides do no
 * setup of their own and report ready at once.
 */
using FlowDirector;
using FlowDirector.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static FlowDirectorUnityDB;

public class DataQueryManager : TormentedManager {
    /// <summary>
    /// None, and any value without a case, falls to the default branch and yields null.
    /// </summary>
    public enum QueryType {
        None,
        Scene_CurrentID,
        FlowDirector_GetPuzzlesOnScene,
        Puzzle_TriggerByActorID,
        Puzzle_Data_GetAllPuzzleData,
        FlowGraph_GetAllData,
    }

    public SceneDataSO sceneData;
    public FlowDirectorInternalDB flowDB;

    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady) {
        // Null goes to the base so that the ready callback is fired only here, with true.
        base.InitialSetup(managerRefs, null);
        onManagerReady?.Invoke(true);
    }
    public override void OnSceneEnter(Action<bool> onManagerReady) {
        base.OnSceneEnter(onManagerReady);
        onManagerReady?.Invoke(true);
    }
    public override void OnSceneExit(Action<bool> onManagerReady) {
        base.OnSceneExit(onManagerReady);
        onManagerReady?.Invoke(true);
    }

    #region -------------- SET QUERY ---------------
    public FlowDirectorInternalDB FlowDb => flowDB;
    /// <summary>
    /// Returns false without running anything when the database is unset; on true the caller reads
    /// its results from fields of the same query object.
    /// </summary>
    private bool RunQuery(FlowDirector.FDQuery.Base.FDQueryBase query) {

        var DB = flowDB.FlowDirectorDB;
        if (DB == null) {
            Debug.LogError("Database not set on flow director internal");
            return false;
        }

        FlowDirector.FDQuery.Base.QueryInternalData qID = new FlowDirector.FDQuery.Base.QueryInternalData();
        qID.db = DB;
        qID.OnQuerySuccessfull = QuerySuccessfull;
        return FD_DBQueries.Run(query, qID);
    }
    private void QuerySuccessfull(FlowDirector.FDQuery.Base.FDQueryBase obj) {

    }
    #endregion
    #region --------------- GET QUERY ----------------

    /// <summary>
    /// The puzzle cases cast the payload directly, so a non-string payload throws
    /// InvalidCastException and a null one is passed on; the flow graph case uses as and treats a
    /// non-string as empty.
    /// </summary>
    public object RunQuery(QueryType queryType, object payload = null) {
        object data = null;
        switch (queryType) {
            case QueryType.Scene_CurrentID:
                data = Scene_GetCurrentID();
                break;
            case QueryType.FlowDirector_GetPuzzlesOnScene:
                data = FlowDirector_GetPuzzlesOnScene((string)payload);
                break;
            case QueryType.Puzzle_TriggerByActorID:
                data = FlowDirector_Puzzle_GetPuzzleByTriggerActor((string)payload);
                break;
            case QueryType.Puzzle_Data_GetAllPuzzleData:
                data = FlowDirector_Puzzle_Data_GetAllPuzzleData();
                break;
            case QueryType.FlowGraph_GetAllData:
                data = FlowGraph_GetAllData(payload);
                break;
            default:
                break;
        }
        return data;
    }
    /// <summary>
    /// Builds one FgConnectionConsolidated holding the connection under the given uid, its puzzle
    /// and its actors; returns null if the uid is empty or the connection or its puzzle is absent.
    /// </summary>
    private object FlowGraph_GetAllData(object payload) {
        string graphConnectorUID = payload as string;
        if (string.IsNullOrEmpty(graphConnectorUID)) {
            Debug.LogError("emptyPayload");
            return null;
        }
        var DB = flowDB.FlowDirectorDB;
        FgConnectionConsolidated data = new FgConnectionConsolidated();
        data.uid = graphConnectorUID;
        data.connection = DB.table_FGConnection.ContainsKey(data.uid) ? DB.table_FGConnection[data.uid] : null;
        if(data.connection == null) {
            Debug.LogError("No FGConnection found with id: " + data.uid);
            return null;
        }
        data.puzzleData = DB.table_puzzles.ContainsKey(data.connection.uid_puzzle) ? DB.table_puzzles[data.connection.uid_puzzle] : null;
        if(data.puzzleData == null) {
            Debug.LogError("No puzzle found with id: " + data.connection.uid_puzzle);
            return null;
        }
        // Scans the whole actor table; when no actor points at this connection the result holds an
        // empty dictionary, not null.
        data.actors = DB.table_FGActorData.Where(p => string.Equals(p.Value.ref_fgConnection, graphConnectorUID)).ToDictionary(p => p.Key, p => p.Value);
        return data;
    }
    private object FlowDirector_Puzzle_Data_GetAllPuzzleData() {
        FlowDirector.FDQuery.Puzzle.PuzzleDataDictionary query = new FlowDirector.FDQuery.Puzzle.PuzzleDataDictionary();
        if (!RunQuery(query)) {
            Debug.LogError("Error on query");
            return null;
        }

        // Copies the query's entries into a new dictionary that the caller gets.
        Dictionary<string, FlowDirectorUnityDB.TableData_PuzzleData> puzzleDatas = new Dictionary<string, FlowDirectorUnityDB.TableData_PuzzleData>();
        foreach(var pz in query.puzzledata) {
            puzzleDatas.Add(pz.Key, pz.Value);
        }
        return puzzleDatas;
    }
    private object FlowDirector_Puzzle_GetPuzzleByTriggerActor(string payload) {

        FlowDirector.FDQuery.Puzzle.GetPuzzlesDict query = new FlowDirector.FDQuery.Puzzle.GetPuzzlesDict();
        if (!RunQuery(query)) {
            Debug.LogError("Error on query");
            return null;
        }
        if (query.puzzleDict == null) {
            Debug.Log("No puzzles on list ");
            return null;
        }
        // Stays empty when no puzzle names the actor, so the caller gets an empty string rather
        // than null.
        string topPuzzleUid = string.Empty;
        // The loop never breaks, so when several puzzles match, the last one enumerated wins: if
        // actor A is the primary trigger of P1 and an auxiliary trigger of P2, enumerating P1 then
        // P2 returns P2's key.
        foreach (KeyValuePair<string, TableData_Puzzle> p in query.puzzleDict) {
            if (string.Equals(p.Value.ref_triggerActor, payload)) { // is primary trigger
                topPuzzleUid = p.Key;
            }
            else {
                // Auxiliary triggers are checked only when the primary trigger does not match.
                foreach (string s in p.Value.ref_auxtrigger) { // is auxiliary trigger
                    if (string.Equals(s, payload)) {
                        topPuzzleUid = p.Key;
                    }
                }
            }
        }
        return topPuzzleUid;
    }

    private object FlowDirector_GetPuzzlesOnScene(string selectedScene) {
        FlowDirector.FDQuery.Puzzle.GetPuzzlesDictBy_SceneID query = new FlowDirector.FDQuery.Puzzle.GetPuzzlesDictBy_SceneID(selectedScene);
        if (!RunQuery(query)) {
            Debug.LogError("Error on query");
            return null;
        }

        // The query has already run by now, so an empty scene id still costs a lookup before null
        // is returned.
        if (string.IsNullOrEmpty(selectedScene)) {
            return null;
        }

        if (query.puzzleDict != null) {
            // Maps each puzzle key to its puzzleObject graph.
            Dictionary<string, FD_Graph_BaseGraph> dictionary = new Dictionary<string, FD_Graph_BaseGraph>();
            foreach (var item in query.puzzleDict) {
                dictionary.Add(item.Key, item.Value.puzzleObject);
            }
            return dictionary;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Looks up the active scene by its name and returns its uid, or an empty string when the query
    /// fails or finds no scene.
    /// </summary>
    private object Scene_GetCurrentID() {
        string sceneID = string.Empty;
        FlowDirector.FDQuery.Scene.GetSceneByFileName query = new FlowDirector.FDQuery.Scene.GetSceneByFileName(SceneManager.GetActiveScene().name);
        if (!RunQuery(query)) {
            Debug.LogError("Error on query");
        }
        else {
            if (query.scene != null) {
                return query.scene.uid;
            }
        }
        return sceneID;
    }

    #endregion
}
