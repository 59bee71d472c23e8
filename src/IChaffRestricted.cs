/*
 * Records chaff volume with timestamps and reports volume, range increase and error.
 */
using SeltaVel.Modding;

public interface IChaffRestricted : IRestrictedModuleInterface
{
	void RegisterChaffVolume(float amount, float timeStamp);
	float GetChaffVolume();
    float GetChaffRangeIncrease();
	float GetChaffError();
}
