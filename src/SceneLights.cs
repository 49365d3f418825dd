/*
 * Scene component whose parents, explicit lists and always-on flag LightsManager reads when the
 * scene is entered.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLights : MonoBehaviour
{
    public bool OnLights;
    public GameObject lights;
    public GameObject emissions;
    public List<Light> lightsArray;
    public List<MeshRenderer> emissionsArray;
    public List<GameObject> objectsToTurnOff;
    public List<GameObject> objectsToTurnOn;
}
