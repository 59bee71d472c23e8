namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	/// <summary>
	/// Four tile states stored in one byte, valued 0 to 3.
	/// </summary>
	public enum FoWTileState : byte
	{
		Unknown,
		Hidden,
		Explored,
		Visible
	}
}
