/*
 * Adds prototype systems at a local position; RemoveParameters takes only the PrototypeSystem, so
 * no position is needed to remove one.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Modding;

public interface IAutoSyncroniserRestricted : IRestrictedModuleInterface
{
	void AddParameters(PrototypeSystem p, Vector3i LP);

	void RemoveParameters(PrototypeSystem p);

	IAutoSyncProto GetSyncer();
}
