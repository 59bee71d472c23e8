/*
 * Two value types for cells of a terrain heightmap, addressed by TerrainX and TerrainY, which
 * TerrainParent.GlobalPosToTerrain derives from world z and world x respectively. Their bounds,
 * clamping and stitch tests read the current board layout's HeightMapResolution and StitchWidth on
 * every call, so they follow any layout change. TerrainPoint also carries the normalised height
 * and the altitude found for its cell.
 */
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain
{
	public struct TerrainPointNoAltitude
	{
		public int TerrainX
		{
			get;
			set;
		}

		public int TerrainY
		{
			get;
			set;
		} 

		public TerrainPointNoAltitude(int x, int y)
		{
			this.TerrainX = x;
			this.TerrainY = y;
		}

		public bool InBounds
		{
			get
			{
				// Valid indices run from 0 to HeightMapResolution - 1 on both axes; for example, 0
				// to 512 for a resolution of 513.
				return this.TerrainX >= 0 && this.TerrainY >= 0 && this.TerrainX <= WorldSpecification.i.BoardLayout.HeightMapResolution - 1 && this.TerrainY <= WorldSpecification.i.BoardLayout.HeightMapResolution - 1;
			}
		}

		public int TerrainXClamped
		{
			get
			{
				return Mathf.Clamp(this.TerrainX, 0, WorldSpecification.i.BoardLayout.HeightMapResolution - 1);
			}
		}

		public int TerrainYClamped
		{
			get
			{
				return Mathf.Clamp(this.TerrainY, 0, WorldSpecification.i.BoardLayout.HeightMapResolution - 1);
			}
		}

		public bool InStitchZone
		{
			get
			{
				// True within StitchWidth of any edge; for example, with resolution 513 and width
				// 8, a TerrainX below 8 or above 505.
				return this.TerrainX < WorldSpecification.i.BoardLayout.StitchWidth || this.TerrainY < WorldSpecification.i.BoardLayout.StitchWidth || this.TerrainX > WorldSpecification.i.BoardLayout.HeightMapResolution - WorldSpecification.i.BoardLayout.StitchWidth || this.TerrainY > WorldSpecification.i.BoardLayout.HeightMapResolution - WorldSpecification.i.BoardLayout.StitchWidth;
			}
		}

		public bool InStitchZoneNorth
		{
			get
			{
				// The high-X band counts as north and the high-Y band as east, while the low bands
				// are south and west.
				return this.TerrainX > WorldSpecification.i.BoardLayout.HeightMapResolution - WorldSpecification.i.BoardLayout.StitchWidth;
			}
		}

		public bool InStitchZoneEast
		{
			get
			{
				return this.TerrainY > WorldSpecification.i.BoardLayout.HeightMapResolution - WorldSpecification.i.BoardLayout.StitchWidth;
			}
		}

		public bool InStitchZoneSouth
		{
			get
			{
				return this.TerrainX < WorldSpecification.i.BoardLayout.StitchWidth;
			}
		}

		public bool InStitchZoneWest
		{
			get
			{
				return this.TerrainY < WorldSpecification.i.BoardLayout.StitchWidth;
			}
		}

		/// <summary>
		/// Mirrors the point across the grid: east or west flips TerrainY, and any other direction
		/// flips TerrainX; for example, with resolution 513, TerrainY 510 becomes 2.
		/// </summary>
		public TerrainPointNoAltitude GetStitchComposite(CompassPoint eCompass)
		{
			if (eCompass == CompassPoint.East || eCompass == CompassPoint.West)
			{
				return new TerrainPointNoAltitude(this.TerrainX, WorldSpecification.i.BoardLayout.HeightMapResolution - this.TerrainY - 1);
			}
			return new TerrainPointNoAltitude(WorldSpecification.i.BoardLayout.HeightMapResolution - this.TerrainX - 1, this.TerrainY);
		}

	}

	public struct TerrainPoint
	{
		public int TerrainX
		{
			get;
			set;
		}

		public int TerrainY
		{
			get;
			set;
		}

		public float HeightmapValue
		{
			get;
			set;
		}

		public float Altitude
		{
			get;
			set;
		}

		public TerrainPoint(int x, int y, float heightmapValue, float altitude)
		{
			this.TerrainX = x;
			this.TerrainY = y;
			this.HeightmapValue = heightmapValue;
			this.Altitude = altitude;
		}

		public bool InBounds
		{
			get
			{
				return this.TerrainX >= 0 && this.TerrainY >= 0 && this.TerrainX <= WorldSpecification.i.BoardLayout.HeightMapResolution - 1 && this.TerrainY <= WorldSpecification.i.BoardLayout.HeightMapResolution - 1;
			}
		}

		public int TerrainXClamped
		{
			get
			{
				// Pulls an off-grid index to the nearest edge index; CheckBuildability uses these
				// for its flatness test.
				return Mathf.Clamp(this.TerrainX, 0, WorldSpecification.i.BoardLayout.HeightMapResolution - 1);
			}
		}

		public int TerrainYClamped
		{
			get
			{
				return Mathf.Clamp(this.TerrainY, 0, WorldSpecification.i.BoardLayout.HeightMapResolution - 1);
			}
		}
	}
}
