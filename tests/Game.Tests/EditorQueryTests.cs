using System.Collections.Generic;
using System.Linq;
using FlowDirector;
using FlowDirector.Editor;
using FlowDirector.FDQuery.SceneActor;
using FlowDirector.Graph;
using UnityEngine;
using Xunit;

// J37: the graph editor's data sources, with the test as their host: the editor holds the flow director's
// internal DB at its asset path, and FD_EditorManager runs the sources' queries on it.
public class EditorQueryTests : TestWorld
{
    [Fact]
    public void ADataSourceListsItsScenesActorsAndTheHubReloadsItsListener()
    {
        var db = ScriptableObject.CreateInstance<FlowDirectorUnityDB>();
        db.table_scenes.Add(new FlowDirectorUnityDB.TableData_Scene { uid = "S1", name = "Hall", sceneFileName = "Hall" });
        db.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = "A1", name = "Padlock", ref_uid_scene = "S1" });
        db.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = "A2", name = "Switch", ref_uid_scene = "S2" });
        db.table_puzzles.Add(new FlowDirectorUnityDB.TableData_Puzzle { uid = "P1", name = "Desk", ref_uid_scene = "S1" });
        db.table_puzzlesData.Add("D1", new FlowDirectorUnityDB.TableData_PuzzleData { uid = "D1", name = "DeskSolved" });
        var internalDB = ScriptableObject.CreateInstance<FlowDirectorInternalDB>();
        internalDB.FlowDirectorDB = db;
        EngineHost.RegisterAssetAtPath("Assets/FlowDirector/Data/FlowDirector_InternalConfigDB.asset", internalDB);

        var table = new DataSource_PuzzleDataTable();
        FD_EditorManager.Instance().updatabledataHub.ListenToQuery(typeof(ListSceneActorsBySceneUID), table);
        var actors = new DataSource_ActorsOnScene(new GraphConnector { puzzleSceneID = "S1" });
        actors.Update();

        Assert.Equal(new Dictionary<string, string> { { "A1", "Padlock" } }, actors.GetData());
        Assert.Equal(new[] { "D1" }, table.GetData().Keys);
    }

    // The item list source, ticked as the editor ticks its sources, lists the game data's items, and
    // the listener bound to it relays them.
    [Fact]
    public void TheTickedItemListSourceFillsItsListener()
    {
        SceneDataSO data = GameData.Get();
        var items = new DataSource_ItemList(data);
        var listener = new ExternalListener_ItemList(items);
        ((IDataUpdateTick)items).Update();

        Assert.NotEmpty(listener.GetData());
        Assert.Equal(data.collectableDefinition.GetCollectableList().Select(item => item.interactableID), listener.GetData());
    }
}
