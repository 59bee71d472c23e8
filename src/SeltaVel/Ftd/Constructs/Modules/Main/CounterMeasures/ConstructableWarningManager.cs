/*
 * Keeps a list of warnable blocks on the construct and forwards laser and missile-laser hits, with
 * the position received, to every entry in it. Add ignores a block that is already present, so
 * each block is notified once per hit. In the BlockMop clean-up phase the list is emptied, trimmed
 * and set to null.
 */
using System.Collections.Generic;

using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures
{
	[ConstructModule(typeof(IWarnings), typeof(IWarningsRestricted))]
	public class ConstructableWarningManager : AllConstructModule, IWarnings, IWarningsRestricted
	{
		public int Count
		{
			get { return this.Objects.Count; }
		}

		protected override void CleanUp(Common.Modules.CleanUpPhase phase)
		{
			if (phase == Common.Modules.CleanUpPhase.BlockMop)
			{
				this.Objects.Clear();
				this.Objects.TrimExcess();
				this.Objects = null;
			}
		}

		public List<IWarnableBlock> Objects { get; private set; } = new List<IWarnableBlock>();

		public ConstructableWarningManager(AllConstruct C) : base(C)
		{
		}

		public void Add(IWarnableBlock thing)
		{
			if (!Objects.Contains(thing))
			{
				Objects.Add(thing);
			}
		}

		public void Remove(IWarnableBlock thing)
		{
			Objects.Remove(thing);
		}

		public void LaserDamageReceivedHere(Vector3i AP)
		{
			foreach (var item in Objects)
			{
				// A null entry is logged and skipped rather than called, so the remaining blocks
				// still get the hit.
				if (item != null)
				{
					item.LaserDamageReceivedHere(AP);
				}
				else
				{
					AdvLogger.LogError("Warner dead!!!!!", LogOptions.FileLog | LogOptions.SendAutomaticReportToDeveloper);
				}
			}
		}

		public void MissileLaserReceivedHere(Vector3i AP)
		{
			foreach (var item in Objects)
			{
				if (item != null)
				{
					item.MissileLaserReceivedHere(AP);
				}
				else
				{
					AdvLogger.LogError("Warner dead!!!!!", LogOptions.FileLog | LogOptions.SendAutomaticReportToDeveloper);
				}
			}
		}
	}
}
