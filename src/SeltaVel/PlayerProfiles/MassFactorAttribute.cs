namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the mass of blocks.
	/// </summary>
	public class MassFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
