/*
 * Unlike DetectionView, Heat is 0 here but 1 there, so casting by value between the two enums
 * never keeps the name.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
	public enum DetectionViewType
	{
		Heat,
		Radar,
		PassiveRadar,
		Sonar,
		PassiveSonar,
		Visible,
		None,
		Equipment
	}
}
