/*
 * Builds low-detail chunks for an AllConstruct from its live blocks and its big colliders, taking
 * camera distance from the main construct. After blocks initialise, it hooks a fixed-update, a
 * late-update and a secondary-camera render callback. Total cleanup unhooks all three before the
 * base cleanup runs.
 */
using System.Collections.Generic;
using SeltaVel.Common.Colliders;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Constructs;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using UnityEngine;



namespace SeltaVel.Ftd.Constructs.Modules.All.LowLodChunks
{
	[ConstructModule(typeof(ILowLods), typeof(ILowLodsRestricted))]
	public class ConstructableLowLodChunkMaker : ConstructableLowLodChunkMakerBase<AllConstruct, Block, BlockPart>
	{
		public override IEnumerable<IBigCollider> GetAllColliders()
		{
			// Colliders come from this construct's collider storage, so its collider module must
			// exist when this is called.
			return _construct.Colliders.ColliderStorage.ColliderList;
		}

		protected override CamDistance GetCamDistanceModule()
		{
			return _construct.Main.CameraDistance;
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.Total)
			{
				_construct.Main.Scheduler.UnregisterForFixedUpdate(RunFixedUpdate);
				_construct.Main.Scheduler.UnregisterForLateUpdate(LateUpdateRender);
				GameEvents.RenderInSecondaryCamera.UnregWithEvent(ReflectRender);
			}

			// Base cleanup runs for every phase, after the callbacks have been removed in the
			// Total phase.
			base.CleanUp(phase);
		}

		public ConstructableLowLodChunkMaker(AllConstruct construct) : base(construct)
		{
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			base.LinkUpExternallyAfterBlocksInitialising();

			_construct.Main.Scheduler.RegisterForFixedUpdate(RunFixedUpdate);
			_construct.Main.Scheduler.RegisterForLateUpdate(LateUpdateRender);
			GameEvents.RenderInSecondaryCamera.RegWithEvent(ReflectRender);
		}

		protected override bool IsElement(Vector3i localPosition, out Color color)
		{
			// Defaults to white, so the out value is set even when the cell is not an element.
			color = Color.white;
			Block b = _construct.AllBasicsRestricted.ElementStorage.Read(localPosition);

			// Any live block counts, coloured by its own low-LOD colour; empty cells and dead
			// blocks return false.
			if (b != null && b.IsAlive)
			{
				color = b.GetColorLowLod();
				return true;
			}

			return false;
		}
	}
}
