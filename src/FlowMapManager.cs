/*
 * Unity component whose Start and Update hooks are empty, so it does nothing.
 */
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

public class FlowMapManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
