/*
 * Animates a mesh every frame by moving each vertex of its rest pose with 3D Perlin noise that
 * drifts over time. Start takes the shared mesh of the attached MeshFilter, copies its vertices
 * once and sizes a working list to match. Update rebuilds that list from the stored base vertices
 * and writes it back into the mesh. Because Update indexes the lists that Start fills, Start must
 * run first.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Collections;

public class CrumpleMesh : MonoBehaviour
{
    public float scale;
    public float speed;

    public bool recalculateNormals;

    public Perlin noise;

    public List<Vector3> baseVertices = new List<Vector3>();

    public List<Vector3> vertices = new List<Vector3>();

    public Mesh mesh;

    public CrumpleMesh()
    {
        this.scale = 1f;
        this.speed = 1f;
    }

    public void Start()
    {
        // This is sharedMesh, so every object that uses the same mesh asset sees the writes made
        // in Update.
        this.mesh = ((MeshFilter)base.GetComponent(typeof(MeshFilter))).sharedMesh;
        this.mesh.GetVertices(this.baseVertices);
        // Gives the working list the same length as the base list so that Update can assign by
        // index.
        CollectionsHelpers.Resize<Vector3>(this.vertices, this.baseVertices.Count);
        this.noise = new Perlin();
    }

    public void Update()
    {

        CodeProfiler.Begin("crumpleMesh");
        // Each axis gets its own constant offset so the three noise samples come from different
        // regions and move independently.
        float offsetX = Time.time * this.speed + 0.1365143f;
        float offsetY = Time.time * this.speed + 1.21688f;
        float offsetZ = Time.time * this.speed + 2.5564f;
        float verticalWeight = 1f;
        for (int i = 0; i < this.vertices.Count; i++)
        {
            Vector3 vertex = this.baseVertices[i];
            // Scales vertical movement by horizontal distance: a vertex at x 0.5, z -0.5 gets
            // weight 0.5, and one on the y axis gets 0.
            verticalWeight = (Mathf.Abs(vertex.x) + Mathf.Abs(vertex.z)) / 2f;
            vertex.x += this.noise.Noise(offsetX + vertex.x, offsetX + vertex.y, offsetX + vertex.z) * this.scale;
            // vertex.x has already been displaced here, so this sample and the z sample below read
            // the displaced coordinates.
            vertex.y += this.noise.Noise(offsetY + vertex.x, offsetY + vertex.y, offsetY + vertex.z) * this.scale * verticalWeight;
            vertex.z += this.noise.Noise(offsetZ + vertex.x, offsetZ + vertex.y, offsetZ + vertex.z) * this.scale;
            this.vertices[i] = vertex;
        }
        this.mesh.SetVertices(this.vertices);
        if (this.recalculateNormals)
        {
            this.mesh.RecalculateNormals();
        }
        // Bounds are recomputed after the vertices move so that culling uses the displaced shape.
        this.mesh.RecalculateBounds();
        CodeProfiler.End("crumpleMesh");
    }

    public void Main()
    {
    }
}
