/*
 * Shows the respawn console for a dead avatar. The window hides its text prompt, close button and
 * store-for-later button, and it overrides Escape with an empty handler. While the window is
 * active, it rebuilds the avatar's respawn point list on every update. The window always holds a
 * spawn point tab and a spectate tab. A game tab is added only for single-player missions,
 * multiplayer maps and campaigns.
 */
namespace SeltaVel.Ftd.Avatar.Respawning
{
	using SeltaVel.FromTheDepths.Game.UserInterfaces;
	using SeltaVel.Ui.Consoles;
	using SeltaVel.Ui.Consoles.Getters;
	using SeltaVel.Ui.Consoles.Interpretters.Simple;
	using SeltaVel.Core.Timing;
	using SeltaVel.Core.UiSounds;
	using SeltaVel.FromTheDepths.Multiplayer;
	using SeltaVel.Ftd.Multiplayer.Lobby;
	using SeltaVel.Ftd.Game.FactionInfoUi;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.Core;
	using SeltaVel.Core.Logger;
	using SeltaVel.PlayerProfiles;
	using SeltaVel.Ftd.Modes.Changing;
	using SeltaVel.Ui.Special.PopUps;
	using SeltaVel.Ftd.Planets.Instances;

	public class RespawnUi : ConsoleUi<DeadAvatar>
	{
		public static ILocFile _locFile = Loc.GetFile("Avatar_PlayerRespawnGUI");
		public RespawnUi(DeadAvatar focus) : base(focus)
		{
		}

		public override void UpdateWhenActive(ITimeStep t)
		{
			// Rebuilding every update lets points that appear, move or vanish show up while the
			// player waits.
			_focus.RespawnPoints.GetRespawnPoints();
		}

		/// <summary>
		/// Left empty, so Escape runs no action of this class while the respawn screen is up.
		/// </summary>
		public override void EscapePressed()
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			var window = NewWindow(0, _locFile.Get("WindowTitle", "Respawning", true), WindowSizing.GetRhs());
			window.DisplayTextPrompt = false;
			window.DisplayCloseButton = false;
			window.DisplayStoreForLaterButton = false;
			// Campaigns, single-player missions and multiplayer maps show the game tab.
			bool showGameTab = InstanceSpecification.i.Header.IsSinglePlayerMission || InstanceSpecification.i.Header.IsMultiplayerMap || InstanceSpecification.i.Header.IsAnyCampaign;

			// When showGameTab is false, null fills the third tab slot.
			window.SetMultipleTabs(
				new SpawnPointTab(window, _focus),
				new SpectateTab(window, _focus),
				showGameTab ? new GameTab(window, InstanceSpecification.i) : null
			);

			return window;
		}
	}
}
