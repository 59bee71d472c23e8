// Replacement for the framework's SafeMeshChunk (a safe mesh built by combining other meshes), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
	public class SafeMeshChunk : SafeMeshAbstract
	{
		/// <summary>Paints every vertex of the mesh the colour.</summary>
		public void Recolor(Color color)
		{
			Mesh mesh = GetMesh();
			if (mesh == null)
			{
				return;
			}
			Color[] colors = new Color[mesh.vertexCount];
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = color;
			}
			mesh.colors = colors;
		}
	}
}
