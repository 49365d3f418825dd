using Cinemachine;
using UnityEngine;

// The hall's cabinet, in the near left corner: an interactive zoom (its hintable id is its puzzle's id in
// the data asset's interactive zooms). Action there zooms to a camera facing the cabinet, opens
// the inventory in puzzle mode and enables the cabinet's puzzle: its latch, clicked with an empty
// hand, opens it.
public static partial class Rooms
{
    public const string CabinetHintable = "Hall_Cabinet";
    public const string CabinetLatch = "Latch";

    static void Cabinet(Vector3 position)
    {
        BathroomExitDoorPuzzle puzzle = ZoomPuzzle<BathroomExitDoorPuzzle>("Cabinet", CabinetHintable, CabinetLatch, position, 1f);
        Build.Set(puzzle, "itemToMix", "");
        Build.Set(puzzle, "idClickableToSolve", CabinetLatch);
    }

    // An interactive zoom's parts: the object at position, its hintable and its clickable on the side
    // it faces (side 1: +x, -1: -x), its open animation, the puzzle with that clickable, and a zoom
    // camera facing its front from one side, so the clickable stands right of the inventory on the
    // screen, under the fake cursor where it starts. Not live until the zoom.
    static T ZoomPuzzle<T>(string name, string hintableId, string clickableId, Vector3 position, float side) where T : HintablePuzzleBehaviour
    {
        GameObject root = Build.Go(name);
        root.transform.position = position;
        HintableBehaviour hintable = Hintable(hintableId, root.transform, position + new Vector3(side, 0f, 0f), new Vector3(1.5f, 2.5f, 1.5f), false);

        GameObject clickable = Build.Go(clickableId, root.transform);
        clickable.layer = PuzzleItemLayer;
        clickable.transform.position = position + new Vector3(0.3f * side, 1f, 0f);
        clickable.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.15f, 0.1f);

        Animation open = root.AddComponent<Animation>();
        open.clip = new AnimationClip { name = name + "Open", length = 0.5f };
        T puzzle = hintable.gameObject.AddComponent<T>();
        puzzle.m_actionableAnimation = open;
        puzzle.m_timeToLingerFinish = 1f;
        Build.Set(puzzle, "PuzzleSceneInteractables", new[] { Serialized(new PuzzleInteractables { InteractableId = clickableId, InteractableBehaviour = clickable.AddComponent<PuzzleModelInteractuable>() }) });

        CinemachineVirtualCamera zoom = Build.Add<CinemachineVirtualCamera>("CM " + name + "Zoom", root.transform);
        zoom.transform.position = position + new Vector3(1.6f * side, 0.95f, -0.67f * side);
        zoom.transform.rotation = Quaternion.Euler(0f, -90f * side, 0f);
        zoom.Priority = 0;
        hintable.gameObject.AddComponent<InteractiveZoomHintable>().m_virtualCamera = zoom;
        return puzzle;
    }
}
