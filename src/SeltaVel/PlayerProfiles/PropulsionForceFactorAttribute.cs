namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the force of propulsion blocks.
	/// </summary>
	public class PropulsionForceFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
