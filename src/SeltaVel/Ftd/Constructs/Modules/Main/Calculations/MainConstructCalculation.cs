/*
 * Each fixed update, it counts the drive wheels that report being grounded and passes that count,
 * with the total number of drive wheels, to GroundedWheels. GroundedWheels' WheelCount is then
 * exposed as AverageGroundedWheels. It also sums fuel refinery output for the construct. The
 * fixed-update hook is registered once blocks are initialised and removed in the final clean-up
 * phase.
 */
using System.Linq;

using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All.Wheels;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Calculations
{
	[ConstructModule(typeof(IMainCalculations), typeof(IMainCalculationsRestricted))]
	public class MainConstructCalculation : MainConstructModule, IMainCalculations, IMainCalculationsRestricted
	{
		public GroundedCalc GroundedWheels = new GroundedCalc();

		public MainConstructCalculation(MainConstruct C) : base(C)
		{
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			_construct.Scheduler.RegisterForFixedUpdate(OnFixedUpdate);
		}

		public float AverageGroundedWheels => GroundedWheels.WheelCount;

		private void OnFixedUpdate(ITimeStep obj)
		{
			int groundedCount = 0;
			foreach (var w in _construct.iBlockTypeStorage.DriveWheelStore.Blocks)
			{
				if (w.IsGrounded)
					groundedCount++;
			}

			GroundedWheels.Update(groundedCount, _construct.iBlockTypeStorage.DriveWheelStore.Count);
		}

		public float GetWeightedFuelProductionEfficiency()
		{
			float combinedProduced = 0;
			float combinedMaterials = 0;

			foreach (var refineryStill in _construct.iBlockTypeStorage.FuelRefineryStore.Blocks)
			{
				combinedProduced += refineryStill.Node.MaxComoditiesCreatedPerSecond;
				combinedMaterials += refineryStill.Node.MaterialsProcessedPerSec;
			}

			// This is the ratio of total output to total input across all refineries. The 0.0001
			// floor avoids division by zero, so with no refineries the result is 0 / 0.0001 = 0.
			// With 10 produced over 5 processed, the result is 2.
			return combinedProduced / UnityEngine.Mathf.Max(0.0001f, combinedMaterials);
		}

		public float GetTotalFuelProductionVolumePerSecond()
		{
			return _construct.iBlockTypeStorage.FuelRefineryStore.Blocks.Sum(t => t.Node.MaxComoditiesCreatedPerSecond);
		}

        protected override void CleanUp(Common.Modules.CleanUpPhase phase)
		{
			if (phase == Common.Modules.CleanUpPhase.FinalCleanUp)
			{
				_construct.Scheduler.UnregisterForFixedUpdate(OnFixedUpdate);
			}
		}
	}
}
