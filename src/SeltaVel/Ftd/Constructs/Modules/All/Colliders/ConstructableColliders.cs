/*
 * Adapts the shared big-collider logic to AllConstruct. It reads the grid extents from
 * AllBasicsRestricted and treats a cell as an element when it holds a live block that uses a big
 * collider. Before blocks initialise, it finds or creates a "COLLIDER PARENT" child transform and
 * registers RebuildDamagedColliders for fixed updates. Total cleanup unregisters that callback.
 * Every collider change, after the base handling, is reported to the main construct's platform
 * physics.
 */
using SeltaVel.Common.Colliders;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Modding;
using UnityEngine;



namespace SeltaVel.Ftd.Constructs.Modules.All.Colliders
{
	[ConstructModule(typeof(IColliders), typeof(ICollidersRestricted))]
	public class ConstructableColliders : ConstructableColliderCommon<AllConstruct, Block, BlockPart>
	{
		protected override int MinX
		{
			get { return _construct.AllBasicsRestricted.minx_; }
		}

		protected override int MaxX
		{
			get { return _construct.AllBasicsRestricted.maxx_; }
		}

		protected override int MinY
		{
			get { return _construct.AllBasicsRestricted.miny_; }
		}

		protected override int MaxY
		{
			get { return _construct.AllBasicsRestricted.maxy_; }
		}

		protected override int MinZ
		{
			get { return _construct.AllBasicsRestricted.minz_; }
		}

		protected override int MaxZ
		{
			get { return _construct.AllBasicsRestricted.maxz_; }
		}

		public override object GetCollisionClass()
		{
			return _construct.Collisions;
		}

		public override object GetAllConstructClass()
		{
			return _construct;
		}

		public ConstructableColliders(AllConstruct C) : base(C)
		{
		}

		public override ILowLods LowLodChunks
		{
			get { return _construct.LowLodChunks; }
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			// A SecurityException raised while getting the parent is swallowed, so the
			// fixed-update registration below still happens; _colliderParent then keeps its
			// previous value.
			try
			{
				TryGetParent();
			}
			catch (System.Security.SecurityException)
			{
			}

			_construct.Main.Scheduler.RegisterForFixedUpdate(RebuildDamagedColliders);
		}

		private void TryGetParent()
		{
			_colliderParent = _construct.GameObject.myTransform.CreateChildTransformIfItDoesntExist("COLLIDER PARENT").transform;
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			// Base cleanup runs for every phase; only the Total phase also removes the
			// fixed-update callback.
			base.CleanUp(phase);

			if (phase == CleanUpPhase.Total)
			{
				_construct.Main.Scheduler.UnregisterForFixedUpdate(RebuildDamagedColliders);
			}
		}

		protected override void OnColliderChange(bool removalOrAdditionOfBigCollider)
		{
			base.OnColliderChange(removalOrAdditionOfBigCollider);
			// Platform physics is told about every change, big collider or not, since the flag is
			// not passed on.
			_construct.Main.PlatformPhysics.CollidersChanged();
		}

		protected override bool IsElement(int x, int y, int z)
		{
			Block b = _construct.AllBasicsRestricted.ElementStorage.Read(x, y, z);
			// Empty cells, dead blocks and blocks without a big collider all count as no element.
			return b != null && b.IsAlive && b.UsesABigCollider;
		}
	}
}
