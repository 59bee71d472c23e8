/*
 * Contract with one parameterless CycleGive method and no return value.
 */
namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
	public interface I_cInput_cResourceStorage
	{
		void CycleGive();
	}
}
