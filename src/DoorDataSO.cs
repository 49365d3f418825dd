/*
 * An asset holding default door data and the teleport doors listed per scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorDataSO : ScriptableObject
{
    public SceneDataSO.DoorsDefaultData defaultData;

    public List<SceneDataSO.SceneTeleportDoor> doorsByScene;

    public void PopulateData(SceneDataSO.DoorsDefaultData defaultData, SceneDataSO.SceneTeleportDoor[] teleportDoors)
    {
        this.defaultData = defaultData;
        // Copies the array into a new list, so later edits to the array do not reach doorsByScene.
        this.doorsByScene = new List<SceneDataSO.SceneTeleportDoor>(teleportDoors);
    }
}
