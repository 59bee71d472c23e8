/*
 * Builds a construct for a force and supplies a force name and construct type; drones are fetched
 * by index, each returning its own maker, local position and rotation.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
	public interface IConstructMaker
	{
		bool AssignNameToForce { get; set; }
		MainConstruct GetConstruct(Force force, bool forceIsNew);
		int DroneCount { get; }
		bool GetDrone(int iDroneIndex, out IConstructMaker maker, out Vector3 localPosition, out Quaternion localRotation);
		string GetNameForForce();
		enumConstructableTypes GetConstructType();
	}
}
