using UnityEngine;

/// <summary>
/// Empty component, presumably used as a marker in scenes.
/// </summary>
public class InteractiveZoomComponent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
