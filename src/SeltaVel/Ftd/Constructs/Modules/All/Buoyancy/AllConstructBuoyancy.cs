/*
 * Keeps a list of buoyancy records, one per block, and feeds it to a buoyancy calculator that
 * works out how much of each part sits underwater. On each fixed update the module checks the
 * alive block count, may swap the calculator kind, and otherwise turns the calculator's results
 * into upward forces for the platform physics. The full calculator is used up to 1000 alive blocks
 * and the sparse one above that, with a gap down to 900 before switching back. Block added and
 * removed events keep the record list in step. Cleanup unregisters the update in an earlier phase
 * and tears down the calculator and records in the structure phase.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.Forces;
using SeltaVel.Constructs;
using SeltaVel.Core.Buoyancy;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructables.Physics;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Buoyancy
{
	[ConstructModule(typeof(IBuoyancy), typeof(IBuoyancyRestricted))]
	public class AllConstructBuoyancy : AllConstructModule, IBuoyancy
	{
		private IBuoyancyCalculator _calc;

		private List<BuoyancyObject> _objects = new List<BuoyancyObject>();

		/// <summary>
		/// Reused output buffer: CreateVehicleForces clears and refills this same list on every
		/// call, so callers get the same instance each time.
		/// </summary>
		private List<IVehicleForce> _forces = new List<IVehicleForce>(32);

		public AllConstructBuoyancy(AllConstruct construct) : base(construct)
		{
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			// The update is registered before the calculator exists, so RunFixedUpdate relies on
			// this method finishing before the first fixed tick reaches it.
			_construct.Main.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);

			foreach (Block block in _construct.AllBasics.AliveAndDead.Blocks)
			{
				// Dead blocks get no record here; BlockAdded adds records for blocks that appear
				// later.
				if (block.IsAlive)
				{
					_objects.Add(new BuoyancyObject()
					{
						LocalPosition = block.LocalPosition,
						LocalRotation = block.LocalRotation,
						OurLocalCentre = block.item.SizeInfo.LocalCenter,
						OddShape = block.item.SizeInfo.ArrayPositionsUsed > 1,
						Volume = block.item.SizeInfo.BuoyancyVolume,
						IsAlive = block.IsAlive,
						Identifier = block
					});
				}
			}

			_calc = new BuoyancyCalculatorFull(_objects, GetPosRotReturn());
			// The calculator is given the water level finder so it can compare block positions
			// against the water surface.
			_calc.KickOffIfNeccessary(_construct.WaterLevelRestricted.WaterLevelFinder);
		}

		private IPositionAndRotationReturn GetPosRotReturn()
		{
			// A construct with a game object is tracked through its transform; without one the
			// calculator sees a fixed origin with no rotation.
			if (_construct.GameObject != null)
			{
				return new SeltaVel.Core.Returns.PositionAndRotation.PositionAndRotationReturnTransform(_construct.myTransform);
			}

			return new SeltaVel.Core.Returns.PositionAndRotation.PositionAndRotationReturnConstant(Vector3.zero, Quaternion.identity);
		}

		protected override void CleanUp(Common.Modules.CleanUpPhase phase)
		{
			if (phase == Common.Modules.CleanUpPhase.IntraUpdateElements)
			{
				_construct.Main.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
			}
			else if (phase == Common.Modules.CleanUpPhase.Structure)
			{
				// The calculator is torn down before the record list is cleared, so it is not left
				// working on emptied records.
				_calc.CleanUpOnDestroy();
				_calc = null;
				_objects.ForEach(t => t.CleanUp());
				_objects.Clear();
			}
		}

		private void BuoyancyApply()
		{
			List<IVehicleForce> forces = CreateVehicleForces();

			foreach (IVehicleForce force in forces)
			{
				_construct.Main.PlatformPhysics.RequestForce(force);
			}
		}

		public List<IVehicleForce> CreateVehicleForces()
		{
			_forces.Clear();

			foreach (var bit in _calc.Bits)
			{
				// Parts with no underwater volume add no force, so a construct fully above water
				// requests nothing.
				if (bit.UnderwaterVolume.IsPositive)
				{
					// Force is straight up and scales with submerged volume: a part with 2 m3
					// underwater gets twice buoyancyUpForce.
					Vector3 force = Vector3.up * (float)bit.UnderwaterVolume.M3 * StaticPhysics.buoyancyUpForce;

					// The main construct takes forces at local positions from the local pool; any
					// other construct converts each position to global space first.
					if (_construct.IsMain)
					{
						_forces.Add(ForcePools.MainHullLocal.Acquire().Initialise(force, bit.LocalPosition, enumForceType.Continious));
					}
					else
					{
						_forces.Add(ForcePools.Global.Acquire().Initialise(force, _construct.SafeLocalToGlobal(bit.LocalPosition), enumForceType.Continious));
					}
				}
			}

			return _forces;
		}

		private void RunFixedUpdate(ITimeStep dt)
		{
			int number = _construct.AllBasicsRestricted.GetNumberAliveBlocks();

			// With the 900 to 1000 gap, a count of 950 keeps whichever calculator is running, so
			// the kind does not flip every tick near one threshold. On a tick where the kind
			// changes, no forces are applied.
			if (number > 1000 && _calc.CalculationType == BuoyancyCalculationType.Full)
			{
				_calc.Stop();
				_calc = new BuoyancyCalculatorSparse(_objects, GetPosRotReturn());
				_calc.KickOffIfNeccessary(_construct.WaterLevelRestricted.WaterLevelFinder);
			}
			else if (number < 900 && _calc.CalculationType != BuoyancyCalculationType.Full)
			{
				_calc.Stop();
				_calc = new BuoyancyCalculatorFull(_objects, GetPosRotReturn());
				_calc.KickOffIfNeccessary(_construct.WaterLevelRestricted.WaterLevelFinder);
			}
			else
			{
				_calc.KickOffIfNeccessary(_construct.WaterLevelRestricted.WaterLevelFinder);

				if (P.Active) PhysicsProfiler.Instance.Buoyancy.Start();

				BuoyancyApply();

				if (P.Active) PhysicsProfiler.Instance.Buoyancy.Finish();
			}
		}

		public override void BlockAdded(Block B, Common.Modules.Added addType)
		{
			_objects.Add(new BuoyancyObject()
			{
				LocalPosition = B.LocalPosition,
				LocalRotation = B.LocalRotation,
				OurLocalCentre = B.item.SizeInfo.LocalCenter,
				OddShape = B.item.SizeInfo.ArrayPositionsUsed > 1,
				IsAlive = true,
				Volume = B.item.SizeInfo.BuoyancyVolume,
				Identifier = B
			});
		}

		public override void BlockRemoved(Block B, Common.Modules.Removed removeType)
		{
			// Records are matched to blocks by reference through Identifier; a block with no
			// record only logs an error and changes nothing.
			var find = _objects.FirstOrDefault(t => t.Identifier == (object)B);

			if (find != null)
			{
				_objects.Remove(find);
			}
			else
			{
				AdvLogger.LogError("Why is this block not found as a buoyancy object?");
			}
		}
	}
}
