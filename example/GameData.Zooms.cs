/*
 * Fills the data asset's interactive zoom tables with Rooms.Serialized records. First comes a
 * default puzzle whose single clickable point names the wrong-item and bare-hand answers. Then
 * come one zoom entry for the hall, with the cabinet puzzle and its latch, and one for the office,
 * with the chest puzzle. Last come the two-language texts those answers point to.
 */
using static SceneDataSO;

// The rooms' interactive zooms: the hall's cabinet, its latch's answers, the office's chest, and
// the default answers a clickable point left empty takes.
public static partial class GameData
{
    static void AddRoomZooms(SceneDataSO db)
    {
        db.interactiveZoom.defaultData = Rooms.Serialized(new SceneInteractivePuzzle
        {
            ClickeablePoints = new[] { Rooms.Serialized(new SceneInteractivePuzzle_Clickeable { OnItemWrong = "Zoom_ItemWrong", OnItemBareHand = "Zoom_BareHand" }) },
        });
        db.interactiveZoom.zoomByScenes.Add(Rooms.Serialized(new SceneInteractiveZooms
        {
            SceneID = Rooms.HallId,
            PuzzleList = new[]
            {
                Rooms.Serialized(new SceneInteractivePuzzle
                {
                    PuzzleId = Rooms.CabinetHintable,
                    ClickeablePoints = new[] { Rooms.Serialized(new SceneInteractivePuzzle_Clickeable { InteractuableId = Rooms.CabinetLatch, OnItemCorrect = "CabinetOpen" }) },
                }),
            },
        }));
        // The office's chest puzzle lists no clickable points, so it carries no answer keys of its
        // own.
        db.interactiveZoom.zoomByScenes.Add(Rooms.Serialized(new SceneInteractiveZooms
        {
            SceneID = Rooms.OfficeId,
            PuzzleList = new[] { Rooms.Serialized(new SceneInteractivePuzzle { PuzzleId = Rooms.ChestHintable }) },
        }));

        // The latch names the bare key "CabinetOpen", but its text is stored under a longer key:
        // "SC_", then the hall id, then "_CabinetOpen".
        db.globalComments.commentaries["SC_" + Rooms.HallId + "_CabinetOpen"] = Commentary("SC_" + Rooms.HallId + "_CabinetOpen",
            "The latch gives. The cabinet is open.", "El pestillo cede. El armario está abierto.");
        // The two default answers are stored under exactly the keys the default clickable names.
        db.globalComments.commentaries["Zoom_ItemWrong"] = Commentary("Zoom_ItemWrong", "That doesn't work here.", "Eso no sirve aquí.");
        db.globalComments.commentaries["Zoom_BareHand"] = Commentary("Zoom_BareHand", "I can't do that with my bare hands.", "No puedo hacerlo con las manos.");
    }
}
