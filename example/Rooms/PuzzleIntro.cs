/*
 * Registers the office's intro puzzle in the flow data and builds the node graph it runs.
 * AddOfficeIntro adds the puzzle row, a boolean puzzle variable filed under that puzzle, the
 * office entry cinematic that names the puzzle's uid, and the sting sound. OfficeIntroGraph wires
 * nodes by port name, so every port string must match the node class's port.
 */
using System.Collections.Generic;
using FlowDirector.Data;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Basic;
using FlowDirector.Nodes.Gameplay.SFX;
using FlowDirector.Nodes.Gameplay.Story;
using FlowDirector.Nodes.Internal;
using FlowDirector.Nodes.Variables;
using static SceneDataSO;

// Office: the intro puzzle. The office's entry cinematic names it, so entering the office starts
// it without a trigger (and starts the room's music). The first time, it turns the player's input
// off, plays a sting and waits for its end, marks the story's first checkpoint and its own
// variable, turns the input back on and exits; later entries exit at once.
public static partial class Rooms
{
    public const string OfficeIntroPuzzle = "PZ_OfficeIntro";
    public const string OfficeIntroSeenData = "PD_OfficeIntroSeen";
    public const string OfficeIntroSound = "OfficeIntroSting";
    public const int OfficeIntroCheckpoint = 1;

    static void AddOfficeIntro(SceneDataSO db, FlowDirectorUnityDB fd)
    {
        fd.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = OfficeIntroPuzzle,
            name = "OfficeIntro",
            ref_uid_scene = FDOfficeScene,
            isFlowGraph = false,
            puzzleObject = OfficeIntroGraph(),
            ref_auxtrigger = new List<string>(),
        }));
        // The variable starts false and is filed under OfficeIntroPuzzle, so the first activation
        // reads false and takes the first-visit branch.
        fd.table_puzzlesData.Add(Serialized(new FlowDirectorUnityDB.TableData_PuzzleData { uid = OfficeIntroSeenData, name = "OfficeIntroSeen", dataValue = new DataValue(false) { dataName = "OfficeIntroSeen" } }), OfficeIntroPuzzle);

        // A fresh asset can hold a null list, and Add on it would throw, so the list is created
        // first.
        if (db.cinematicDefinition.cinematics == null)
        {
            db.cinematicDefinition.cinematics = new List<CinematicsByScene>();
        }
        db.cinematicDefinition.cinematics.Add(new CinematicsByScene
        {
            SceneID = OfficeId,
            CinematicsList = new[] { Serialized(new CinematicGlobalnfo { IsEntryCinematic = true, startSceneMusic = true, IntroPuzzleUID = OfficeIntroPuzzle }) },
        });
        // The key is the same string the sting node plays by as SFXId, so the node finds this 0.5
        // s clip.
        db.generalSoundEffects.effectDict[OfficeIntroSound] = Serialized(new SoundEffect { sfxID = OfficeIntroSound, sfxClip = Build.Clip(OfficeIntroSound, 0.5f), category = SFXCategory.DEFAULT });
    }

    static FD_Graph_BaseGraph OfficeIntroGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("OfficeIntro");
        // Links the graph to the puzzle row's uid and the office scene added above.
        graph.connector.PuzzleSetData(OfficeIntroPuzzle, FDOfficeScene, "OfficeIntro");

        PuzzleVariableSelection seenData = AddNode<PuzzleVariableSelection>(graph);
        seenData.dataSelected = OfficeIntroSeenData;
        PuzzleVariable seen = AddNode<PuzzleVariable>(graph);
        Connect(seenData, "DataSelected", seen, "puzzleData");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);

        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        BranchIf seenBefore = AddNode<BranchIf>(graph);
        Connect(activate, "OnPuzzleActivate", seenBefore, "inputFlow");
        // The branch reads the seen variable's current value, so true means an earlier entry and
        // goes straight to exit.
        Connect(seen, "get", seenBefore, "BoolSelector");
        Connect(seenBefore, "TrueFlow", exit, "TriggerPuzzleExit");

        SetInputs inputOff = AddNode<SetInputs>(graph);
        inputOff.ToSet = false;
        inputOff.BlockGlobalInputs = true;
        Connect(seenBefore, "FalseFlow", inputOff, "SetPuzzleInput");
        PlaySFX sting = AddNode<PlaySFX>(graph);
        sting.SFXId = OfficeIntroSound;
        Connect(inputOff, "OnValueSet", sting, "InputEvent");

        SetNarrativeCheckpoint checkpoint = AddNode<SetNarrativeCheckpoint>(graph);
        checkpoint.setValue = OfficeIntroCheckpoint;
        // The checkpoint and the seen variable both fire on the sting's end.
        Connect(sting, "OnSFXFinished", checkpoint, "FlowInput");
        VariableSimpleBool on = AddNode<VariableSimpleBool>(graph);
        on.Value = true;
        Connect(on, "get", seen, "setValue");
        Connect(sting, "OnSFXFinished", seen, "setEvent");

        SetInputs inputOn = AddNode<SetInputs>(graph);
        inputOn.ToSet = true;
        inputOn.BlockGlobalInputs = true;
        // Input comes back only after the seen variable changes, so the flag is written before the
        // player can act again.
        Connect(seen, "OnValueChange", inputOn, "SetPuzzleInput");
        // Both branches end at this one exit node.
        Connect(inputOn, "OnValueSet", exit, "TriggerPuzzleExit");
        return graph;
    }
}
