/*
 * Supplies the generic skin calculation with this construct's block bounds and block lookups, and
 * keeps it current as blocks come and go. After blocks initialise, it takes the construct's total
 * mass, runs a full calculation once and adds itself at position 0 of the skin calculation
 * sequence. Each Perform then recalculates elements, passing whether the construct is being
 * scrapped. The task is removed in the final clean-up phase.
 */
using SeltaVel.Common.Drag;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Core.Threading.Pools;

using SeltaVel.Profiling;
using SeltaVel.Ftd.Constructables.Physics;

namespace SeltaVel.Ftd.Constructs.Modules.Main.SkinCalcs
{
	[ConstructModule(typeof(ISkinCalc), typeof(ISkinCalcRestricted))]
	public class MainConstructSkinCalc : SkinCalc<MainConstruct, Block, BlockPart>, IThreadTask
	{
		public bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		public MainConstructSkinCalc(MainConstruct construct) : base(construct)
		{
		}

		protected override int minx_
		{
			get { return this._construct.AllBasicsRestricted.minx_; }
		}

		protected override int maxx_
		{
			get { return this._construct.AllBasicsRestricted.maxx_; }
		}

		protected override int miny_
		{
			get { return this._construct.AllBasicsRestricted.miny_; }
		}

		protected override int maxy_
		{
			get { return this._construct.AllBasicsRestricted.maxy_; }
		}

		protected override int minz_
		{
			get { return this._construct.AllBasicsRestricted.minz_; }
		}

		protected override int maxz_
		{
			get { return this._construct.AllBasicsRestricted.maxz_; }
		}

		protected override IObjWithSkin GetObjHere(int x, int y, int z, bool onlyAlive)
		{
			// Returns null for an empty cell, and for a dead block when onlyAlive is set. A dead
			// block is still returned when onlyAlive is false.
			Block block = _construct.AllBasicsRestricted.ElementStorage.Read(x, y, z);

			if (block != null && (!onlyAlive || block.IsAlive))
			{
				return block;
			}

			return null;
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			base.LinkUpExternallyAfterBlocksInitialising();

			this.Mass = this._construct.PartPhysics.TotalMass;

			this.CalculateAllCalledOnce();
			SequentialTaskStore.AddTask(this._construct.SkinCalculationSequence, 0, this);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			base.CleanUp(phase);

			if (phase == CleanUpPhase.FinalCleanUp)
			{
				SequentialTaskStore.RemoveTask(this._construct.SkinCalculationSequence, this);
			}
			else if (phase == CleanUpPhase.BlockMop)
			{
				
			}
		}

		public void Perform(ITimeStep dt)
		{
			var profStart = P.Active ? AbstractModule<PhysicsProfiler>.Instance.ProjectedArea.Start() : 0;

			this.DoAnElementRecalculation(this._construct.IsScrapping);

			if (P.Active) AbstractModule<PhysicsProfiler>.Instance.ProjectedArea.Finish(profStart);
		}

		public override void BlockRemoved(Block B, Removed removeType)
		{
			base.BlockRemoved(B, removeType);

			// GetPosition may set amount through its ref parameter, so the loop runs over every
			// position the block reports and marks each cell changed. A block that leaves amount
			// at 1 is walked once.
			int amount = 1;
			for (int i = 0; i < amount; i++)
			{
				Vector3i aP = B.GetPosition(i, ref amount);
				ElementChanged(aP);
			}
		}

		public override void BlockAdded(Block B, Added addType)
		{
			base.BlockAdded(B, addType);

			// This is the same per-position walk as in BlockRemoved, so every cell a new block
			// reports is marked changed.
			int amount = 1;
			for (int i = 0; i < amount; i++)
			{
				Vector3i aP = B.GetPosition(i, ref amount);
				ElementChanged(aP);
			}
		}
	}
}
