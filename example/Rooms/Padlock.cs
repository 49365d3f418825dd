using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

// The office's chest, in the middle of the room: an interactive zoom whose padlock, clicked, opens
// the padlock item in the examine view; its four drums turned to the combination (the item's
// default, 1, 2, 3, 5) solve the chest's puzzle.
public static partial class Rooms
{
    public const string ChestHintable = "Office_Chest";
    public const string ChestPadlock = "Padlock";
    public const string PadlockItem = "Puzzle_Padlock";

    static void Chest(Vector3 position)
    {
        GameObject chest = Build.Go("Chest");
        chest.transform.position = position;
        HintableBehaviour hintable = Hintable(ChestHintable, chest.transform, position + new Vector3(-1f, 0f, 0f), new Vector3(1.5f, 2.5f, 1.5f), false);

        // The padlock on the chest's front takes the fake cursor's clicks.
        GameObject padlock = Build.Go(ChestPadlock, chest.transform);
        padlock.layer = PuzzleItemLayer;
        padlock.transform.position = position + new Vector3(-0.3f, 1f, 0f);
        padlock.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.15f, 0.1f);

        Animation open = chest.AddComponent<Animation>();
        open.clip = new AnimationClip { name = "ChestOpen", length = 0.5f };
        PadLockPuzzle puzzle = hintable.gameObject.AddComponent<PadLockPuzzle>();
        puzzle.m_actionableAnimation = open;
        puzzle.m_timeToLingerFinish = 1f;
        Build.Set(puzzle, "PuzzleSceneInteractables", new[] { Serialized(new PuzzleInteractables { InteractableId = ChestPadlock, InteractableBehaviour = padlock.AddComponent<PuzzleModelInteractuable>() }) });
        Build.Set(puzzle, "padlockItemId", PadlockItem);

        // Facing the chest's front from one side, so the padlock stands right of the inventory on
        // the screen, under the fake cursor where it starts. Not live until the zoom.
        CinemachineVirtualCamera zoom = Build.Add<CinemachineVirtualCamera>("CM ChestZoom", chest.transform);
        zoom.transform.position = position + new Vector3(-1.6f, 0.95f, 0.67f);
        zoom.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        zoom.Priority = 0;
        hintable.gameObject.AddComponent<InteractiveZoomHintable>().m_virtualCamera = zoom;
    }

    // The padlock item's 3D view: four drums in a row the examine view's fake cursor clicks.
    public static GameObject PadlockPrefab()
    {
        return EngineHost.CreatePrefab("Item3D_" + PadlockItem, go =>
        {
            List<PadlockDrumItem> drums = new List<PadlockDrumItem>();
            for (int i = 0; i < 4; i++)
            {
                GameObject drumGo = Build.Go("Drum" + i, go.transform);
                drumGo.transform.localPosition = new Vector3(-1.2f + 0.8f * i, 0f, 0f);
                drumGo.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.3f);
                drums.Add(drumGo.AddComponent<PadlockDrumItem>());
            }
            PadlockPuzzleItem item = go.AddComponent<PadlockPuzzleItem>();
            Build.Set(item, "Padlocks", drums);
            Animation open = go.AddComponent<Animation>();
            open.clip = new AnimationClip { name = "PadlockOpen", length = 0.5f };
            Build.Set(item, "OnPuzzleReady", open);
        });
    }
}
