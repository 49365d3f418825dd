using System.Collections.Generic;
using FlowDirector.FDQuery.Base;
using FlowDirector.FDQuery.Puzzle;
using FlowDirector.FDQuery.Scene;
using FlowDirector.FDQuery.SceneActor;
using Xunit;

// J37: the graph editor's data sources ask these queries through FD_DBQueries; the editor is their host,
// so the queries run here on a database built in the test.
public class EditorQueryTests : TestWorld
{
    [Fact]
    public void QueriesFilterTheTablesByTheirKeyAndTellTheListener()
    {
        var db = UnityEngine.ScriptableObject.CreateInstance<FlowDirectorUnityDB>();
        db.table_scenes.Add(new FlowDirectorUnityDB.TableData_Scene { uid = "S1", name = "Hall", sceneFileName = "Hall" });
        db.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = "A1", name = "Padlock", ref_uid_scene = "S1" });
        db.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = "A2", name = "Switch", ref_uid_scene = "FG1" });
        db.table_puzzles.Add(new FlowDirectorUnityDB.TableData_Puzzle { uid = "P1", name = "Desk", ref_uid_scene = "S1" });
        db.table_puzzles.Add(new FlowDirectorUnityDB.TableData_Puzzle { uid = "P2", name = "Other", ref_uid_scene = "S2" });

        var told = new List<FDQueryBase>();
        var data = new QueryInternalData { db = db, OnQuerySuccessfull = told.Add };
        var onScene = new ListSceneActorsBySceneUID("S1");
        var onPuzzle = new ListActorsByPuzzleUID("FG1");
        var puzzles = new GetPuzzlesDictBy_SceneID("S1");
        var scene = new GetSceneByFileName("Hall");
        var missing = new GetSceneByFileName("Nowhere");
        foreach (FDQueryBase query in new FDQueryBase[] { onScene, onPuzzle, puzzles, scene, missing })
        {
            Assert.True(FD_DBQueries.Run(query, data));
        }

        Assert.Equal(new Dictionary<string, string> { { "A1", "Padlock" } }, onScene.sceneActorsOnScene);
        Assert.Equal(new Dictionary<string, string> { { "A2", "Switch" } }, onPuzzle.sceneActorsByPuzzle);
        Assert.Equal(new[] { "P1" }, puzzles.puzzleDict.Keys);
        Assert.Equal("S1", scene.scene.uid);
        Assert.Null(missing.scene);
        Assert.Equal(5, told.Count);
    }
}
