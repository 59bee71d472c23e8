/*
 * Eight detection views numbered 0 to 7 in the order listed, with None as the default value 0.
 */
namespace SeltaVel.Ftd.Avatar.Build
{
	public enum DetectionView
	{
		None,
		Heat,
		Radar,
		PassiveRadar,
		WirelessSnoop,
		Sonar,
		PassiveSonar,
		Visible
	}
}
