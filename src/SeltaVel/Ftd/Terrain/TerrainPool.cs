/*
 * Holds a fixed set of pooled TerrainParent tiles, created up front unless unit testing, and hands
 * them out by map coordinate or by availability. GetAvailable and TestIfNeeded decide which tiles
 * can be reused or hidden, and AssignExistingToMapBoardSections relinks tiles whose map info still
 * matches after a map change.
 */
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
	public class TerrainPool
	{
		/// <summary>
		/// Read only when a pool is constructed; changing it later does not resize an existing
		/// pool.
		/// </summary>
		public static int MaxPoolSize = 100;

		public TerrainParent[] Terrains;

		public TerrainPool()
		{
			Terrains = new TerrainParent[MaxPoolSize];
			for (int i = 0; i < Terrains.Length; i++)
			{
				if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
				{
					Terrains[i] = GenerateTerrainParent(i);
				}
			}
		}

		public void Reset()
		{
			for (int i = 0; i < this.Terrains.Length; i++)
			{
				if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
				{
					// Passing false keeps each tile's map info latched, so
					// AssignExistingToMapBoardSections can reuse it.
					this.Terrains[i].DisableAndWaitForNewAssignment(false);
					this.Terrains[i].ConfirmTerrainDimensions();
				}
			}	
		}

		public TerrainParent Get(BoardAndTerrainCoord v)
		{
			foreach (TerrainParent current in this.Terrains)
			{
				// Linear scan where the first latched tile with matching coordinates wins; null
				// means no tile is assigned there.
				if (current.MapInfoLatch.IsLatched && current.MapInfoLatch.Them.BoardAndTerrainCoordinates.CompareTo(v))
				{
					return current;
				}
			}
			return null;
		}

		///<summary>
		/// Find a terrain parent that is Idle or, failing that, the oldest TerrainParent marked as Finished.
		///</summary>
		public TerrainParent GetAvailable()
		{
			float longestSinceSpawned = 0f;
			float timeSinceSpawned = 0f;
			TerrainParent result = null;
			Vector3 position = SeltaVel.Core.Constants.Get.CamData.Position;
			foreach (TerrainParent current in this.Terrains)
			{
				// Any Idle tile is returned at once; Generating and HeightmapSet tiles are never
				// chosen.
				if (current.State == TerrainParent.TerrainGenerationState.Idle)
				{
					return current;
				}
				if (current.State == TerrainParent.TerrainGenerationState.Finished)
				{
					timeSinceSpawned = current.TimeSinceSpawned;
					// The strict comparison starting from 0 means a Finished tile with zero
					// elapsed time is never picked, and the result is null when no tile qualifies.
					if (timeSinceSpawned > longestSinceSpawned)
					{
						longestSinceSpawned = timeSinceSpawned;
						result = current;
					}
				}
			}
			return result;
		}

		public static bool TestIfNeeded(TerrainParent TP)
		{
			// if there are any constructables over this terrain don't let it go
			if (StaticConstructablesManager.constructables.Any(t => TP.IsObjectOverTerrain(t.SafePosition)))
			{
				return true;
			}
			// if there is a local player
			if (StaticPlayers.localPlayer != null)
			{
				// and they are over this particular terrain
				if (TP.IsObjectOverTerrain(StaticPlayers.localPlayer.SafePosition))
				{
					return true;
				}
			}
				
			return false;
		}

		private TerrainParent GenerateTerrainParent(int index)
		{
			GameObject gameObject = new GameObject();
			gameObject.name = "Terrain Parent #" + index;
			gameObject.transform.parent = GAMESTATE.T_TERRAIN;
			TerrainParent result = gameObject.AddComponent<TerrainParent>();
			return result;
		}

		public void AssignExistingToMapBoardSections()
		{
			for (int i = 0; i < this.Terrains.Length; i++)
			{
				TerrainParent terrainParent = this.Terrains[i];
				if (terrainParent.MapInfoLatch.IsLatched)
				{
					MapTerrainInfo terrainInfo = terrainParent.MapInfoLatch.Them.BoardAndTerrainCoordinates.TerrainInfo;
					if (terrainInfo != null)
					{
						// A tile is kept only if its stored map info still matches the current
						// info for its coordinates; any other latched tile is unlatched and left
						// Idle.
						if (terrainInfo.CompareVariablesTo(terrainParent.MapInfoLatch.Them))
						{
							terrainInfo.TerrainParentLatch.LatchToThis(terrainParent); 
							terrainParent.MoveIntoPosition();
							continue;
						}
					}

					terrainParent.DisableAndWaitForNewAssignment(true);
				}
			}
		}
	}
}
