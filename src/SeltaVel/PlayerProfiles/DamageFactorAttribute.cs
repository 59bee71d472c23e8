namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the damage that weapons do.
	/// </summary>
	public class DamageFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
