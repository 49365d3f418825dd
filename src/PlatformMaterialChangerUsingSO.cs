/*
 * At Start, assigns the asset's default material to a mesh renderer. If none is set, it falls back
 * to this object's own renderer, and if there is none it logs a warning and stops.
 */
using UnityEngine;

public class PlatformMaterialChangerUsingSO : MonoBehaviour
{
    public MeshRenderer objectRenderer;
    public PlatformsMaterialsSO m_materials;

    void Start()
    {
        if(objectRenderer == null)
        {
            objectRenderer = gameObject.GetComponent<MeshRenderer>();

            if(objectRenderer == null)
            {
                Debug.LogWarning("No renderer present, can't assign texture");
                return;
            }
        }
        objectRenderer.material = m_materials.defaultMat;
    }
}
