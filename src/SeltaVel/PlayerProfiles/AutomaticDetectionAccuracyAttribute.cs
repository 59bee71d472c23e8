namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How accurately contacts are detected without detection equipment: 1 is fully, 0 not at all.
	/// </summary>
	public class AutomaticDetectionAccuracyAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1f;
	}
}
