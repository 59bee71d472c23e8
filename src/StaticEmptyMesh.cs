/*
 * Builds a shared mesh once in the static constructor: a single triangle at (0,0,0), (0,1,0) and
 * (1,1,0) in the XY plane, with matching UVs and tangents. Every user shares this same Mesh
 * instance, so changes to it affect all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public static class StaticEmptyMesh
{
    public static Mesh EmptyMesh;

    static StaticEmptyMesh()
    {
        EmptyMesh = new Mesh();

        EmptyMesh.Clear();
        var vertices = new List<Vector3>
        {
            Vector3.zero,
            Vector3.up,
            new Vector3(1,1,0)
        };

        EmptyMesh.SetVertices(vertices);

        var uvs = new List<Vector2>
        {
            Vector2.zero,
            Vector2.up,
            Vector2.one,
        };

        EmptyMesh.SetUVs(0, uvs);
        var triangles = new List<int>
        {
            0,
            1,
            2,
        };
        // The triangles are set after the vertices because the indices must refer to vertices that
        // already exist.
        EmptyMesh.SetTriangles(triangles, 0);

        // There is one tangent per vertex, and the count has to match the three vertices.
        var tangents = new List<Vector4>
        {
            new Vector4(1, 0, 0, 1),
            new Vector4(1, 0, 0, 1),
            new Vector4(1, 0, 0, 1),
        };

        EmptyMesh.SetTangents(tangents);
    }
}
