// Stand-in for the engine's TerrainCollider, written from its callers.
using System;

namespace UnityEngine
{
	public class TerrainCollider : Collider
	{
		public TerrainData terrainData { get; set; }
	}
}
