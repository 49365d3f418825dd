/*
 * An asset holding door sound entries; PopulateData keeps the given list itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorSoundsSO : ScriptableObject
{
    public List<SceneDataSO.DoorSound> effects;

    public void PopulateData(List<SceneDataSO.DoorSound> doorSounds)
    {
        effects = doorSounds;
    }
}
