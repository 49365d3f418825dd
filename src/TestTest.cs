/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class TestTest : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
