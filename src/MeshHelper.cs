using System.Collections.Generic;
using UnityEngine;

public static class MeshHelper
{
    /// <summary>
    /// Splits every triangle of the mesh into level x level smaller ones (level 2 gives 4, level 3
    /// gives 9). Points on a shared edge are shared by both neighbours; positions, normals and uvs
    /// are interpolated. A level below 2 leaves the mesh as it is.
    /// </summary>
    public static void Subdivide(Mesh mesh, int level)
    {
        if (level < 2)
            return;

        Vector3[] oldVertices = mesh.vertices;
        Vector3[] oldNormals = mesh.normals;
        Vector2[] oldUvs = mesh.uv;
        int[] oldTriangles = mesh.triangles;
        bool hasNormals = oldNormals != null && oldNormals.Length == oldVertices.Length;
        bool hasUvs = oldUvs != null && oldUvs.Length == oldVertices.Length;

        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();
        var uvs = new List<Vector2>();
        var triangles = new List<int>();
        // A new point is known by the old vertices it is made of and their weights (out of level).
        var points = new Dictionary<(int, int, int, int, int, int), int>();

        int[,] grid = new int[level + 1, level + 1];
        for (int t = 0; t + 2 < oldTriangles.Length; t += 3)
        {
            int a = oldTriangles[t];
            int b = oldTriangles[t + 1];
            int c = oldTriangles[t + 2];

            // grid[i, j] is the point i/level of the way to a and j/level of the way to b from c.
            for (int i = 0; i <= level; i++)
            {
                for (int j = 0; i + j <= level; j++)
                {
                    int k = level - i - j;
                    var key = PointKey(a, i, b, j, c, k);
                    if (!points.TryGetValue(key, out int index))
                    {
                        index = vertices.Count;
                        points.Add(key, index);
                        float wa = (float)i / level;
                        float wb = (float)j / level;
                        float wc = (float)k / level;
                        vertices.Add(oldVertices[a] * wa + oldVertices[b] * wb + oldVertices[c] * wc);
                        if (hasNormals)
                            normals.Add((oldNormals[a] * wa + oldNormals[b] * wb + oldNormals[c] * wc).normalized);
                        if (hasUvs)
                            uvs.Add(oldUvs[a] * wa + oldUvs[b] * wb + oldUvs[c] * wc);
                    }
                    grid[i, j] = index;
                }
            }

            // Both kinds of small triangle keep the winding of (a, b, c).
            for (int i = 0; i < level; i++)
            {
                for (int j = 0; i + j < level; j++)
                {
                    triangles.Add(grid[i, j]);
                    triangles.Add(grid[i + 1, j]);
                    triangles.Add(grid[i, j + 1]);
                    if (i + j + 2 <= level)
                    {
                        triangles.Add(grid[i + 1, j]);
                        triangles.Add(grid[i + 1, j + 1]);
                        triangles.Add(grid[i, j + 1]);
                    }
                }
            }
        }

        mesh.vertices = vertices.ToArray();
        if (hasNormals)
            mesh.normals = normals.ToArray();
        if (hasUvs)
            mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
    }

    // The old vertices with a non-zero weight, in index order, each with its weight; unused slots are -1.
    private static (int, int, int, int, int, int) PointKey(int a, int wa, int b, int wb, int c, int wc)
    {
        var parts = new SortedDictionary<int, int>();
        if (wa > 0) parts[a] = wa;
        if (wb > 0) parts[b] = (parts.TryGetValue(b, out int sb) ? sb : 0) + wb;
        if (wc > 0) parts[c] = (parts.TryGetValue(c, out int sc) ? sc : 0) + wc;

        int[] key = { -1, -1, -1, -1, -1, -1 };
        int n = 0;
        foreach (var part in parts)
        {
            key[n++] = part.Key;
            key[n++] = part.Value;
        }
        return (key[0], key[1], key[2], key[3], key[4], key[5]);
    }
}
