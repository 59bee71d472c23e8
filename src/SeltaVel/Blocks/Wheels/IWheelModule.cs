/*
 * Contract for a module that holds wheels and groups them into Track objects. Wheels are added or
 * removed, and tracks are built automatically or by hand, with CanWheelBeAdded checking a wheel
 * against a track or another wheel. GridcastAWheel casts from a point along a direction within a
 * range and returns the hit through its out parameter.
 */
using System.Collections.Generic;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Blocks.Wheels
{
	public interface IWheelModule : IWheelModuleRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void AddWheel(IWheel wheel);

		void RemoveWheel(IWheel wheel);

		void AddAutomaticTracks(bool onlyFree);

		void AddAutomaticTracks(IWheel wheel, bool onlyFree);

		void RemoveAllTracks();

		void RemoveTrack(IWheel wheel);

		void RemoveTrack(Track track);

		ICollection<Track> GetTracks();

		bool CanWheelBeAdded(Track track, IWheel wheel);

		bool CanWheelBeAdded(IWheel track, IWheel wheel);

		void AddTrack(IWheel wheel);

		void AddToTrack(IWheel track, IWheel wheel);

		List<IWheel> GetWheels();

		bool GridcastAWheel(Vector3 outPoint, Vector3 direction, float range, out RaycastHit hitPoint);
	}
}
