/*
 * Feeds the shared vibration module for an AllConstruct. From registration before blocks
 * initialise until total cleanup, it calls MeasureData on every fixed update. The global velocity
 * it supplies is the construct's part-physics velocity vector.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Common.Vibrations;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using UnityEngine;



namespace SeltaVel.Ftd.Constructs.Modules.All.Vibrations
{
	[ConstructModule(typeof(IVibration), typeof(IVibrationRestricted))]
	public class AllConstructVibrations : VibrationModule<AllConstruct, Block, BlockPart>
	{
		public AllConstructVibrations(AllConstruct construct) : base(construct)
		{
		}

		protected override Vector3 GetGlobalVelocity()
		{
			return _construct.PartPhysics.Velocities.VelocityVector;
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			_construct.Main.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.Total)
			{
				_construct.Main.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
			}
		}

		private void RunFixedUpdate(ITimeStep obj)
		{
			MeasureData();
		}
	}
}
