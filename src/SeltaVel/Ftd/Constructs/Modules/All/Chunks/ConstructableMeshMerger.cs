/*
 * Connects the shared chunk mesh merger to this construct, supplying the renderable blocks, camera
 * distance, chunk controls and scale from the construct. Block add and remove events become
 * renderable add and remove calls. The merger's late update is registered when linking up, before
 * blocks initialise. It is unregistered in the intra-update cleanup phase, after the base cleanup
 * has run for that phase.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Common.ChunkControls;
using SeltaVel.Constructs;
using SeltaVel.Modding;
using SeltaVel.Common.Modules;
using SeltaVel.Constructs.Blocks.Parts;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Chunks
{
	[ConstructModule(typeof(IChunks), typeof(IChunksRestricted))]
	public class ConstructableMeshMerger : ConstructableMeshMergerCommon<AllConstruct, Block, BlockPart>
	{
		public ConstructableMeshMerger(AllConstruct construct) : base(construct)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			base.LinkUpExternallyPriorToBlocksInitialising();
			// The base link-up runs before the late update is registered.
			_construct.Main.Scheduler.RegisterForLateUpdate(LateUpdate);
		}
		
		protected override void CleanUp(CleanUpPhase phase)
		{
			base.CleanUp(phase);
			if (phase == CleanUpPhase.IntraUpdateElements)
			{
				_construct.Main.Scheduler.UnregisterForLateUpdate(LateUpdate);
			}
		}

		protected override IEnumerable<IRenderableInChunk> GetAllRenderables()
		{
			// Dead blocks are included as well as alive ones; only NeedsRendering decides whether
			// a block is merged.
			return _construct.AllBasicsRestricted.AliveAndDead.Blocks.Where(t => t.NeedsRendering);
		}

		protected override CamDistance GetCamDistance()
		{
			return _construct.Main.CameraDistance;
		}

		protected override IChunkControls GetController()
		{
			return _construct.Main.ChunkControls;
		}

		public override void BlockAdded(Block blockPart, Added addType)
		{
			RenderableAdded(blockPart);
		}

		public override void BlockRemoved(Block blockPart, Removed removeType)
		{
			RenderableRemoved(blockPart, removeType);
		}
		
		protected override Vector3 GetScale()
		{
			// A uniform scale on all three axes from the construct's size factor, e.g. a factor of
			// 2 gives (2,2,2).
			return Vector3.one * _construct.Main.Scaling.SizeFactor;
		}
	}
}
