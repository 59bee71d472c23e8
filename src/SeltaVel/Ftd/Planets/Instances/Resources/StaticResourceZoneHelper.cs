/*
 * Keeps one static registry of resource zones, shared by all callers and free of duplicates, and
 * answers position queries over it. Position tests use squared distance from each zone's
 * SafePosition. Zones that fail WorthDisplaying are skipped, and merged-away zones are skipped
 * unless the caller includes them. ClearOnLoad destroys every registered zone and then empties the
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SeltaVel.Core.Threading;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
	public static class StaticResourceZoneHelper
	{
		public static List<IResourceZone> GetFullList()
		{
			// Returns the live list itself, so callers see later registrations and can change the
			// registry directly.
			return _resourceZones;
		}

		public static void RegisterResourceZone( IResourceZone newResourceZone )
		{
			if (!_resourceZones.Contains( newResourceZone ))
			{
				_resourceZones.Add( newResourceZone );
			}
		}

		public static void UnregisterResourceZone( IResourceZone rz )
		{
			if (_resourceZones.Contains( rz ))
			{
				_resourceZones.Remove( rz );
			}
		}

		public static void ClearOnLoad()
		{
			for (int _i = 0; _i < _resourceZones.Count; _i++)
				if (_resourceZones[_i] != null)
					_resourceZones[_i].DestroyNow();

			_resourceZones.Clear();
		}

		/// <summary>
		/// When zones overlap, returns the first match in registration order, not the nearest one.
		/// Height is ignored because v.y is zeroed.
		/// </summary>
		public static bool AmIInResourceZone( this Vector3 globalPos, out IResourceZone selectedZone, bool includeMergedZones )
		{
			selectedZone = null;

			foreach (IResourceZone zone in _resourceZones)
			{
				if (zone != null && zone.MapResourceZone.WorthDisplaying())
				{
					// dont include merged in here for player viewing
					if(includeMergedZones || !zone.MapResourceZone.ZoneIsMergedOutOfExistance)
					{
						Vector3 v = globalPos - zone.SafePosition;
						v.y = 0f;
						if (Vector3.SqrMagnitude( v ) < (zone.RadiusSquared))
						{
							selectedZone = zone;
							return true;
						}
					}
				}
			}

			return false;
		}


		public static IResourceZone GetClosestResourceZone( Vector3 gp )
		{
			IResourceZone closestZone = null;
			float closestSqrDistance = float.PositiveInfinity;
			// Measures full 3D distance, height included, and returns null when no zone qualifies.
			foreach(IResourceZone candidateZone in StaticResourceZoneHelper._resourceZones)
			{
				// Don't include ponts worth not displaying, or merged zones
				if(candidateZone.MapResourceZone.WorthDisplaying())
				{
					if(!candidateZone.MapResourceZone.ZoneIsMergedOutOfExistance)
					{
						float sqrMagnitude = (candidateZone.SafePosition - gp).sqrMagnitude;
						if(sqrMagnitude < closestSqrDistance)
						{
							closestSqrDistance = sqrMagnitude;
							closestZone = candidateZone;
						}
					}
				}
			}
			return closestZone;
		}

		public static bool IsThereAResourceZoneInThisBoardSection( SeltaVel.Ftd.Planets.World.Layouts.BoardCoord v2 )
		{
			// Checks the zones of the current InstanceSpecification.i, not the registered zone
			// list.
			foreach(var v in InstanceSpecification.i.ResourceZones.Zones)
				if(v.BoardCoordinates.Equals( v2 ))
					return true;
			return false;
		}

		private static readonly List<IResourceZone> _resourceZones = new List<IResourceZone>();
	}


}
