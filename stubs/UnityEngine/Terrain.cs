// Stand-in for the engine's Terrain, written from its callers: holds its data and settings, samples heights from it, draws nothing.
using System;

namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		public enum MaterialType
		{
			BuiltInStandard = 0, BuiltInLegacyDiffuse = 1, BuiltInLegacySpecular = 2, Custom = 3
		}

		public TerrainData terrainData { get; set; }
		public float basemapDistance { get; set; } = 1000f;
		public float heightmapPixelError { get; set; } = 5f;
		public Material materialTemplate { get; set; }
		public MaterialType materialType { get; set; }
		public bool drawTreesAndFoliage { get; set; } = true;
		public float detailObjectDistance { get; set; } = 80f;
		public float treeDistance { get; set; } = 5000f;
		public bool castShadows { get; set; } = true;

		public static Terrain activeTerrain
		{
			get
			{
				return FindObjectOfType<Terrain>();
			}
		}

		public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
		{
			GameObject go = new GameObject("Terrain");
			go.AddComponent<Terrain>().terrainData = assignTerrain;
			go.AddComponent<TerrainCollider>().terrainData = assignTerrain;
			return go;
		}

		public float SampleHeight(Vector3 worldPosition)
		{
			if (terrainData == null)
			{
				return 0f;
			}
			Vector3 local = worldPosition - transform.position;
			return terrainData.GetInterpolatedHeight(local.x / terrainData.size.x, local.z / terrainData.size.z);
		}

		/// <summary>
		/// Does nothing here.
		/// </summary>
		public void Flush()
		{
		}

		/// <summary>
		/// Ignores all four terrains, unlike Unity, which links the edges of neighbouring terrains.
		/// </summary>
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
		{
		}
	}
}
