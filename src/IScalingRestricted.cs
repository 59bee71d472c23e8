/*
 * Registers and removes size changers, and exposes a size factor.
 */
using SeltaVel.Modding;

public interface IScalingRestricted : IRestrictedModuleInterface
{
	void AddSizeChanger(SizeChanger newSizeChanger);

	void RemoveSizeChanger(SizeChanger oldSizeChanger);

	float SizeFactor { get; }
}
