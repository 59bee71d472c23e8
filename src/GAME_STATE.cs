/*
 * Static game-wide state: the game type, the local player's team and an unseeded random. It also
 * decides whether two teams can repair or attack each other and how aggressive they are. Outside
 * campaigns and single-player missions any two different teams count as hostile; inside them,
 * faction relationships decide. The static constructor sets defaults and registers TearDown to
 * restore them at static reset.
 */
using System;
using System.IO;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.PlayerProfiles;

public static class GAME_STATE
{
	static GAME_STATE()
	{
		gameType = enumGameType.mainmenu;
		_myTeam = ObjectId.NoLinkage;
		SysRandomUnseeded = new Random();
		SeltaVel.Core.TestTearDown.RegisterForStaticReset(SeltaVel.Core.TeardownPhase.Second, TearDown);
	}

	private static void TearDown()
	{
		gameType = enumGameType.mainmenu;
		_myTeam = ObjectId.NoLinkage;
	}

	public static ObjectId MyTeam
	{
		get
		{
			// The team is chosen on first read while unset. Offline it is the first active player
			// faction, otherwise this client's team from the multiplayer data. The result is
			// stored, so later reads skip this.
			if (_myTeam.HasNoLinkage)
			{
				if (SeltaVel.Core.Net.IsDisconnected)
				{
					_myTeam = SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.GetFirstActivePlayerFactionId(true);
					AdvLogger.LogEvent("Selecting the first active player team to be my team- because my team was still set to -1.", LogOptions.OnlyInDeveloperLog);
				}
				else
				{
					_myTeam = MultiplayerManager.Instance.Players.GetMyClientData().TeamInfo.FactionId;
					AdvLogger.LogEvent("Selecting the multiplayermanager team to be my team- because my team was still set to -1.", LogOptions.OnlyInDeveloperLog);
				}
			}
			return _myTeam;
		}
		set => _myTeam = value;
	}

	/// <summary>
	/// Reads the field directly, so it does not trigger the team selection in MyTeam.
	/// </summary>
	public static bool HasTeam => _myTeam != ObjectId.NoLinkage;

	public static void DeleteGameStateFile()
	{
		// Deletes the files and subfolders of the game-state folder but keeps the folder; if the
		// folder is missing nothing happens.
		if (Directory.Exists(SeltaVel.Core.Constants.Get.ProfilePaths.GamestateDir().ToString()))
		{
			var dirInfo = new DirectoryInfo(SeltaVel.Core.Constants.Get.ProfilePaths.GamestateDir().ToString());
			var files = dirInfo.GetFiles();
			foreach (var file in files)
			{
				file.Delete();
			}

			var directories = dirInfo.GetDirectories();
			foreach (var directory in directories)
			{
				directory.Delete(true);
			}

			AdvLogger.LogInfo("Deleted game-state folder contents for new game start");
		}
	}

	public static enumGameType GetGameType()
	{
		return gameType;
	}

	public static void SetGameType(enumGameType newType)
	{
		gameType = newType;
	}

	public static bool CanISaveGame()
	{
		// Saving needs no active battle and a living player.
		return !BattleOrchestrator.Active && SeltaVel.Ftd.Avatar.Respawning.RespawnManager.IsPlayerAlive();
	}

	/// <summary>
	/// Repair is allowed only between identical teams.
	/// </summary>
	public static bool RepairLogic(ObjectId team1, ObjectId team2)
	{
		var result = false;
		if (team1 == team2)
		{
			result = true;
		}

		return result;
	}

	public static bool AttackLogic(ObjectId team1, ObjectId team2, bool teamProtected, bool attackSalvage)
	{
		var result = false;
		// An id with no linkage on either side always counts as attackable.
		if (team1 == ObjectId.AnIdWithNoLinkage || team2 == ObjectId.AnIdWithNoLinkage)
		{
			result = true;
			return result;
		}

		if (!SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.IsAnyCampaign &&
		    !SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.IsSinglePlayerMission)
		{
			if (team1 != team2)
			{
				// The non-short-circuit OR is true when either flag is set; with neither set the
				// result stays false even for enemies.
				if (teamProtected | attackSalvage)
				{
					result = true;
				}
			}
		}
		else
		{
			if (SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Factions.Relationships.IsAtWar(team1, team2))
			{
				if (teamProtected | attackSalvage)
				{
					result = true;
				}
			}
		}

		return result;
	}

	public static bool AttackLogic(ObjectId team1, ObjectId team2)
	{
		var result = false;
		if (team1 == ObjectId.AnIdWithNoLinkage || team2 == ObjectId.AnIdWithNoLinkage)
		{
			result = true;
			return result;
		}

		if (!SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.IsAnyCampaign &&
		    !SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.IsSinglePlayerMission)
		{
			if (team1 != team2)
			{
				result = true;
			}
		}
		else
		{
			if (SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Factions.Relationships.IsAtWar(team1, team2))
			{
				result = true;
			}
		}

		return result;
	}

	public static float AgressionValue(ObjectId team1, ObjectId team2)
	{
		float result = 0;
		// Outside campaigns and missions, different teams get 1 and the same team 0.
		if (!SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.IsAnyCampaign &&
		    !SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.IsSinglePlayerMission)
		{
			if (team1 !=team2)
			{
				result = 1;
			}
		}
		else
		{
			result = SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Factions.Relationships
				.GetAggressionValue(team1, team2);
		}

		return result;
	}

	private static enumGameType gameType;

	private static ObjectId _myTeam;

	public static Random SysRandomUnseeded;
}
