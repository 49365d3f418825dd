/*
 * Puts the default material on a MeshRenderer at start, looking for one on the same object if none
 * was assigned, and logs a warning if there is none.
 */
using UnityEngine;

public class PlatformMaterialChanger : MonoBehaviour
{
    public MeshRenderer objectRenderer;
    public Material defaultMat;

    public Material PS5Mat;
    public Material SwitchMat;
    public Material XboxMat;

    void Start()
    {
        if (objectRenderer == null)
        {
            objectRenderer = gameObject.GetComponent<MeshRenderer>();

            if (objectRenderer == null)
            {
                Debug.LogWarning("No renderer present, can't assign texture");
                return;
            }
        }
        objectRenderer.material = defaultMat;
    }
}
