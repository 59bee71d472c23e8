/*
 * Runs against either a construct or a force and exposes a universal position and a rotation.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
	public interface IBlueprintPositioning
	{
		void Run(MainConstruct construct);
		void Run(Force force);
		Vector3d UniversalPosition { get; }
		Quaternion Rotation { get; }
	}
}
