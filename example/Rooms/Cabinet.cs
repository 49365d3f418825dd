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
        GameObject cabinet = Build.Go("Cabinet");
        cabinet.transform.position = position;
        HintableBehaviour hintable = Hintable(CabinetHintable, cabinet.transform, position + new Vector3(1f, 0f, 0f), new Vector3(1.5f, 2.5f, 1.5f), false);

        // The latch on the cabinet's front takes the fake cursor's clicks.
        GameObject latch = Build.Go(CabinetLatch, cabinet.transform);
        latch.layer = PuzzleItemLayer;
        latch.transform.position = position + new Vector3(0.3f, 1f, 0f);
        latch.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.15f, 0.1f);

        Animation open = cabinet.AddComponent<Animation>();
        open.clip = new AnimationClip { name = "CabinetOpen", length = 0.5f };
        BathroomExitDoorPuzzle puzzle = hintable.gameObject.AddComponent<BathroomExitDoorPuzzle>();
        puzzle.m_actionableAnimation = open;
        puzzle.m_timeToLingerFinish = 1f;
        Build.Set(puzzle, "PuzzleSceneInteractables", new[] { Serialized(new PuzzleInteractables { InteractableId = CabinetLatch, InteractableBehaviour = latch.AddComponent<PuzzleModelInteractuable>() }) });
        Build.Set(puzzle, "itemToMix", "");
        Build.Set(puzzle, "idClickableToSolve", CabinetLatch);

        // Facing the cabinet from its left, so the latch stands right of the inventory on the
        // screen, where the fake cursor starts. Not live until the zoom.
        CinemachineVirtualCamera zoom = Build.Add<CinemachineVirtualCamera>("CM CabinetZoom", cabinet.transform);
        zoom.transform.position = position + new Vector3(1.6f, 0.95f, -0.67f);
        zoom.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        zoom.Priority = 0;
        hintable.gameObject.AddComponent<InteractiveZoomHintable>().m_virtualCamera = zoom;
    }
}
