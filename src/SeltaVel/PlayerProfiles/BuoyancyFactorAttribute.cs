namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the buoyancy of blocks.
	/// </summary>
	public class BuoyancyFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
