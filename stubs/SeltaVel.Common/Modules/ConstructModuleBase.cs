// Replacement for the framework's common base of construct modules, written from the callers of its two generic bases.
using System;

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// What every module that a construct holds shares: the hooks the construct calls as it links up,
	/// pauses and is cleaned up, and whether the module is still active.
	/// </summary>
	public abstract class ConstructModuleBase
	{
		/// <summary>
		/// True from creation until the module has been cleaned up.
		/// </summary>
		public bool Active { get; private set; } = true;

		/// <summary>
		/// The id under which the module's data packets are saved; 0 when it saves none.
		/// </summary>
		public virtual ulong UniqueSetId
		{
			get
			{
				return 0UL;
			}
		}

		public virtual void LinkUpExternallyPriorToBlocksInitialising()
		{
		}

		public virtual void LinkUpExternallyAfterBlocksInitialising()
		{
		}

		public virtual void AfterEverythingLinkedUp()
		{
		}

		public virtual void GamePaused()
		{
		}

		public virtual void GameUnPaused()
		{
		}

		/// <summary>
		/// Called once the construct's byte data has been read back.
		/// </summary>
		public virtual void ByteDataLoaded()
		{
		}

		protected virtual void CleanUp(CleanUpPhase phase)
		{
		}

		/// <summary>
		/// Takes the module through the two clean-up phases in order, once, and marks it inactive.
		/// </summary>
		public void CleanUpOnDestroy()
		{
			if (!Active)
			{
				return;
			}
			Active = false;
			CleanUp(CleanUpPhase.PreClean);
			CleanUp(CleanUpPhase.FinalCleanUp);
		}
	}
}
