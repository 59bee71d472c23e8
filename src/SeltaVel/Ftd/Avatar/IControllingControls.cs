/*
 * Releases a construct controller. IsNull is a method here, not a property.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface IControllingControls
	{
		void RemoveControl(ConstructableController CC);

		bool IsNull();
	}
}
