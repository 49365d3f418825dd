/*
 * Holds a camera, two names and a static name-to-size dictionary shared by all instances; Awake
 * and OnDestroy are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenderTextureScaller : MonoBehaviour
{
    public static Dictionary<string, Vector2> renderTextureDic = new Dictionary<string, Vector2>();

    public Camera cam;

    public string switchName;

    public string defaultName;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }
}
