/*
 * Updates moving-part chunk meshes for an AllConstruct once per frame. The update callback is
 * registered before blocks initialise and removed on total cleanup. Meshes are built with the main
 * construct's chunk controls and camera distance, with null as the second argument.
 */
using SeltaVel.Common.ChunkCreators.Chunks;
using SeltaVel.Common.Modules;
using SeltaVel.Common.MovingParts;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;



namespace SeltaVel.Ftd.Constructs.Modules.All.MovingParts
{
	[ConstructModule(typeof(IMovingParts), typeof(IMovingPartsRestricted))]
	public class AllConstructMovingParts : AllConstructMovingPartsCommon<AllConstruct, Block, BlockPart>
	{
		public AllConstructMovingParts(AllConstruct c) : base(c)
		{
		}

		protected override ChunkMesh CreateChunkMesh(int materialRunTimeId)
		{
			return new ChunkMesh(_construct.Main.ChunkControls, null, _construct.Main.CameraDistance, materialRunTimeId);
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			_construct.Main.Scheduler.RegisterForUpdate(RunUpdateTemp);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			base.CleanUp(phase);

			if (phase == CleanUpPhase.Total)
			{
				_construct.Main.Scheduler.UnregisterForUpdate(RunUpdateTemp);
			}
		}

		private void RunUpdateTemp(ITimeStep dt)
		{
			// Passes the chunk controls' ShrinkMeshes setting and a sector time step, derived from
			// the frame step with TimeAdjuster(true), to the shared update.
			RunUpdate(_construct.Main.ChunkControls.ShrinkMeshes, dt.GetSectorTimeStep(new TimeAdjuster(true)));
		}
	}
}
