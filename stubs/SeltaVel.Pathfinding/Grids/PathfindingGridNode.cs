// Replacement for the framework's PathfindingGridNode, written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;

namespace SeltaVel.Pathfinding.Grids
{
	/// <summary>
	/// One square of the navigation grid laid over the sea, at its place in the grid, with the nav
	/// solutions that bear on it.
	/// </summary>
	public class PathfindingGridNode
	{
		public PathfindingGridNode(int totalGridX, int totalGridY, float cellSize)
		{
			TotalGridX = totalGridX;
			TotalGridY = totalGridY;
			CellSize = cellSize;
		}

		public int TotalGridX { get; private set; }

		public int TotalGridY { get; private set; }

		public float CellSize { get; private set; }

		public NavSolutionReferences NavSolutionReferences { get; } = new NavSolutionReferences();

		/// <summary>The universal position of the square's centre at sea level.</summary>
		public Vector3d UniversalPositionAtWaterLevel(UniversalFrame frame)
		{
			return new Vector3d((TotalGridX + 0.5) * CellSize, 0.0, (TotalGridY + 0.5) * CellSize);
		}
	}
}
