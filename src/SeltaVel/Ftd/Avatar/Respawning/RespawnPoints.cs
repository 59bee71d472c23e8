/*
 * Rebuilds the list of places the local team can respawn, clearing it at the start of every call.
 * Points are gathered in order: first, avatar respawner blocks on the team's constructs; second,
 * the faction's reusable player spawn points whose position resolves. In campaigns it then adds
 * either every in-play force during a battle, or each team fleet's flagship outside one. Each
 * entry holds a display name, a universe-position getter, an id and an index: the respawner's
 * position in its store for block points, and -1 for the rest. RespawnUi calls this on every
 * active update, so list indices can shift between frames.
 */
namespace SeltaVel.Ftd.Avatar.Respawning
{
	using System.Linq;

	using SeltaVel.FromTheDepths.Game.Battle;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.Core.Returns.UniversePositions;
	using SeltaVel.Ftd.Planets.Instances;
	using SeltaVel.Ftd.Planets.Instances.Factions;
	using SeltaVel.Ftd.Planets.Instances.SpawnPoints;

	public class RespawnPoints : PointCollection<RespawnPoint>
	{
		public static ILocFile _locFile = Loc.GetFile("Avatar_PlayerRespawnGUI");

		public void GetRespawnPoints()
		{
			// Without this clear, points would pile up on every refresh.
			Points.Clear();

			foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
			{
				if (mainConstruct.GetTeam() != GAME_STATE.MyTeam)
					continue;

				// Constructs on other teams are skipped, so only the local team's respawners are
				// offered.
				for (int i = 0; i < mainConstruct.iBlockTypeStorage.AvatarRespawnerStore.Count; i++)
				{
					// Labels count from 1 while the stored index stays 0-based. The third
					// respawner on a construct named Alpha is labelled "Alpha spawn beacon 3" with
					// index 2.
					Points.Add(new RespawnPoint(_locFile.Format("String_SpawnBeacon", "{0} spawn beacon {1}", mainConstruct.GetName(), (i + 1).ToString()),
						new UniversePositionReturnBlockInMainFrame(mainConstruct.iBlockTypeStorage.AvatarRespawnerStore[i]), mainConstruct.GetForceID().Id, i));
				}
			}

			// Spawn points
			InstanceFaction factionInstance = InstanceSpecification.i.Factions.GetFaction(GAME_STATE.MyTeam);

			// Points for the initial spawn only are skipped, and so are points whose position cannot
			// be resolved right now.
			foreach (var point in factionInstance.Players.SpawnPoints
				.Where(t => t.Reuse != SpawnReuse.InitialSpawn))
			{

				// A scratch target used only to test that the position resolves; the entry keeps a
				// getter built from the point, not this value.
				SeltaVel.Core.Types.Vector3d universePosition = SeltaVel.Core.Types.Vector3d.Zero;

				if (point.GetUniversePosition(InstanceSpecification.i, ref universePosition))
				{
					Points.Add(new RespawnPoint(point.Name, new UniversePositionReturnRespawnPoint(point), point.Id.Id, -1));
				}
			}

			// Force-based points exist only in campaigns; the Battling flag picks between in-play
			// forces and fleet flagships.
			if (InstanceSpecification.i.Header.IsAnyCampaign)
			{
				// If a battle is underway, then let the player spawn on any active force
				if (BattleOrchestrator.Battling)
				{
					foreach (Force item in BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.OrderedForces.Where((IBattleForce t) => t.State == enumForceState.InPlay))
					{
						Points.Add(new RespawnPoint(item.GetNameWithStatusColored(false), new UniversePositionReturnForce(item), item.Id.Id, -1) { AssociatedForce = item });
					}
				}

				// If no battle is underway then allow the player to spawn on their flagship
				if (!BattleOrchestrator.Battling)
				{
					// Fleets of other factions and fleets without a flagship add nothing.
					// GetFlagship supplies the position, the id and AssociatedForce for each
					// entry.
					foreach (Fleet fleet in FleetManager.Instance.fleets.Where(t => t.FactionId == GAME_STATE.MyTeam))
					{
						if (fleet.HasFlagship)
						{
							Points.Add(new RespawnPoint(_locFile.Format("String_Flagship", "{0} Flagship", fleet.Name), new UniversePositionReturnForce(fleet.GetFlagship()), fleet.GetFlagship().Id.Id, -1) { AssociatedForce = fleet.GetFlagship() });
						}
					}
				}
			}
		}
	}
}
