namespace SeltaVel.GridCasts
{
	/// <summary>
	/// Whether the caster must set a hit's exit point itself, from the faces of the cell the ray
	/// leaves, because the block could not give a precise one.
	/// </summary>
	public enum OutpointResetType
	{
		NoDontReset,
		YesPleaseResetToUseGlobalNormals
	}
}
