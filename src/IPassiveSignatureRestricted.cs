/*
 * Collects passive signatures: amounts are added for sonar, sound events and wireless, and the
 * sonar and wireless values can be read back.
 */
using SeltaVel.Modding;

public interface IPassiveSignatureRestricted : IRestrictedModuleInterface
{
	void AddSonarSignature(float amount);

	void AddSoundEvent(float amount);

	void AddWirelessSignature(float amount);

	float GetSonarSignature();

	float GetWirelessSignature();
}
