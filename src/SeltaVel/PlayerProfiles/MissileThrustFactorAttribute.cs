namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the thrust of missiles.
	/// </summary>
	public class MissileThrustFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
