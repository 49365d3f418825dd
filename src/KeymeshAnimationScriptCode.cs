/*
 * Plays a mesh flipbook once. Every changeSpeed seconds the child MeshFilter's mesh is swapped to
 * the next frame in keyMeshFrames. After the last frame, change turns false and Update stops doing
 * anything.
 */
using UnityEngine;

public class KeymeshAnimationScriptCode : MonoBehaviour
{
    [SerializeField] private float changeSpeed = .01f;
    private float changeSpeedCounter;
    [SerializeField] private Mesh[] keyMeshFrames;
    private int kMCurrentIndex;
    private int kMMaxIndex;

    bool change = true;

    private MeshFilter meshFilter;

    void Start()
    {
        changeSpeedCounter = changeSpeed;
        kMMaxIndex = keyMeshFrames.Length - 1;
        kMCurrentIndex = 0;
        meshFilter = GetComponentInChildren<MeshFilter>();
    }

    void Update()
    {
        if (change)
        {
            changeSpeedCounter -= Time.deltaTime;
            if (changeSpeedCounter <= 0)
            {
                changeSpeedCounter = changeSpeed;
                // Index 0 is never assigned here, so the first swap shows frame 1. With 4 frames
                // and changeSpeed 0.01, frames 1 to 3 appear after about 0.01, 0.02 and 0.03 s,
                // and the next tick ends the animation.
                kMCurrentIndex++;
                if (kMCurrentIndex <= kMMaxIndex)
                {
                    meshFilter.mesh = keyMeshFrames[kMCurrentIndex];
                }
                else
                {
                    change = false;
                }
            }
        }
    }
}
