using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;

namespace SeltaVel.Ftd.Planets.World.Unlocks
{
	/// <summary>
	/// Sits in World, and holds a list of world unlocks. Unlocks define large collections of blocks that are
	/// either locked or unlocked, and what the prerequisite technologies are for their unlocking.
	///
	/// World unlocks can be created and applied in a couple of ways - some hard coded, and others defined
	/// in scripts, and loaded at first creation (with second stage creation being able to check if they exist)
	/// </summary>
	public class WorldSpecificationUnlocks
	{
		public List<WorldUnlock> Unlocks { get; set;}

		public WorldSpecificationUnlocks()
		{
			Unlocks = new List<WorldUnlock>();
		}

		public WorldUnlock AddNew(WorldUnlock newU)
		{
			Unlocks.Add(newU);
			return newU;
		}

		public void RemoveUnlock(WorldUnlock toRemove)
		{
			Unlocks.Remove(toRemove);
		}

		/// <summary>
		/// Queues the apply step onto the main thread instead of running it here, so it is safe to
		/// call from a loading thread.
		/// </summary>
		public void PostLoadInitate()
		{
			GameEvents.Callbacks.DispatchToMainThread(new ApplyToTargetsCallback() { Unlocks = this});
		}

		private class ApplyToTargetsCallback : ICallback
		{
			public WorldSpecificationUnlocks Unlocks;

			public void Do()
			{
				Unlocks.ApplyToTargets();
			}
		}

		/// <summary>
		/// Rebuilds every lock from scratch: all existing unlock links are cleared first, so a
		/// removed unlock leaves no block still pointing at it.
		/// </summary>
		public void ApplyToTargets()
		{
			if (SeltaVel.Modding.Configured.i == null)
			{
				AdvLogger.LogWarning("Configured is not initiated, locks cannot be applied.");
				return;
			}

			ModificationComponentContainerItem c = Configured.i.Get<ModificationComponentContainerItem>();
			foreach (ItemDefinition component in c.Components)
			{
				if (component != null)
					component.Unlock = null;
			}

			// When two unlocks name the same block, the later one in the list wins, since each
			// assignment overwrites the last.
			for (int i = 0; i < Unlocks.Count; i++)
			{
				WorldUnlock u = Unlocks[i];

				foreach (UnlockTarget t in u.Targets)
				{
					// Only block targets are applied here; other target types are ignored by this
					// pass.
					if (t.TargetType == UnlockTargetType.Block)
					{
						bool isFound;
						// FirstString must parse as a Guid, or this target is skipped and the
						// remaining unlocks are still applied.
						Guid targetGuid;
						try
						{
							targetGuid = new Guid(t.FirstString);
						}
						catch (ArgumentNullException)
						{
							continue;
						}
						catch (FormatException)
						{
							continue;
						}
						catch (OverflowException)
						{
							continue;
						}
						ItemDefinition found = c.Find(targetGuid, out isFound);
						if (isFound)
						{
							if (found != null)
							{
								found.Unlock = u;
							}
						}
					}
				}
			}
		}
	}
}
