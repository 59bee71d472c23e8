/*
 * Runs periodic simulation work as a thread task. Force and fleet updates run on every call.
 * GameTime timers drive resource handling every 0.25 s, supply redistribution at the supply
 * manager's interval, and supply group creation and faction repairs every 5 s. RealTime timers
 * drive material replenishment every 5 s and resource zone merging every 1 s. A latch keeps runs
 * from overlapping, and the body is profiled when P.Active is set.
 */
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Pools;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Game.Progression.Threaded
{
	public class ThreadedGameCalcs : IThreadTask
	{
		/// <summary>
		/// Neither property is assigned anywhere in this class, so both read false.
		/// </summary>
		public bool HasToBeFinishedAtTheEndOfThePhase { get; }

		public bool HasToBeFinishedAtTheEndOfTheFrame { get; }

		public void Perform(ITimeStep dt)
		{
			if (!this._latch.NotJoinedThenJoin())
			{
				return;
			}
			try
			{
				float profileStart = P.Active ? AbstractModule<GameProgressionProfiler>.Instance.ThreadedWork.Start() : 0f;
				ForceManager.Instance.UpdateEveryFrame(dt);
				FleetManager.Instance.FixedUpdate(dt);
				// Each timer is reset before its work runs. Resource handling always receives a
				// fixed 0.25 s step, so a 0.4 s gap still applies only 0.25 s of growth.
				if (this._timer0p25.Since > 0.25f)
				{
					this._timer0p25.Now();
					this.HandleResources(new TimeStep(0.25f));
				}
				if (this._timerSupplyRedistribute.Since > SupplyGroupManager.TimeBetweenRedistributions)
				{
					this._timerSupplyRedistribute.Now();
					SupplyGroupProcessingFtdSingleton.Instance.RedistributeResourceForSupplyGroups();
				}
				if (this._timer5.Since > 5f)
				{
					this._timer5.Now();
					SupplyGroupProcessingFtdSingleton.Instance.CreateSupplyGroups();
					ForceManager.Instance.HandleRepairingFactionVehicles();
				}
				if (this._timerReal5.Since > 5f)
				{
					this._timerReal5.Now();
					InstanceSpecification.i.MaterialReplenishment.Run(InstanceSpecification.i);
				}
				if (this._timerReal1.Since > 1f)
				{
					this._timerReal1.Now();
					InstanceSpecification.i.ResourceZones.RecalculateMergedZones();
				}
				if (P.Active)
				{
					AbstractModule<GameProgressionProfiler>.Instance.ThreadedWork.Finish(profileStart);
				}
			}
			finally
			{
				this._latch.Finished();
			}
		}

		private void HandleResources(ITimeStep t)
		{
			// Resources do not change on the main menu, in the world editor, or while
			// BattleOrchestrator is active.
			switch (GAME_STATE.GetGameType())
			{
			case enumGameType.mainmenu:
				return;
			case enumGameType.worldeditor:
				return;
			}
			if (BattleOrchestrator.Active)
			{
				return;
			}
			// Live zones grow, while zones merged out of existence are attenuated instead.
			// Harvesting by forces runs only after all zones are updated.
			for (int i = 0; i < InstanceSpecification.i.ResourceZones.Zones.Count; i++)
			{
				MapResourceZone mapResourceZone = InstanceSpecification.i.ResourceZones.Zones[i];
				if (!mapResourceZone.ZoneIsMergedOutOfExistance)
				{
					mapResourceZone.ApplyGrowth(t);
				}
				else
				{
					mapResourceZone.AttenuateDeactivated(t);
				}
			}
			ForceManager.Instance.HarvestResource(t);
		}

		private JoinedLatch _latch = new JoinedLatch();

		private GameTime _timer0p25 = new GameTime();

		private GameTime _timerSupplyRedistribute = new GameTime();

		private GameTime _timer5 = new GameTime();

		private RealTime _timerReal1 = new RealTime();

		private RealTime _timerReal5 = new RealTime();
	}
}
