/*
 * Ripples a grid mesh out from its middle vertex. A looping tween drives val from 0 to 10. On each
 * update, every vertex is offset from its rest position along direction by a cosine wave, and both
 * grid distance and val damp that wave. Context menu items subdivide the shared mesh and log its
 * vertex count.
 */
using UnityEngine;

public class VertexAnimation : MonoBehaviour
{
    public float strength = 1f;
    public float timeMult = 1f;

    public Vector3 direction = Vector3.up;

    Mesh mesh;
    Vector3[] cachedVertices;
    Vector3[] vertices;

    int centerVertexIndex;
    public LeanTweenType type = LeanTweenType.easeInCubic;

    public int sideLength = 11;

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        // Reading mesh.vertices returns a fresh copy, so the rest positions stay apart from the
        // array that is rewritten.
        cachedVertices = mesh.vertices;

        // On an 11 by 11 grid, 121 vertices give index 60, which is row 5, column 5.
        centerVertexIndex = vertices.Length / 2;

        LeanTween.value(gameObject, 0, 10, timeMult)
            .setOnUpdate(UpdateVertex)
            .setLoopCount(-1)
            .setEase(type);
    }

    void Update()
    {
    }

    void UpdateVertex(float val)
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            // This assumes vertices run row by row, with sideLength vertices in each row.
            int xx = i % sideLength - centerVertexIndex % sideLength;
            int yy = i / sideLength - centerVertexIndex / sideLength;

            float distanceCenter = Mathf.Sqrt(xx * xx + yy * yy);

            // At the center with val 0, cos(0)/1 gives an offset of exactly strength along
            // direction.
            vertices[i] = cachedVertices[i] + Mathf.Cos(0.50f * distanceCenter - 6.0f * val) / (0.50f * distanceCenter + 1f + 2f * val) * direction * strength;
        }

        mesh.vertices = vertices;
        // Bounds are recalculated so culling follows the moved vertices.
        mesh.RecalculateBounds();
    }

    [ContextMenu("Subdivide")]
    void Subdivide()
    {
        var mesh = GetComponent<MeshFilter>().sharedMesh;
        MeshHelper.Subdivide(mesh, 2);    
        GetComponent<MeshFilter>().sharedMesh = mesh;
    }

    [ContextMenu("GetLength")]
    void LogVertexCount()
    {
        print(GetComponent<MeshFilter>().sharedMesh.vertices.Length);
    }
}
