/*
 * A threaded job that places terrain around each point of interest. These are the camera (unless
 * the world map menu is active), the local player, each undeleted battle force during setup or
 * battle, and each undestroyed vehicle. One NeededCheck, capped at the terrain pool's maximum
 * size, is shared by every placement call in a pass and reset when the pass starts. A latch makes
 * overlapping runs return at once, and the latch is released in finally even if placement throws.
 */
using System.Collections.Generic;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;

namespace SeltaVel.Ftd.Game.Progression
{
	public class TerrainCreateJob : IThreadTask
	{
		public virtual bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		public void Perform(ITimeStep dt)
		{
			// When NotJoinedThenJoin returns false, this call does nothing and never reaches
			// Finished.
			if (!this._latch.NotJoinedThenJoin())
			{
				return;
			}
			// A new iteration resets the required count, so cells recorded in earlier passes count
			// again against the pool cap.
			this._needed.IncrementIteration();
			try
			{
				if (!WorldMap.Instance.MenuActive)
				{
					TerrainGenerationEntryPoint.PlaceTerrainAroundCamera(this._needed);
				}
				if (StaticPlayers.localPlayer != null)
				{
					// The player's position is passed 0 as the second argument, while forces and
					// vehicles below pass 1.
					TerrainGenerationEntryPoint.PlaceTerrainAroundPosition(PlanetList.MainFrame.FramePositionToUniversalPosition(StaticPlayers.localPlayer.SafePosition), 0, this._needed);
				}
				if (BattleOrchestrator.SetupPhase || BattleOrchestrator.Battling)
				{
					List<IBattleForce> list = BattleOrchestrator.Instance.BattleForceManager.AllForces();
					for (int i = 0; i < list.Count; i++)
					{
						IBattleForce battleForce = list[i];
						if (!battleForce.Deleted)
						{
							TerrainGenerationEntryPoint.PlaceTerrainAroundPosition(battleForce.GetUniversalPositionOfForce(false), 1, this._needed);
						}
					}
				}
				foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
				{
					// Only vehicle-type constructs trigger placement, and the terrain follows the
					// position of the construct's force.
					if (!mainConstruct.Destroyed && mainConstruct.GetConstructableType() == enumConstructableTypes.vehicle)
					{
						TerrainGenerationEntryPoint.PlaceTerrainAroundPosition(mainConstruct.GetForce().GetUniversalPositionOfForce(false), 1, this._needed);
					}
				}
			}
			finally
			{
				this._latch.Finished();
			}
		}

		private JoinedLatch _latch = new JoinedLatch();

		private NeededCheck _needed = new NeededCheck(TerrainPool.MaxPoolSize);
	}
}
