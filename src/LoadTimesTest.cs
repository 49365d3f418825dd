using UnityEngine;

public class LoadTimesTest : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }
}
