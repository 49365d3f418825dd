/*
 * Holds interactive zoom data: a default puzzle plus per-scene zoom entries, which PopulateData
 * fills from a SceneDataInteractiveZoom.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveZoomSO : ScriptableObject
{
    public SceneDataSO.SceneInteractivePuzzle defaultData;
    public List<SceneDataSO.SceneInteractiveZooms> zoomByScenes;

    public void PopulateData(SceneDataSO.SceneDataInteractiveZoom data)
    {
        defaultData = data.DefaultPuzzle;
        // A new list is built here, so later adds or removals on the source collection do not
        // reach zoomByScenes.
        zoomByScenes = new List<SceneDataSO.SceneInteractiveZooms>(data.SceneInteractiveZooms);
    }
}
