/*
 * Groups avatar bones into three kinds. Breast is zero, so it is the default.
 */
namespace SeltaVel.Ftd.Avatar
{
	public enum BoneType
	{
		Breast,
		Hair,
		Other
	}
}
