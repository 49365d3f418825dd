using UnityEngine;

/// <summary>
/// The flow director's own configuration asset: the database the queries run on, the game's
/// scene data and the editor settings.
/// </summary>
[CreateAssetMenu(fileName = "FlowDirector_InternalConfigDB", menuName = "FlowDirector/DB/FlowDirectorInternalDB", order = 2)]
public class FlowDirectorInternalDB : ScriptableObject
{
    public FlowDirectorUnityDB FlowDirectorDB;
    public SceneDataSO AllScenesData;
    public GameEditorSettingsDB GameEditorSettingsDB;
}
