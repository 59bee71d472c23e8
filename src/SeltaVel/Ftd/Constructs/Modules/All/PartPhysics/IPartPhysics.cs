/*
 * Adds concrete inertia tensor, total mass, module mass and velocities types beside the
 * interface-typed mass and velocity views of IPartPhysicsRestricted.
 */
using SeltaVel.Core.Help;
using SeltaVel.Common.Masses;
using SeltaVel.Modding;
using SeltaVel.Core.UniverseRepresentation;

namespace SeltaVel.Ftd.Constructs.Modules.All.PartPhysics
{
	public interface IPartPhysics : IPartPhysicsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		InertiaTensorCalculation InertiaTensor { get; }

		ConstructableMass TotalMass { get; }

		ModuleMass Mass { get; }

		ConstructableVelocities Velocities { get; }
	}
}
