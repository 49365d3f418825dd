using System.Collections.Generic;
using FlowDirector.Nodes.Gameplay.Enemies;

// The office's waves: a puzzle graph with no trigger that listens to the enemies; when one falls,
// it sets wave 1 on at once, and the second enemy comes in place of the first wave (Enemies.cs).
public static partial class Rooms
{
    public const string OfficeWavesPuzzle = "PZ_OfficeWaves";

    // Added to the flow director's tables after the puzzle database is built (AddPuzzleDatabase).
    static void AddWavesPuzzle()
    {
        s_flowDB.FlowDirectorDB.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = OfficeWavesPuzzle,
            name = "OfficeWaves",
            ref_uid_scene = FDOfficeScene,
            isFlowGraph = false,
            puzzleObject = WavesGraph(),
            ref_auxtrigger = new List<string>(),
        }));
    }

    static FD_Graph_BaseGraph WavesGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("OfficeWaves");
        graph.connector.PuzzleSetData(OfficeWavesPuzzle, FDOfficeScene, "OfficeWaves");

        EnemiesEvents enemies = AddNode<EnemiesEvents>(graph);
        SetWave nextWave = AddNode<SetWave>(graph);
        nextWave.waveNumber = 2; // one-based in the editor: wave 1
        nextWave.stateToSet = true;
        nextWave.setNow = true;
        Connect(enemies, "OnEnemyDefeated", nextWave, "FlowInput");
        return graph;
    }
}
