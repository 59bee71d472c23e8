/*
 * Feeds a SongSelector with music requests drawn from the current game state, each with weight 1.
 * Hashtags come from the planet file, the player profile, the current weather and the instance
 * settings. After those comes one mode-specific request (battle, battle setup or designer).
 * Further requests are added while building or while the world map is open. Several requests can
 * be added in one call, and the selector chooses among them.
 */
using System.Linq;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Environments;

namespace SeltaVel.Ftd.Game.Progression
{
	public static class FtdSongSelectionSystem
	{
		public static void MusicSelection(SongSelector<FtdSong> obj)
		{
			if (Planet.i != null && Planet.i.File != null)
			{
				obj.AddRequest(new MusicRequest(Planet.i.File.Header.SongHashTags), 1f);
				// On the main menu, the menu tags are added on top of the planet's normal song
				// tags rather than replacing them.
				if (GAME_STATE.GetGameType() == enumGameType.mainmenu)
				{
					obj.AddRequest(new MusicRequest(Planet.i.File.Header.MainMenuSongHashTags), 1f);
				}
			}
			if (ProfileManager.Instance.ProfileValid())
			{
				MusicRequest subject = new MusicRequest(ProfileManager.Instance.GetModule<MAudio>().SongHashTags);
				obj.AddRequest(subject, 1f);
			}
			if (FtdEnvironmentManager.Instance.CurrentWeather != null)
			{
				obj.AddRequest(new MusicRequest(FtdEnvironmentManager.Instance.CurrentWeather.SongHashTag), 1f);
			}
			if (InstanceSpecification.i != null)
			{
				obj.AddRequest(new MusicRequest(InstanceSpecification.i.Header.CommonSettings.SongHashTag), 1f);
				// The game-mode checks form an else-if chain, so at most one mode branch adds a
				// request per call.
				if (InstanceSpecification.i.Header.IsSinglePlayerDesigner)
				{
					// In the designer, any construct on a team other than the player's switches to
					// battle music. With only the player's own constructs, designer music is
					// requested instead.
					if (StaticConstructablesManager.constructables.Any((MainConstruct t) => t.GetTeam() != GAME_STATE.MyTeam))
					{
						obj.AddRequest(_battlePhase, 1f);
					}
					else
					{
						obj.AddRequest(_designer, 1f);
					}
				}
				else if (InstanceSpecification.i.Header.IsCustomBattle)
				{
					obj.AddRequest(_battlePhase, 1f);
				}
				else if (InstanceSpecification.i.Header.IsAdventure)
				{
					obj.AddRequest(_designer, 1f);
				}
				else if (InstanceSpecification.i.Header.IsAnyCampaign)
				{
					// A campaign requests battle-setup music during setup and battle music while
					// battling. Between those phases it adds no mode request.
					if (BattleOrchestrator.SetupPhase)
					{
						obj.AddRequest(_battleSetupPhase, 1f);
					}
					else if (BattleOrchestrator.Battling)
					{
						obj.AddRequest(_battlePhase, 1f);
					}
				}
				else if (InstanceSpecification.i.Header.IsSinglePlayerMission)
				{
					obj.AddRequest(_battlePhase, 1f);
				}
			}
			// GetSingleton may return null. The null-conditional with ?? false treats that case as
			// not building.
			if (cBuild.GetSingleton()?.IsActive() ?? false)
			{
				obj.AddRequest(_building, 1f);
			}
			if (WorldMap.Instance.MenuActiveOrInStack)
			{
				obj.AddRequest(_map, 1f);
			}
		}

		/// <summary>
		/// These are shared static request objects, reused on every call rather than allocated each
		/// time.
		/// </summary>
		public static MusicRequest _battleSetupPhase = new MusicRequest("#battlesetup[10]");

		public static MusicRequest _battlePhase = new MusicRequest("#battle[10]");

		public static MusicRequest _designer = new MusicRequest("#designer");

		public static MusicRequest _map = new MusicRequest("#map");

		public static MusicRequest _building = new MusicRequest("#building");
	}
}
