namespace SeltaVel.Ftd.Planets.World.Distances
{
	/// <summary>
	/// Which board-section dimension StaticWorld.GetBoardSectionOffset works on (0 = east-west, 1 = north-south).
	/// The distance grid shifts its first index (x) by the South value and its second (y) by the North value.
	/// </summary>
	public static class GridMapSections
	{
		public const int South = 0;

		public const int North = 1;
	}
}
