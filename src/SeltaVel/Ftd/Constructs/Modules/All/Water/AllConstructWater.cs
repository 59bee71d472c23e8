/*
 * Keeps a per-construct estimate of the local water level under its downward-facing hull blocks.
 * The module joins the first pool phase at link-up and runs once right away. Each run updates the
 * quick IsPossiblyInWater test. At most every 0.2 of game time, a run also refreshes the water
 * level finder with the current waves, position and rotation. The finder is rebuilt with coarser
 * sampling as the number of down-facing blocks grows.
 */
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using SeltaVel.Environments;
using SeltaVel.Ftd.Constructs.Modules.All.Shell;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Water
{
	[ConstructModule(typeof(IWaterLevel), typeof(IWaterLevelRestricted))]
	public class AllConstructWater : AllConstructModule, IWaterLevel, IWaterLevelRestricted, IRestrictedModuleInterface, IFullModuleInterface, IThreadTask
	{
		public AllConstructWater(AllConstruct construct) : base(construct)
		{
		}

		public ILocalWaterLevelFinder WaterLevelFinder
		{
			get
			{
				return this._waterLevelFinderPlus;
			}
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			// The Down side list of the shell is held by reference and passed to every finder
			// update.
			this._downBlocks = ((IShellRestricted)this._construct.Shell).SidesList[ShellDirection.Down];
			GameEvents.Pool.Phases[0].AddJob<AllConstructWater>(this);
			// An immediate run with a zero time step sets IsPossiblyInWater before the first pool
			// tick.
			this.Perform(new TimeStep(0f));
		}

		public bool IsPossiblyInWater { get; private set; }

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.EarlyOnApplicationQuit)
			{
				GameEvents.Pool.Phases[0].RemoveJob(this);
			}
			if (phase == CleanUpPhase.LateOnSceneChange)
			{
				this._waterLevelFinderPlus.CleanUp();
				this._downBlocks = null;
			}
		}

		public void Perform(ITimeStep dt)
		{
			// If the latch is already joined, this call returns without doing any work. The
			// finally block releases the latch even when a calculation throws.
			if (!this._latch.NotJoinedThenJoin())
			{
				return;
			}
			try
			{
				this.CalcIsPossiblyInWater();
				if (this._timer.Since > 0.2f)
				{
					this._timer.Now();
					this.DoCalc();
				}
			}
			finally
			{
				this._latch.Finished();
			}
		}

		private void CalcIsPossiblyInWater()
		{
			WaveSettings currentWaveSettings = FtdEnvironmentManager.Instance.GetCurrentWaveSettings();
			IAABB aabb = this._construct.Main.AABB;
			// True when the main construct's AABB m.y lies below the water height sampled at the
			// AABB centre.
			this.IsPossiblyInWater = (aabb.m.y < UniMath.Frame(PlanetList.MainFrame).GetWaterHeightAtFramePoint(currentWaveSettings, aabb.center, QueryType.Dynamic));
			if (this.WaterLevelFinder != null)
			{
				this.WaterLevelFinder.IsPossiblyInWater = this.IsPossiblyInWater;
			}
		}

		private void DoCalc()
		{
			float start = P.Active ? AbstractModule<WaterAirPumpProfile>.Instance.WaterLevelUpdate.Start() : 0f;
			WaveSettings currentWaveSettings = FtdEnvironmentManager.Instance.GetCurrentWaveSettings();
			// Example: 250 down blocks give ceil(sqrt(1)) = 1, 1000 give 2, 2000 give ceil(2.83) =
			// 3, and an empty list gives 0, which the next line raises to 1.
			int downsamplingFactor = Mathf.CeilToInt(Mathf.Sqrt((float)this._downBlocks.Count / 250f));
			downsamplingFactor = Mathf.Max(1, downsamplingFactor);
			// When the factor changes, the old finder is cleaned up. It is replaced by a
			// full-resolution finder for a factor of 1, or a downsampled one otherwise; both read
			// block positions from LocalPosition.
			if (this.WaterLevelFinder.DownsamplingFactor != downsamplingFactor)
			{
				this._waterLevelFinderPlus.CleanUp();
				if (downsamplingFactor <= 1)
				{
					this._waterLevelFinderPlus = new FullResolutionFinder<BlockInShell>((BlockInShell t) => t.LocalPosition);
				}
				else
				{
					this._waterLevelFinderPlus = new DownsampledResolutionFinder<BlockInShell>((BlockInShell t) => t.LocalPosition, downsamplingFactor);
				}
			}
			// The update is skipped while the construct has no GameObject.
			if (this._construct.GameObject != null)
			{
				this._waterLevelFinderPlus.UpdateAll(this.IsPossiblyInWater, this._downBlocks, new CalculationParameters(currentWaveSettings, this._construct.SafePosition, this._construct.SafeRotation, PlanetList.MainFrame));
			}
			if (P.Active) AbstractModule<WaterAirPumpProfile>.Instance.WaterLevelUpdate.Finish(start);
		}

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

		/// <summary>
		/// Replaced whenever the downsampling factor changes; starts at full resolution.
		/// </summary>
		private ILocalWaterLevelFinderPlus<BlockInShell> _waterLevelFinderPlus = new FullResolutionFinder<BlockInShell>((BlockInShell t) => t.LocalPosition);

		private List<BlockInShell> _downBlocks = new List<BlockInShell>();

		private readonly JoinedLatch _latch = new JoinedLatch();

		private readonly GameTime _timer = new GameTime();
	}
}
