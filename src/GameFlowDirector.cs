/*
 * Scene singleton: Awake stores the component in a static field that GetInstance returns, null
 * until one awakes and the most recently awoken one after that.
 */
using FlowDirector;
using UnityEngine;

public class GameFlowDirector : MonoBehaviour
{
    protected static GameFlowDirector instance;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    public static GameFlowDirector GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Only logs the scene and actor IDs; the payload is not used.
    /// </summary>
    public static void EventFromSceneActors(string sceneID, string actorID, object payload)
    {
        Debug.Log(sceneID + "  " + actorID);
    }
}
