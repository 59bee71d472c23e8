namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Multiplies the muzzle speed of CRAM shells.
	/// </summary>
	public class CramSpeedFactorAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
