/*
 * Builds and caches meshes that hold one triangle per cell of a width-by-height grid, split across
 * as many meshes as needed. Each triangle's three vertices share one clip-space position and
 * differ only in their first UV set. The second UV set stores the cell's normalized grid
 * coordinate. GetMeshes rebuilds only when a mesh is missing or the cell count changes, and
 * Cleanup destroys the cached meshes.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    class Triangles
    {
        static Mesh[] meshes;
        static int currentTris;

        static bool HasMeshes()
        {
            if (meshes == null)
            {
                return false;
            }

            for (var i = 0; i < meshes.Length; ++i)
            {
                if (null == meshes[i])
                {
                    return false;
                }
            }

            return true;
        }

        static void Cleanup()
        {
            if (meshes == null)
            {
                return;
            }

            for (var i = 0; i < meshes.Length; ++i)
            {
                if (null != meshes[i])
                {
                    Object.DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }

            meshes = null;
        }

        static Mesh[] GetMeshes(int totalWidth, int totalHeight)
        {
            // The cache is keyed only on the product, so a 4 by 6 grid would reuse meshes built
            // for a 6 by 4 grid.
            if (HasMeshes() && (currentTris == totalWidth * totalHeight))
            {
                return meshes;
            }

            // 21666 triangles at 3 vertices each is 64998 vertices, just under the 65536-vertex
            // limit of 16-bit mesh indices.
            int maxTrisPerMesh = 21666;
            int totalTris = totalWidth * totalHeight;

            currentTris = totalTris;

            // For example, a 200 by 150 grid has 30000 triangles, which needs 2 meshes: one of
            // 21666 triangles and one of 8334.
            meshes = new Mesh[Mathf.CeilToInt((1.0f * totalTris) / (1.0f * maxTrisPerMesh))];

            var details = 0;
            var arrayIndex = 0;
            for (details = 0; details < totalTris; details += maxTrisPerMesh)
            {
                var t = Mathf.FloorToInt(Mathf.Clamp(totalTris - details, 0, maxTrisPerMesh));

                meshes[arrayIndex] = GetMesh(t, details, totalWidth, totalHeight);
                arrayIndex++;
            }

            return meshes;
        }

        static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
        {
            var mesh = new Mesh();
            mesh.hideFlags = HideFlags.DontSave;

            var vertices = new Vector3[triCount * 3];
            var uvs = new Vector2[triCount * 3];
            var uv1s = new Vector2[triCount * 3];
            var triangles = new int[triCount * 3];

            for (var i = 0; i < triCount; i++)
            {
                var i3 = i * 3;
                var index = triOffset + i;
                // The integer division and modulo give column and row, for example index 6 in a
                // 4-wide grid gives column 2, so x is 0.5.
                float x = Mathf.Floor(index % totalWidth) / totalWidth;
                float y = Mathf.Floor(index / totalWidth) / totalHeight;

                // Maps 0..1 to -1..1, so the triangle starts out collapsed to a single point that
                // a shader can later spread using the UVs.
                var v = new Vector3(x * 2 - 1, y * 2 - 1, 1.0f);
                vertices[i3] = v;
                vertices[i3 + 1] = v;
                vertices[i3 + 2] = v;

                uvs[i3] = new Vector2(0.0f, 0.0f);
                uvs[i3 + 1] = new Vector2(1.0f, 0.0f);
                uvs[i3 + 2] = new Vector2(0.0f, 1.0f);

                uv1s[i3] = new Vector2(x, y);
                uv1s[i3 + 1] = new Vector2(x, y);
                uv1s[i3 + 2] = new Vector2(x, y);

                triangles[i3] = i3;
                triangles[i3 + 1] = i3 + 1;
                triangles[i3 + 2] = i3 + 2;
            }

            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uvs;
            mesh.uv2 = uv1s;

            return mesh;
        }
    }
}
