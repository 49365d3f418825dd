/*
 * Holds a shadow flag and light object references; Start is empty.
 */
using UnityEngine;

public class LightLevel : MonoBehaviour
{
    public bool offShadows;
    public GameObject[] light;
    public GameObject sceneLight;

    void Start()
    {
        
    }
}
