namespace SeltaVel.Common.Overlaps
{
	/// <summary>
	/// Which ways a turret can turn: about its vertical axis only, about both axes, or in elevation
	/// only. Azimuth and Elevation are other names for the one-axis and elevation-only kinds; None
	/// is a turret whose kind is not known.
	/// </summary>
	public enum AxesCount
	{
		None = -1,
		OneAxis = 0,
		Azimuth = 0,
		TwoAxis = 1,
		PitchOnly = 2,
		Elevation = 2
	}
}
