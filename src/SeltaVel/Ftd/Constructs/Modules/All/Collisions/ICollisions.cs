/*
 * Adds OnCollisionEnter, taking a UnityEngine Collision, to ICollisionsRestricted.
 */
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Collisions
{
	public interface ICollisions : ICollisionsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void OnCollisionEnter(Collision collision);
	}
}
