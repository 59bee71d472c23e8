/*
 * Returns a health difference over an integer time difference.
 */
using SeltaVel.Modding;

public interface ISuppressionRestricted : IRestrictedModuleInterface
{
	float GetHealthDifference(int timeDifference);
}
