using System;
using UnityEngine;

/// <summary>
/// Settings of the flow director's scene tools: the prefabs placed in a scene for a puzzle.
/// </summary>
[CreateAssetMenu(fileName = "GameEditorSettingsDB", menuName = "FlowDirector/DB/GameEditorSettingsDB", order = 3)]
public class GameEditorSettingsDB : ScriptableObject
{
    [Serializable]
    public class Prefabs
    {
        public GameObject SceneTriggerPuzzlePrefab;
        public GameObject ScenePuzzleVirtualCameraPrefab;
        public GameObject ScenePuzzleClickReceiver;
    }

    public Prefabs prefabs;
}
