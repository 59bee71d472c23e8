/*
 * Gives fixed reference spots on the board: board-section positions built from
 * WorldSpecification.i.BoardLayout.TerrainSize, and universal versions of the same frame values
 * converted through PlanetList.MainFrame. WorldSpecification.i must be set before any of these is
 * called. With a TerrainSize of 2000, the player starts at (1000, 0, -1000) and the enemy at
 * (1000, 0, 1000). The resource spots sit at height 50 on x = 0, at z = -1000 for the player and z
 * = 1000 for the enemy.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.Ftd.Planets
{
	public class StaticCommonPositions : MonoBehaviour
	{
		public static Vector3d NominalStartingUniversalPosition()
		{
			var framePosition = new Vector3(WorldSpecification.i.BoardLayout.TerrainSize / 2f, 0f, -WorldSpecification.i.BoardLayout.TerrainSize / 2f);
			return PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
		}

		public static Vector3d NominalResourceUniversalPosition()
		{
			var framePosition = new Vector3(0f, 50f, -WorldSpecification.i.BoardLayout.TerrainSize / 2f);
			return PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
		}

		/// <summary>
		/// The starting-point variants use a fixed z of -256 whatever the terrain size, so they do
		/// not read WorldSpecification.i.
		/// </summary>
		public static Vector3d NominalResourceUniversalPositionForStartingPoint()
		{
			var framePosition = new Vector3(0f, 50f, -256f);
			return PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
		}

		public static Vector3d NominalEnemyResourceUniversalPosition()
		{
			var framePosition = new Vector3(0f, 50f, WorldSpecification.i.BoardLayout.TerrainSize / 2f);
			return PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
		}

		public static Vector3 NominalResourceBoardSectionPosition()
		{
			var framePosition = new Vector3(0f, 50f, -WorldSpecification.i.BoardLayout.TerrainSize / 2f);
			return framePosition;
		}

		public static Vector3 NominalResourceBoardSectionPositionForStartingPoint()
		{
			var framePosition = new Vector3(0f, 50f, -256f);
			return framePosition;
		}

		public static Vector3 NominalEnemyResourceBoardSectionPosition()
		{
			var framePosition = new Vector3(0f, 50f, WorldSpecification.i.BoardLayout.TerrainSize / 2f);
			return framePosition;
		}

		public static Vector3 NominalEnemyStartingBoardSectionPosition()
		{
			var framePosition = new Vector3(WorldSpecification.i.BoardLayout.TerrainSize / 2f, 0f, WorldSpecification.i.BoardLayout.TerrainSize / 2f);
			return framePosition;
		}
    }
}
