/*
 * Extends the block-level force additions with calls that clear out forces and apply them to
 * vehicle forces on a threaded game object.
 */
using SeltaVel.Common.Forces;
using SeltaVel.Core.UniverseRepresentation;

public interface IMainConstructForceAdditions : IMainConsturctBlockForceAdditions
{
	void CleanOut();

	void ApplyTo(IVehicleForces V, IThreadedGameObject CTransform);
}
