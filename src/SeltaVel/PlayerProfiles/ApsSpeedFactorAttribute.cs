namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the muzzle speed of advanced cannon shells.
	/// </summary>
	public class ApsSpeedFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
