namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Material that one unit of storage volume holds.
	/// </summary>
	public class RawResourceStoragePerVolumeAttribute : GameConfigAttribute
	{
		public override float DefaultValue => 1000f;
	}
}
