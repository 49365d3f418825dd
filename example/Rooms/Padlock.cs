using System.Collections.Generic;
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
        PadLockPuzzle puzzle = ZoomPuzzle<PadLockPuzzle>("Chest", ChestHintable, ChestPadlock, position, -1f);
        Build.Set(puzzle, "padlockItemId", PadlockItem);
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
