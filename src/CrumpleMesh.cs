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
        // Works on the shared mesh, so every object using that mesh shows the same wobble. The
        // rest shape is read once here.
        this.mesh = ((MeshFilter)base.GetComponent(typeof(MeshFilter))).sharedMesh;
        this.mesh.GetVertices(this.baseVertices);
        CollectionsHelpers.Resize<Vector3>(this.vertices, this.baseVertices.Count);
        this.noise = new Perlin();
    }

    public void Update()
    {

        CodeProfiler.Begin("crumpleMesh");
        // Each axis gets a different offset, so x, y and z sample different points of the noise
        // field.
        float num = Time.time * this.speed + 0.1365143f;
        float num2 = Time.time * this.speed + 1.21688f;
        float num3 = Time.time * this.speed + 2.5564f;
        float num4 = 1f;
        for (int i = 0; i < this.vertices.Count; i++)
        {
            Vector3 vector = this.baseVertices[i];
            // The weight comes from the undisplaced vertex: (0.5, 0, -1.5) gives (0.5 + 1.5) / 2 =
            // 1, a full vertical offset, while a vertex at the origin gets none.
            num4 = (Mathf.Abs(vector.x) + Mathf.Abs(vector.z)) / 2f;
            vector.x += this.noise.Noise(num + vector.x, num + vector.y, num + vector.z) * this.scale;
            // This line uses the already shifted x, so the x step must stay before it.
            vector.y += this.noise.Noise(num2 + vector.x, num2 + vector.y, num2 + vector.z) * this.scale * num4;
            vector.z += this.noise.Noise(num3 + vector.x, num3 + vector.y, num3 + vector.z) * this.scale;
            this.vertices[i] = vector;
        }
        this.mesh.SetVertices(this.vertices);
        if (this.recalculateNormals)
        {
            this.mesh.RecalculateNormals();
        }
        this.mesh.RecalculateBounds();
        CodeProfiler.End("crumpleMesh");
    }

    public void Main()
    {
    }
}
