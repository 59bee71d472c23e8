namespace SeltaVel.GridCasts
{
	/// <summary>
	/// What a cast ray passes through on one side of a hit: From is what it came out of, Into is
	/// what follows once it leaves the hit's block.
	/// </summary>
	public enum BarrierCondition
	{
		/// <summary>Not known: the ray stopped inside the block, or nothing set it.</summary>
		None,
		/// <summary>Open space outside every grid.</summary>
		Air,
		/// <summary>Something that is not a construct, such as terrain.</summary>
		NotConstructs,
		/// <summary>A block of a construct's grid.</summary>
		Construct,
		/// <summary>The ray leaves the construct's grid right after this block.</summary>
		OutsideGrid,
		/// <summary>An empty cell inside a construct's grid, bounded by block surfaces.</summary>
		OpenFromSurface
	}
}
