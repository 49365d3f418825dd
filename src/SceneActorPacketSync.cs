using UnityEngine;

/// <summary>
/// Request and reply payload for synchronous director-to-actor calls. graphType decides which id
/// field is used.
/// </summary>
public class SceneActorPacketSync
{
    public string senderGraphNodeUID; //flowGraph.flow node
    public string actorUID; //flowGraph or Director actor UID
    public FlowDirectorManager.GraphType graphType;
    public string senderGraphUID;
}
