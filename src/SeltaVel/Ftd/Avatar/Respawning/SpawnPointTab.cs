/*
 * Builds the respawn-point tab of the respawn window for a DeadAvatar. The tab holds a fixed grid
 * of twenty toggles bound by index to the avatar's respawn point list, plus a notice when that
 * list is empty. Below these are a spawn button and a designer-only default spawn button. A final
 * row offers ways to leave the game, chosen by game mode and network role. Labels, fades and
 * visibility are given as functions of an index or the avatar rather than fixed values, so they
 * can follow the list that RespawnUi rebuilds each update. Selecting and spawning go through the
 * avatar's SpawnPointSelected, SpawnPressed and DefaultSpawnPressed.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Multiplayer.Lobby;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.UiSounds;
using NewLobby = SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;

namespace SeltaVel.Ftd.Avatar.Respawning
{
	public class SpawnPointTab : SuperScreen<DeadAvatar>
	{
		public static ILocFile _locFile = Loc.GetFile("Avatar_PlayerRespawnGUI");

		public SpawnPointTab(ConsoleWindow window, DeadAvatar focus) : base(window, focus)
		{
			Name = new Content(_locFile.Get("Section_RespawnPoints", "Respawn points", true), new ToolTip(_locFile.Get("Section_RespawnPoints_Tip", "Pick a respawn point and get back in the fight", true), 200));
		}

		public override void LateUpdateWhenActive()
		{
			_focus.SpectatePoints.GetSpectatePoints();
		}

		public override void Build()
		{
			CreateHeader(_locFile.Get("Area_PickRespawnPoint", "Pick Respawn Point", true));
			ScreenSegmentTable table = CreateTableSegment(2, 10);

			// Twenty toggles are made up front, one for each list index from 0 to 19. Points
			// beyond the twentieth have no toggle, and toggles past the current count are hidden
			// by their display condition.
			for (int i = 0; i < 20; i++)
			{
				// The loop variable is copied so the display condition below captures this
				// toggle's own index, not the final value of i.
				int iii = i;
				SubjectiveToggle<int> subjectiveToggle = table.AddInterpretter(new SubjectiveToggle<int>(iii,

				M.m<int>((int I) => _focus.RespawnPoints.Name(I)),
				null,
				(int I, bool b) =>
				{
					// The toggle state b is ignored: a click always selects index I, and the
					// checked look comes from comparing against SelectedIndex.
					_focus.SpawnPointSelected(I);
				},

				null,

				(int I) => _focus.RespawnPoints.SelectedIndex == I));

				subjectiveToggle.FadeOut = M.m((int I) => !_focus.RespawnPoints.Exists(I));
				subjectiveToggle.SetConditionalDisplayFunction(() => _focus.RespawnPoints.Exists(iii));
			}


			ScreenSegmentStandard standardSegment = CreateStandardSegment();

			standardSegment.AddInterpretter(SubjectiveDisplay<DeadAvatar>.Quick(_focus, M.m<DeadAvatar>(_locFile.Get("Display_SpawnPoints", "There are no available spawn points", true))));
			// The notice appears only when the latest rebuild found no points at all.
			standardSegment.SetConditionalDisplay(() => _focus.RespawnPoints.Count == 0);

			CreateSpace();
			CreateHeader(_locFile.Get("Header_SpawningOptions", "Spawning options", true));
			ScreenSegmentStandardHorizontal segment = CreateStandardHorizontalSegment();

			SubjectiveButton<DeadAvatar> subjectiveButton = segment.AddInterpretter(new SubjectiveButton<DeadAvatar>(_focus, M.m<DeadAvatar>((DeadAvatar I) => _locFile.Format("Button_Spawn", "Spawn at {0}", I.RespawnPoints.SelectedName)), M.m<DeadAvatar>(new ToolTip(_locFile.Get("Button_Spawn_Tip", "Respawn on the selected spawn point. If no valid spawn points exist then you'll need to end the match, or wait for your host to end it in multiplayer.", true), 200)), null, (DeadAvatar I) =>
			{
				// The click does nothing without a valid selection, and the same test fades the
				// button.
				if (I.RespawnPoints.SelectionValid)
				{
					I.SpawnPressed();
				}
			}));

			subjectiveButton.FadeOut = M.m((DeadAvatar I) => !I.RespawnPoints.SelectionValid);

			var designerOverrideSpawn = segment.AddInterpretter(new SubjectiveButton<DeadAvatar>(_focus, M.m<DeadAvatar>(_locFile.Get("Button_SpawnWithoutRespawner", "Default respawn (designer only)", true)), M.m<DeadAvatar>(new ToolTip(_locFile.Get("Button_SpawnWithoutRespawner_Tip", "In designer you can spawn without a valid spawn point", true), 200)), null, (DeadAvatar I) => I.DefaultSpawnPressed()));
			// Shown only when the avatar allows spawning without a point. It fades whenever a
			// valid selection exists, the inverse of the spawn button's fade.
			designerOverrideSpawn.SetConditionalDisplayFunction(() => _focus.AllowSpawnWithoutSpawnPoint());
			designerOverrideSpawn.FadeOut = M.m((DeadAvatar I) => I.RespawnPoints.SelectionValid);

			CreateSpace();
			CreateHeader(_locFile.Get("Header_AbandonGame", "Abandon game", true));
			ScreenSegmentStandardHorizontal abandonGameRow = CreateStandardHorizontalSegment();
			abandonGameRow.SpaceBelow = 30;

			// This row is fixed at build time from the instance header and network role. Campaign
			// load and mission restart are extra buttons, and exactly one of the three network
			// branches below adds a leave button.
			if (InstanceSpecification.i.Header.IsSinglePlayerCampaign)
			{
				abandonGameRow.AddInterpretter(Button.Quick(_locFile.Get("Button_LoadMenu", "Load Menu", true), null, () => new CampaignLoadUi().ActivateGui(GuiActivateType.HoldThis)));
			}

			if (InstanceSpecification.i.Header.IsSinglePlayerMission)
			{
				abandonGameRow.AddInterpretter(Button.Quick(_locFile.Get("Button_RestartMission", "Restart Mission", true), null, () =>
				{
					// Only CorrectionPriority profile modules are saved before the mission
					// restarts from its golden reference.
					ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CorrectionPriority);
					ModeChanger.Instance.InitiateChangeSequence(new StoryMissionChangeSequence(InstanceSpecification.i.Header.RetrieveGoldenReference()), new BasicOptions());
				}));
			}

			if (Net.IsServer)
			{
				// Returning to the lobby runs only after the confirmation popup returns true;
				// answering No leaves the host on this screen.
				abandonGameRow.AddInterpretter(Button.Quick(_locFile.Get("Button_ReturnToLobby", "[End match] Return to Lobby", true), null, () =>
				{
					GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ReturnToLobby", "End the match and return to the Lobby?", true), _locFile.Get("Popup_ReturnToLobby_Desc", "Make sure you've saved anything you want to keep! Hit YES to end the match and return to the Lobby.", true), (bool b) =>
					{
						if (b)
						{
							GUISoundManager.GetSingleton().PlayBeep();
							NewLobby.TheLobby.ReturnToLobby();
						}
					}, "Yes", "No"));

				}));
			}
			else if (Net.IsClient)
			{
				abandonGameRow.AddInterpretter(Button.Quick(_locFile.Get("Button_ReturnToMainMenu", "[Disconnect] Return to main menu", true), null, () =>
				{
					GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ReturnToMainMenu", "Disconnect and return to Main menu?", true), _locFile.Get("Popup_ReturnToMainMenu_Desc", "Make sure you've saved anything you want to keep! Hit YES to disconnect and go the Main menu.", true), (bool b) =>
					{
						if (b)
						{
							GUISoundManager.GetSingleton().PlayBeep();
							// The client disconnects first and only then starts the change to the
							// main menu.
							MultiplayerManager.Instance.Disconnect();
							ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence(), new BasicOptions());
						}
					}, "Yes", "No"));

				}));

			}
			else
			{
				abandonGameRow.AddInterpretter(Button.Quick(_locFile.Get("Button_QuitToMainMenu", "Quit to main menu", true), null,
			() =>
			{
				GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_QuitToMainMenu", "Quit to Main menu?", true), _locFile.Get("Popup_QuitToMainMenu_Desc", "Make sure you've saved anything you want to keep! Hit YES to quit the Main menu.", true), (bool b) =>
				{
					if (b)
					{
						GUISoundManager.GetSingleton().PlayBeep();
						// Outside multiplayer the change sequence is started without a
						// BasicOptions argument, unlike the client branch.
						ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence());
					}
				}, "Yes", "No"));

			}));
			}

		}
	}
}
