/*
 * Describes a spawn location either as a fixed world position and yaw, or as an offset and yaw
 * relative to a force that is found by ForceId among an instance's fleets. The position lookup
 * takes the force's frame from its live spawned object when there is one, otherwise from its
 * placement within its fleet, and maps the local offset into that frame. The rotation lookup
 * prefers the live force's yaw and otherwise uses the in-fleet rotation. Both return false when no
 * usable force matches, and then leave the ref argument untouched.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.SpawnPoints
{
	[Serializable]
	public class InstanceSpawnPoint
	{
		public ObjectId ForceId { get; set; }
		public Vector3d Position { get; set; }
		public float RotationYaw { get; set; }
		public SpawnPointReference ReferenceFrame { get; set; }
		public string Description { get; set; }
		public string Name { get; set; }
		public ObjectId Id { get; set; }
		public int ChairIndex { get; set; }
		public SpawnReuse Reuse { get; set; }

		/// <summary>
		/// True only for a force-relative point with a zero offset; it is derived from other
		/// properties, so it is excluded from JSON.
		/// </summary>
		[JsonIgnore]
		public bool ChairSpawnDesired =>
			Position == Vector3d.Zero &&
			ReferenceFrame == SpawnPointReference.Force;

		public InstanceSpawnPoint()
		{
			// New points default to world space with no linked force.
			ReferenceFrame = SpawnPointReference.WorldPosition;
			Description = "";
			Name = "";
			ForceId = ObjectId.NoLinkage;
			Reuse = SpawnReuse.InitialSpawn;
			Id = new ObjectId(true);
		}

		public bool GetUniversePosition(InstanceSpecification instanceToSearch, ref Vector3d P)
		{
			if (ReferenceFrame == SpawnPointReference.WorldPosition)
			{
				P = Position;
				return true;
			}
			// Only the first force whose Id equals ForceId is considered, and the search ends at
			// that force whether or not it yields a position.
			foreach (var fleet in instanceToSearch.Factions.AllFleets())
			{
				var worldStateForce = fleet.Forces.FirstOrDefault(I => I.Id == ForceId);
				if (worldStateForce != null)
				{
					if (worldStateForce.Spawned)
					{
						// A spawned force whose live object is null or deleted gives false here
						// instead of falling back to its fleet placement.
						if (worldStateForce.SpawnedForce != null && !worldStateForce.SpawnedForce.Deleted)
						{
							var sf = worldStateForce.SpawnedForce;
							var fp = sf.GetUniversalPositionOfForce(true);
							var fr = sf.GetGameRotationOfForceYOnly();
							P = Transforms.LocalToGlobal(Position, fp, fr);
						}
						else
						{
							return false;
						}
					}
					else
					{
						// For an unspawned force, the fleet transform is combined with the force's
						// in-fleet position and rotation, and the offset is then applied in that
						// combined frame.
						var forcePosition = Transforms.LocalToGlobal(worldStateForce.PositionInFleet, fleet.Position, fleet.Rotation);
						var forceRotation = Transforms.LocalRotationToGlobalRotation(worldStateForce.RotationInFleet, fleet.Rotation);
						P = Transforms.LocalToGlobal(Position, forcePosition, forceRotation);
					}

					return true;
				}
			}

			return false;
		}

		public bool GetWorldRotation(ref Quaternion R)
		{
			if (ReferenceFrame == SpawnPointReference.WorldPosition)
			{
				R = Quaternion.Euler(0f, RotationYaw, 0f);
				return true;
			}

			// Searches InstanceSpecification.i rather than a passed instance, and uses the live
			// Y-only rotation of a spawned force, else the in-fleet rotation.
			foreach (var fleet in InstanceSpecification.i.Factions.AllFleets())
			{
				// The return inside the loop means only the first matching force is ever used.
				foreach (var item in fleet.Forces.Where(force => force.Id == ForceId))
				{
					var forceRotation = Transforms.LocalRotationToGlobalRotation(item.RotationInFleet, fleet.Rotation);
					if (item.Spawned && item.SpawnedForce != null && !item.SpawnedForce.Deleted)
						forceRotation = item.SpawnedForce.GetGameRotationOfForceYOnly();
					// RotationYaw is treated as local to the force's frame and composed with the
					// force's rotation.
					R = Transforms.LocalRotationToGlobalRotation(QuaternionExtensions.Euler(0f, RotationYaw, 0f), forceRotation);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Every property is copied, and a null Id is replaced with a fresh one, so the copy never
		/// has a null Id.
		/// </summary>
		public InstanceSpawnPoint DeepCopy()
		{
			return new InstanceSpawnPoint
			{
				ForceId = ForceId,
				Position = Position,
				RotationYaw = RotationYaw,
				ReferenceFrame = ReferenceFrame,
				Description = Description,
				Name = Name,
				Id = Id ?? new ObjectId(true),
				ChairIndex = ChairIndex,
				Reuse = Reuse
			};
		}
	}
}
