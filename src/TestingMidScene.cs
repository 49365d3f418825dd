using UnityEngine;

public class TestingMidScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Tells the load test this scene has loaded and begun running.
        LoadTestManager.OnMidSceneLoaded();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
