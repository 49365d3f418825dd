using UnityEngine;

public class TestingManagerPrefab : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
