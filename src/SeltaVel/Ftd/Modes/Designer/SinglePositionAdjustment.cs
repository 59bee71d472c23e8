/*
 * Represents planned spawns of faction designs before they are created: each ToSpawn keeps a
 * universal position, rotation and team, shows a labelled box in the world, and owns a position
 * adjuster. The adjuster avoids every current force and every other planned spawn in the shared
 * list, skipping its own entry. Relocate asks the adjuster for a clear spot, lifts it to terrain
 * level and moves the box with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Id;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Terrain;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Designer
{
	public class PositionAdjustmentSpawnUi : PositionAdjustmentSingleEntity
	{
		public List<ToSpawn> Spawns { get; }

		public ToSpawn Ignore { get; }

		private List<IAvoidable> _list = new List<IAvoidable>();

		public PositionAdjustmentSpawnUi(List<ToSpawn> spawns, ToSpawn ignore, Vector3 min, Vector3 max) : base(min, max)
		{
			Spawns = spawns;
			Ignore = ignore;
		}

		/// <summary>
		/// Reuses one list, cleared on each call, so the returned sequence is only valid until the
		/// next call; the ignored entry is left out so a spawn does not avoid itself.
		/// </summary>
		protected override IEnumerable<IAvoidable> GetThingsToAvoid()
		{
			_list.Clear();
			_list.AddRange(ForceManager.Instance.forces);
			_list.AddRange(Spawns.Where(t => t != Ignore).ToList());
			return _list;
		}
	}

	public static class SpawnExtensions
	{
		/// <summary>
		/// True when any of the given flags is set, not all of them: value A with flags A|B gives
		/// true.
		/// </summary>
		public static bool HasAFlagNoGarbage(this EnemySpawnDifficulty value, EnemySpawnDifficulty flags)
		{
			return (value & flags) != 0;
		}
	}

	public class ToSpawn : IAvoidable
	{
		public WorldSpecificationFactionDesign Unit { get; set; }

		public Vector3d UniversalPositionToSpawnAt { get; set; }

		public Quaternion Rotation { get; set; }

		public ObjectId Team { get; }

		public PositionAdjustmentSpawnUi Adjuster;

		public TextCube Cube;

		public ToSpawn(List<ToSpawn> spawns, WorldSpecificationFactionDesign newSpawn, Vector3d pos, Quaternion rotation, ObjectId team)
		{
			Unit = newSpawn;
			new FactionBlueprintCache().ReadyTheCache(Unit.Id);
			Vector3 a = Unit.GetRandomSpawnPointOffset();
			// x and z come from the requested position; the height comes from the design's random
			// spawn offset.
			UniversalPositionToSpawnAt = new Vector3d(pos.x, a.y, pos.z);
			Rotation = rotation;
			Team = team;
			// The offset hook replaces the vertical offset with the difference between a fresh
			// random spawn height and the current height, so the adjusted point lands at that
			// height.
			Adjuster = new PositionAdjustmentSpawnUi(spawns, this, (Vector3)newSpawn.MinimumDimensions, (Vector3)newSpawn.MaximumDimensions)
			{
				GetSpawnPointOffset = (i,offset) =>
				{
					offset.y = Unit.GetRandomSpawnPointOffset().y - (float)UniversalPositionToSpawnAt.y;
					return offset;
				},
				RotatePlacementByRandomOffset = Unit.GetRandomSpawnRotation
			};
			// The box is placed from the frame-relative bounding box and labelled with the design
			// name on its faces.
			Cube = R_Core.ForceViewBox.InstantiateACopy();
			Cube.SetSizePositionRotation(GetBoundingBox());
			Cube.SetTextLeft(newSpawn.Name);
			Cube.SetTextRight(newSpawn.Name);
			Cube.SetTextUp(newSpawn.Name);
			Cube.SetTextBack(newSpawn.Name);
			Cube.SetTextForward(newSpawn.Name);
			Cube.Active = true;
		}

		public bool Relocate()
		{
			Vector3d a = UniversalPositionToSpawnAt;
			Quaternion b = Quaternion.identity;
			int c = 20;
			float d = 500f;
			// Any result other than Failed counts as success; on failure the stored position and
			// the box stay as they were.
			if (Adjuster.Adjust(ref a, ref b, ref d, 80f, ref c) != RepositionState.Failed)
			{
				a = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(a, 0f);
				UniversalPositionToSpawnAt = a;
				Cube.SetSizePositionRotation(GetBoundingBox());
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Frame-relative box, used to place the in-world cube; GetBoundingBoxUniversal uses the
		/// universal position cast to single precision instead.
		/// </summary>
		public BoundingBox GetBoundingBox()
		{
			return Unit.GetBoundingBox(PlanetList.MainFrame.UniversalPositionToFramePosition(UniversalPositionToSpawnAt), Rotation);
		}

		public BoundingBox GetBoundingBoxUniversal()
		{
			return Unit.GetBoundingBox(UniversalPositionToSpawnAt.ToSingle(), Rotation);
		}

		public bool GetOrderedBoundingBoxUniversal(out BoundingBox box)
		{
			box = null;
			return false;
		}

		/// <summary>
		/// Destroys the box's GameObject; call this when the planned spawn is removed.
		/// </summary>
		public void Deleted()
		{
			UnityEngine.Object.Destroy(Cube.gameObject);
		}
	}
}
