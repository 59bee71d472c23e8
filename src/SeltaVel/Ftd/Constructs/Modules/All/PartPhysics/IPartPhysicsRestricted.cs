/*
 * Exposes velocities, module mass and total mass only through the IVelocities, IModuleMass and
 * ITotalMass interfaces.
 */
using SeltaVel.Common.Masses;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.PartPhysics
{
	public interface IPartPhysicsRestricted : IRestrictedModuleInterface
	{
		IVelocities iVelocities { get; }

		IModuleMass MassInterface { get; }

		ITotalMass TotalMassInterface { get; }
	}
}
