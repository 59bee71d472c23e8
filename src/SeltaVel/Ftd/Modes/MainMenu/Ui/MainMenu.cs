/*
 * Backs the menu buttons of the main and in-game menus, and most public methods either open a GUI
 * screen or hand a change request to ModeChanger. Destructive or mode-leaving actions first show a
 * confirmation popup and act only when it returns true, usually saving the campaign-saves profile
 * module and beeping before the mode change. Static state is shared by every instance: the
 * localisation file and the three built-in planet preview images, which the first constructor
 * loads once per process. The planet switchers, vehicle clearing and projectile clean-up work on
 * the live planet, force manager and projectile pools. Opening log files in the OS file browser is
 * done by platform-specific static helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.AchievementsAndStats.Ui;
using SeltaVel.BootMenu;
using SeltaVel.Common.Modes;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Core.UiSounds;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.LearningMaterial;
using SeltaVel.Ftd.LearningMaterial.KnowledgeBase;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Modes.Campaign.LaunchingUi;
using SeltaVel.Ftd.Modes.Common.LoadSaveUis;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Modes.Missions.UI.New;
using SeltaVel.Modding.Ui;
using SeltaVel.Ftd.Multiplayer.Host;
using SeltaVel.Ftd.Multiplayer.Join;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Ftd.Planets.LoadingAndSaving.Uis;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Game;
using SeltaVel.Ftd.Persistence.PlanetFileSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.Darkening;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Consoles.Examples;
using SeltaVel.Ui.Examples.Credits;
using SeltaVel.Ui.Examples.LogFileEmailing;
using SeltaVel.Ui.Examples.PatchNotes;
using UnityEngine;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Consume;
using SeltaVel.Ui.Examples.OptionsMenu;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class MainMenu
	{
		/// <summary>
		/// ExitGame quits only while the pause darkening alpha is below this value: at 0.5 the quit
		/// goes ahead, at 0.8 the click is ignored.
		/// </summary>
		private float _alphaThreshold = 0.7f;

		/// <summary>
		/// Holds the launcher prefab by name; ReturnToLauncher makes a fresh copy from it on every
		/// call.
		/// </summary>
		private ComponentLoader<BootMenu.BootMenu> _bootMenu = new ComponentLoader<BootMenu.BootMenu>("BootMenu");

		/// <summary>
		/// Preview images of the three built-in planets, shared by all instances and filled by the
		/// first constructor outside unit tests.
		/// </summary>
		public static Texture2D _neterImage;

		public static Texture2D _glaoImage;

		public static Texture2D _aoteImage;

		/// <summary>
		/// Set before the images load, so a unit-test run still counts as loaded and later
		/// constructors never try again.
		/// </summary>
		public static bool _imagesLoaded;

		private const int NB_OLD_LOGS_TO_STORE = 4;

		public static ILocFile _locFile;

        /// <summary>
        /// Sets up the static localisation file once per process, before any instance needs it for
        /// popup text.
        /// </summary>
        static MainMenu()
        {
            _imagesLoaded = false;
            _locFile = Loc.GetFile("Menu_MainMenu");
        }

        /// <summary>
        /// Unregistering before registering keeps a single Quit handler on the game-quit event
        /// however many menus are constructed.
        /// </summary>
        public MainMenu()
		{
			GameEvents.GameQuit.UnregWithEvent(Quit);
			GameEvents.GameQuit.RegWithEvent(Quit);
			if (!_imagesLoaded)
			{
				_imagesLoaded = true;
				if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
				{
					_neterImage = Aux.LoadJpg(GameFolders.GetBuiltInPlanetFolder().GetFile("Neter.planet", false).PreviewFilePath);
					_glaoImage = Aux.LoadJpg(GameFolders.GetBuiltInPlanetFolder().GetFile("Glao.planet", false).PreviewFilePath);
					_aoteImage = Aux.LoadJpg(GameFolders.GetBuiltInPlanetFolder().GetFile("Ashes of the Empire.planet", false).PreviewFilePath);
				}
			}
		}

		/// <summary>
		/// Raises the game-quit event, which runs Quit through the handler the constructor
		/// registered.
		/// </summary>
		public void ExitGame()
		{
			if (PauseDarkeningGui.Instance.GetAlpha() < _alphaThreshold)
			{
				new GameEvents().__GameQuit();
			}
		}

        /// <summary>
        /// Saves every profile module only when a profile manager is active, then logs the end-game
        /// analytics event.
        /// </summary>
        private static void Quit()
        {
            if (ProfileManager.IsActive)
            {
                ProfileManager.Instance.SaveAll();
            }
            A.LogCustomEvent(EventName.EndGame);
        }

		public void LearnToPlay()
		{
			new KnowledgeGuideUi(KnowledgeGuide.Instance).ActivateGui();
		}

		public void OpenDesigner()
		{
			ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest());
		}

		public void OpenOptions()
		{
			new FtdOptionsMenuUi(new OptionsMenu()).ActivateGui();
		}

		public string StoryMissionDescription()
		{
			return Planet.i.File.Header.StoryMissionMainMenuPanelText.ToString();
		}

		public void StoryMissions()
		{
			new MissionUi(new Mission()).ActivateGui();
		}

		public string CampaignDescription()
		{
			return Planet.i.File.Header.CampaignMainMenuPanelText.ToString();
		}

		/// <summary>
		/// Any essential campaign knowledge segments are shown first, and the delegate opens the
		/// launch screen once they are covered. With none, the launch screen opens directly.
		/// </summary>
		public void NewCampaign()
		{
			Essentials essentials = new Essentials(delegate
			{
				new CampaignLaunchUi(new CampaignLaunch(Planet.i)).ActivateGui();
			}, (KnowledgeSegment k) => k.Priority == Priority.Essential, "Campaign");
			if (essentials.HasAnything())
			{
				new EssentialsCoveredUi(essentials).ActivateGui();
			}
			else
			{
				new CampaignLaunchUi(new CampaignLaunch(Planet.i)).ActivateGui();
			}
		}

		/// <summary>
		/// Opens the save screen and then saves only the campaign-saves profile module; nothing
		/// happens when the game state forbids saving.
		/// </summary>
		public void SaveCampaign()
		{
			if (GAME_STATE.CanISaveGame())
			{
                new CampaignSaveUi().ActivateGui();
				ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CampaignSaves);
			}
		}

		/// <summary>
		/// Loading a campaign is offered only while not connected to a network session.
		/// </summary>
		public void LoadCampaign()
		{
			if (SeltaVel.Core.Net.IsDisconnected)
			{
                new CampaignLoadUi().ActivateGui();
			}
		}

		/// <summary>
		/// Does nothing when no adventure slot is free.
		/// </summary>
		public void NewAdventure()
		{
            CampaignSaveInfo unusedAdventureSlot = NewAdventureStuff.GetUnusedAdventureSlot();
			if (unusedAdventureSlot != null)
			{
				// The slot is copied to a local so the popup callback still uses the slot chosen
				// now when the player confirms later.
				int saveSlot = unusedAdventureSlot.Slot;
				GuiPopUp.Instance.Add(new PopupTextInput(_locFile.Get("Popup_NewAdventure", "New adventure!"), _locFile.Get("Popup_NameAdventure", "Name your adventure"), _locFile.Get("Popup_FirstAdventure", "My first adventure"), _locFile.Get("Popup_AdventureName", "Adventure name:"), delegate(string s, bool b)
				{
					if (b)
					{
						// The generated name combines the player's text with a fresh GUID string;
						// cancelling the popup starts nothing.
						ModeChanger.Instance.InitiateChangeSequence(new NewAdventureStuff
						{
							Name = AdventureNaming.AdventureNameGenerator(s, Guid.NewGuid().ToString()),
							SaveSlot = saveSlot
						});
					}
				}));
			}
		}

		/// <summary>
		/// Reuses the campaign load screen, set to list adventure saves.
		/// </summary>
		public void LoadAdventure()
		{
			new CampaignLoadUi
			{
				Type = SaveFileType.Adventure
			}.ActivateGui();
		}

        public void CustomBattleMode()
        {
            ModeChanger.Instance.InitiateChangeSequence(new CustomBattleModeChangeSequence());
        }

        public void QualificationMode()
        {
            ModeChanger.Instance.InitiateChangeSequence(new QualificationChangeSequence());
        }

        public void OpenReleaseNotes()
		{
			new PatchNotesUi(ConfigurationManagement.Instance).ActivateGui();
		}

		public void OpenCredits()
		{
			new CreditsUi(new FtdCredits()).ActivateGui();
		}

		public void OpenModdingUi()
		{
			ModdingGui.Instance.ActivateGui();
		}

		public void OpenPlanetEditor()
		{
			ModeChanger.Instance.InitiateChangeSequence(new WorldEditorChangeSequence());
		}

		public void OpenModdingWorkshopConsume()
		{
			new SelectionUi(new SelectionSubjectMod()).ActivateGui();
		}

		public void OpenModdingWorkshopCreate()
		{
			new RootUiMods(new RootSubjectMods()).ActivateGui();
		}

		public void OpenPlanetWorkshopConsume()
		{
			new SelectionUi(new SelectionSubjectPlanet()).ActivateGui();
		}

		public void OpenPlanetWorkshopCreate()
		{
			new RootUiPlanets(new RootSubjectPlanets()).ActivateGui();
		}

		public void OpenVehicleWorkshopConsume()
		{
			new ConsumeSelectorUi(new BlueprintConsume()).ActivateGui();
		}

		public void OpenVehicleWorkshopCreate()
		{
			new BlueprintCreateUi(new BlueprintCreateAndManage()).ActivateGui();
		}

		public void BrowseWorkshop()
		{
			OpenUrl.Open("http://steamcommunity.com/workshop/browse/?appid=YOUR_STEAM_APP_ID");
		}

		/// <summary>
		/// Shows the current log file in the OS file browser before opening the bug tracker page,
		/// so the log is at hand for attaching.
		/// </summary>
		public void OpenBugTracker()
		{
			OpenInFileBrowser();
			OpenUrl.Open("https://seltavel.customercase.com/forums/bug-tracker");
		}

		/// <summary>
		/// Backslashes become slashes and the path is wrapped in quotes so spaces survive. An
		/// existing directory is opened as it is; anything else gets "-R" so the file is revealed.
		/// Example: a log file path becomes -R "/Users/player/Logs/output.log". Any failure to
		/// start the process is swallowed.
		/// </summary>
		public static void OpenInMacFileBrowser(string path)
		{
			bool fileExists = false;
			string macPath = path.Replace("\\", "/");
			if (Directory.Exists(macPath))
			{
				fileExists = true;
			}
			if (!macPath.StartsWith("\""))
			{
				macPath = "\"" + macPath;
			}
			if (!macPath.EndsWith("\""))
			{
				macPath += "\"";
			}
			string arguments = ((!fileExists) ? "-R " : "") + macPath;
			try
			{
				Process.Start("open", arguments);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Slashes become backslashes. An existing directory is opened with "/root," and anything
		/// else is selected with "/select,". Example: C:/Game/log.txt gives
		/// /select,C:\Game\log.txt. Any failure to start the process is swallowed.
		/// </summary>
		public static void OpenInWinFileBrowser(string path)
		{
			bool fileExists = false;
			string windowsPath = path.Replace("/", "\\");
			if (Directory.Exists(windowsPath))
			{
				fileExists = true;
			}
			try
			{
				Process.Start("explorer.exe", ((!fileExists) ? "/select," : "/root,") + windowsPath);
			}
			catch
			{
			}
		}

		public static void OpenInLinuxFileBrowser(string path)
		{
		}

		/// <summary>
		/// Picks the helper from Application.platform using the current log file's full path.
		/// Windows player and editor, Linux player and OSX player are handled, and any other
		/// platform throws.
		/// </summary>
		public static void OpenInFileBrowser()
		{
			string fullName = AdvLogger.CurrentLogFile.FullName;
			if (RuntimePlatform.WindowsPlayer == Application.platform || RuntimePlatform.WindowsEditor == Application.platform)
			{
				OpenInWinFileBrowser(fullName);
			}
			else if (RuntimePlatform.LinuxPlayer == Application.platform)
			{
				OpenInLinuxFileBrowser(fullName);
			}
			else
			{
				if (RuntimePlatform.OSXPlayer != Application.platform)
				{
					throw new Exception("FtD can only be executed on Windiws, Mac, and Linux, not on '" + Application.platform + "'");
				}
				OpenInMacFileBrowser(fullName);
			}
		}

		/// <summary>
		/// Skips all work when Neter is already the current planet. Otherwise it loads the file
		/// header and every part of the planet, makes it current, ends any auto battle and resets
		/// the view.
		/// </summary>
		public void LoadNeter()
		{
			if (!IsNeter())
			{
				PlanetFile file = GameFolders.GetBuiltInPlanetFolder().GetFile("Neter.planet", false);
				Planet planet = file.LoadPlanetWithHeader();
				planet.Load(ThingsToLoad.All);
				PlanetLoader.UseThisPlanet(planet, true);

				AutoBattle.EndBattle();
				PrepPlanet();
            }
		}

		/// <summary>
		/// Compares the current planet's English header name, so a custom planet with the same name
		/// also counts as Neter.
		/// </summary>
		public bool IsNeter()
		{
			return Planet.i.File.Header.Name.ScrapableEnglish == "Neter";
		}

		/// <summary>
		/// Moves the main coordinate frame to the planet's default world position and, if a demo
		/// camera exists, places it 50 units up at the origin.
		/// </summary>
		private void PrepPlanet()
		{
			CoordFrameController.Instance.SetMainFrameUniverseCoords(Planet.i.File.Header.GetDefaultWorldPosition());
			if (DemoCamera.Singleton != null)
			{
				DemoCamera.Singleton.transform.position = new Vector3(0f, 50f, 0f);
			}
		}

		/// <summary>
		/// Same sequence as LoadNeter for the built-in Glao planet.
		/// </summary>
		public void LoadGlao()
		{
			if (!IsGlao())
			{
				PlanetFile file = GameFolders.GetBuiltInPlanetFolder().GetFile("Glao.planet", false);
				Planet planet = file.LoadPlanetWithHeader();
				planet.Load(ThingsToLoad.All);
				PlanetLoader.UseThisPlanet(planet, true);
				AutoBattle.EndBattle();
				PrepPlanet();
			}
		}

		public bool IsGlao()
		{
			return Planet.i.File.Header.Name.ScrapableEnglish == "Glao";
		}

		/// <summary>
		/// Same sequence as LoadNeter for the built-in Ashes of the Empire planet.
		/// </summary>
		public void LoadAote()
		{
			if (!IsAote())
			{
				PlanetFile file = GameFolders.GetBuiltInPlanetFolder().GetFile("Ashes of the Empire.planet", false);
				Planet planet = file.LoadPlanetWithHeader();
				planet.Load(ThingsToLoad.All);
				PlanetLoader.UseThisPlanet(planet, true);
				AutoBattle.EndBattle();
				PrepPlanet();
			}
		}

		public bool IsAote()
		{
			return Planet.i.File.Header.Name.ScrapableEnglish == "Ashes of the Empire";
		}

		public void OpenPlanetBrowser()
		{
			new PlanetLoadUi(new PlanetLoad()).ActivateGui();
		}

		public void OpenLeaderboards()
		{
			new LeaderboardSelectorUi(new LeaderboardSelector()).ActivateGui();
		}

		public void OpenStatsAndAchievements()
		{
			new StatsUi(new StatsSubject()).ActivateGui();
		}

		public void OpenDesignerSelection()
		{
			new DesignerLaunchUi(new DesignerLaunch(Planet.i)).ActivateGui();
		}

		public void JoinMultiplayer()
		{
			if (SetupMultiplayer())
			{
				new JoinMenuUi(new JoinMenu()).ActivateGui();
			}
		}

		/// <summary>
		/// A master-server setup failure is logged and returns false, which blocks entering
		/// multiplayer. A failing connection test is only logged and still returns true.
		/// </summary>
		private bool SetupMultiplayer()
		{
			try
			{
				MultiplayerManager.Instance.MasterServer.Setup();
			}
			catch (Exception e)
			{
				AdvLogger.LogException("An exception was caught whilst trying to set up the multiplayer master server and as such you cannot enter multiplayer.", e);
				return false;
			}
			try
			{
				TestConnection.Instance.StartTest();
				return true;
			}
			catch (Exception testException)
			{
				AdvLogger.LogException("An exception was caught whilst trying to start the connection test. This should not affect your multiplayer experience too much.", testException);
				return true;
			}
		}

		/// <summary>
		/// Returns the opened host menu, or null when multiplayer setup failed.
		/// </summary>
		public HostMenuUi HostMultiplayer()
		{
			if (SetupMultiplayer())
			{
				HostMenuUi hostMenuUi = new HostMenuUi(new HostMenu());
				hostMenuUi.ActivateGui();
				return hostMenuUi;
			}
			return null;
		}

		public void ChangeProfile()
		{
			new PlayerSelectionUi(new PlayerSelection(false, ProfileManager.Instance.GetProfileName())).ActivateGui();
		}

        public void LoadVehicle()
		{
			new LoadVehicleUi(new VehicleLoadOptions(true)).ActivateGui();
		}

		/// <summary>
		/// The campaign vehicle loader is refused when the instance restricts the build bar to
		/// instance-only rules.
		/// </summary>
		public void LoadVehicleCampaign()
		{
			if (!(InstanceSpecification.i.Header.CommonSettings.BuildBarRules == BuildBarRules.InstanceOnly))
			{
				new LoadVehicleUi(new VehicleLoadOptions(false)).ActivateGui();
			}
		}

		public void SaveVehicle()
		{
			new SaveVehicleUi(new VehicleSaveOptions(null)).ActivateGui();
		}

		public void OpenManual()
		{
			new ManWithIndexUi(new ManSubject()).ActivateGui();
		}

		/// <summary>
		/// The GUI is activated before the page is selected so its subject is ready to show that
		/// page.
		/// </summary>
		public void OpenManualToCampaign()
		{
			FullscreenManualUi fullscreenManualUi = new FullscreenManualUi(new ManTabSubject());
			fullscreenManualUi.ActivateGui();
			fullscreenManualUi.Subject.PageSelected(new Guid("998dc56b-054c-4832-bd8a-4e4118cb1305"));
		}

		/// <summary>
		/// Build mode is forced to stop first when active, so the guide starts from the beginning
		/// without it.
		/// </summary>
		public void OpenBuildGuide()
		{
			if (!cBuild.GetSingleton().IsInactive())
			{
				cBuild.GetSingleton().StopBuildMode(StopBuildModeType.GameHasForcedAStop);
			}
			new GuidesUi(new AllGuides()).ActivateGui(GuiActivateType.PlayFromStart);
		}

		/// <summary>
		/// On confirm, saves campaign saves, beeps and changes to the designer; declining leaves
		/// the campaign untouched.
		/// </summary>
		public void SwapToDesigner()
		{
			GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_SwapIntoDesigner", "Swap into designer?"), _locFile.Get("Popup_SwapIntoDesigner_Desc", "Make sure you've saved you campaign! Hit \"Take me to designer\" to leave campaign."), delegate(bool b)
			{
				if (b)
				{
					ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CampaignSaves);
					GUISoundManager.GetSingleton().PlayBeep();
					ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest());
				}
			}, _locFile.Get("Option_GoToDesigner", "Take me to designer"), _locFile.Get("Option_StayInCampaign", "Leave me in campaign")));
		}

		/// <summary>
		/// The restart carries the current mission id and the current designer instance id so the
		/// designer reloads the same setup.
		/// </summary>
		public void RestartDesigner()
		{
            GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_RestartDesigner", "Restart designer?"), _locFile.Get("Popup_RestartDesigner_Desc", "Make sure you've saved anything you want to keep!"), delegate(bool b)
            {
                if (b)
                {
                    ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CampaignSaves);
                    GUISoundManager.GetSingleton().PlayBeep();
                    ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest
                    {
                        MissionId = MainMenuSpecialOptions.MissionId, DesignerId = InstanceSpecification.i.Header.Id
                    }, new BasicOptions());
                }
            }, _locFile.Get("Option_Restart", "Restart"), _locFile.Get("Option_Cancel", "Cancel")));
		}

		/// <summary>
		/// On confirm, every force is deleted because the selector always returns true, and every
		/// missile and projectile is cleared, the player's own included.
		/// </summary>
		public void DestroyAllVehicles()
		{
			GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_DestroyAllVehicles", "Delete all vehicles?"), _locFile.Get("Popup_DestroyAllVehicles_Desc", "This will permanently delete all constructables, forces and fleets."), delegate(bool b)
			{
				if (b)
				{
					ClearAllForces(delegate
					{
						return true;
					});
					CleanUpMissilesAndProjectilesOfOtherTeams(true);
					AdvMusicPlayer.GetSingleton().TriggerAgain("Deleting vehicles");
				}
			}, _locFile.Get("Option_DeleteAll", "Delete everything"), _locFile.Get("Option_Cancel", "Cancel")));
		}

		/// <summary>
		/// Runs without confirmation and removes only forces whose faction is not the player's
		/// team, their missiles and projectiles, and all resource zone dumps.
		/// </summary>
		public void DestoryEnemyVehicles()
		{
			ClearAllForces((Force t) => t.FactionId != GAME_STATE.MyTeam);
			CleanUpMissilesAndProjectilesOfOtherTeams(false);
			InstanceSpecification.i.ResourceZones.Dumps.Clear();
			AdvMusicPlayer.GetSingleton().TriggerAgain("Deleting enemy vehicles");
		}

        /// <summary>
        /// The selection is copied into a list before deleting, so DeleteForce never changes the
        /// collection being enumerated. Off the main thread only an error is logged and nothing is
        /// deleted.
        /// </summary>
        private void ClearAllForces(Func<Force, bool> fnSelect)
        {
            if (Aux.IsMainThread)
            {
                List<Force> forcesToDelete = ForceManager.Instance.forces.Where(fnSelect).ToList();
                forcesToDelete.ForEach(t => ForceManager.Instance.DeleteForce(t));
            }
            else
            {
                AdvLogger.LogError("Should not be trying to clear forces from a background thread");
            }
        }

        /// <summary>
        /// Acts only while disconnected. With includingMine false, anything whose gunner's faction
        /// differs from the player's team is removed, and an item with no gunner also counts as not
        /// the player's.
        /// </summary>
        public void CleanUpMissilesAndProjectilesOfOtherTeams(bool includingMine)
		{
			if (SeltaVel.Core.Net.IsDisconnected)
			{
				foreach (Missile missile in Objects.Instance.Missiles.Objects)
				{
					if (includingMine || missile.Gunner?.FactionId != GAME_STATE.MyTeam)
					{
						UnityEngine.Object.Destroy(missile);
					}
				}
				// Each pool is scanned by index over its full size, and only active entries are
				// deactivated.
				AdvProjectilePool pool = Pooler.GetPool<AdvProjectilePool>();
				for (int i = 0; i < pool.PoolSize; i++)
				{
					if (pool.PoolArray[i].Active && (includingMine || pool.PoolArray[i].Gunner?.FactionId != GAME_STATE.MyTeam))
					{
						pool.PoolArray[i].Deactivate(false);
					}
				}
				CramProjectilePool cramPool = Pooler.GetPool<CramProjectilePool>();
				for (int j = 0; j < cramPool.PoolSize; j++)
				{
					if (cramPool.PoolArray[j].Active && (includingMine || cramPool.PoolArray[j].Gunner?.FactionId != GAME_STATE.MyTeam))
					{
						cramPool.PoolArray[j].Deactivate(false);
					}
				}
				ProjectilePool projectilePool = Pooler.GetPool<ProjectilePool>();
				for (int k = 0; k < projectilePool.PoolSize; k++)
				{
					if (projectilePool.PoolArray[k].Active && (includingMine || projectilePool.PoolArray[k].Gunner?.FactionId != GAME_STATE.MyTeam))
					{
						projectilePool.PoolArray[k].Deactivate(false);
					}
				}
			}
		}

		/// <summary>
		/// Disconnects from the session before the mode change so the client leaves cleanly on
		/// confirm.
		/// </summary>
		public void ReturnToMainMenuAsClient()
		{
			GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ExitToMenu", "Exit to the Main menu?"), _locFile.Get("Popup_ExitToMenu_Desc", "Make sure you've saved anything you want to keep!"), delegate(bool b)
			{
				if (b)
				{
					ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CampaignSaves);
					GUISoundManager.GetSingleton().PlayBeep();
					MultiplayerManager.Instance.Disconnect();
					ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence(), new BasicOptions());
				}
			}, _locFile.Get("Option_Disconnect", "Disconnect to main menu"), _locFile.Get("Option_Cancel", "Cancel")));
		}

		/// <summary>
		/// Opens mission setup only if the current planet still has an instance for the stored
		/// mission id; OpenMissionSetup opens it without this check.
		/// </summary>
		public void ReturnToMissionSetup()
		{
			InstanceSpecification mission = Planet.i.Missions.GetInstance(MainMenuSpecialOptions.MissionId);
			if (mission != null)
			{
				new MissionUi(new Mission(MainMenuSpecialOptions.MissionId, MissionInMind.Continue)).ActivateGui();
			}
		}

		/// <summary>
		/// Restarts from the golden reference held in the current instance header.
		/// </summary>
		public void RestartStoryMission()
		{
            GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_RestartLevel", "Restart the level?"), _locFile.Get("Popup_RestartLevel_Desc", "Make sure you've saved anything you want to keep! Hit YES to restart the level."), delegate(bool b)
            {
                if (b)
                {
                    ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CampaignSaves);
                    GUISoundManager.GetSingleton().PlayBeep();
                    ModeChanger.Instance.InitiateChangeSequence(new StoryMissionChangeSequence(InstanceSpecification.i.Header.RetrieveGoldenReference()), new BasicOptions());
                }
            }, "Yes", "No"));
		}

		/// <summary>
		/// With check false, returns at once with no popup and no campaign save.
		/// </summary>
		public void ReturnToMainMenu(bool check = true)
		{
			if (check)
			{
				GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ReturnToMenu", "Return to the main menu?"), _locFile.Get("Popup_ReturnToMenu_Desc", "Make sure you've saved anything you want to keep!"), delegate(bool b)
				{
					if (b)
					{
						ProfileManager.Instance.Save((IProfileModule t) => t.ModuleType == ModuleType.CampaignSaves);
						GUISoundManager.GetSingleton().PlayBeep();
						ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence());
					}
				}, _locFile.Get("Option_ProceedToMenu", "Proceed to main menu"), _locFile.Get("Option_Cancel", "Cancel")));
			}
			else
			{
				ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence());
			}
		}

		public void OpenMissionSetup()
		{
			new MissionUi(new Mission(MainMenuSpecialOptions.MissionId, MissionInMind.Continue)).ActivateGui();
		}

		/// <summary>
		/// Vehicles already being scrapped are left out. Destruction runs in a coroutine, while the
		/// missiles container is cleared at once.
		/// </summary>
		public void ClearAllVehicles(Func<MainConstruct, bool> fnSelect)
		{
			List<MainConstruct> toDestroy = (from t in StaticConstructablesManager.constructables
			where fnSelect(t) && t.State != enumConstructableState.scrapping
			select t).ToList();
			CoroutineLaunch.StartThisCoroutine(_ClearVehicles(toDestroy));
			TransformOrganiser.Instance.ClearObjects("Missiles");
		}

		/// <summary>
		/// Destroys one vehicle and then yields, so three vehicles take three coroutine steps; null
		/// entries are skipped without a yield.
		/// </summary>
		private IEnumerator _ClearVehicles(List<MainConstruct> toDestroy)
		{
			int count = toDestroy.Count;
			for (int ii = 0; ii < count; ii++)
			{
				if (toDestroy[ii] != null)
				{
					toDestroy[ii].DestroyCompletely(DestroyReason.Wiped);
					yield return null;
				}
			}
		}

		public void ReturnToMultiplayerLobby()
		{
			TheLobby.ReturnToLobby();
		}

		/// <summary>
		/// Appends the red unsaved tag when UnsavedCampaign reports true, and otherwise returns the
		/// text unchanged.
		/// </summary>
		public string UnsavedCampaign(string s)
		{
			if (UnsavedCampaign())
			{
				return s + _locFile.Get("Unsaved", " <color=red>[unsaved]</color>");
			}
			return s;
		}

		/// <summary>
		/// True once more than 60 real-time seconds have passed since the last save: saved at 100 s
		/// and checked at 161 s gives 61, so it counts as unsaved.
		/// </summary>
		public bool UnsavedCampaign()
		{
			return Time.realtimeSinceStartup - CampaignSaveInfoHolder.LastSaveTime > 60f;
		}

		/// <summary>
		/// The primary force's position is written into the header's reference frame before saving
		/// so the file records where the adventure stands. The slot is the instance id, and the
		/// save time resets the unsaved marker. Any exception is logged and no completion popup
		/// appears.
		/// </summary>
		public void SaveAdventure()
		{
			try
			{
				InstanceSpecification.i.Header.CommonSettings.ReferenceFrame = InstanceSpecification.i.Adventure.PrimaryForce.GetUniversalPositionOfForce();
				new PlanetFileSaveLoad().SaveToSlot(Planet.i.File, InstanceSpecification.i.Header.Id.Id, SaveFileType.Adventure, InstanceSpecification.i.Header.Name.ToString());
				CampaignSaveInfoHolder.LastSaveTime = Time.realtimeSinceStartup;
				GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_SaveCompleted", "Save completed"), _locFile.Format("Popup_SaveCompleted_Tip", "Adventure mode saved successfully to slot {0}", InstanceSpecification.i.Header.Id.Id)));
			}
			catch (Exception exception)
			{
				AdvLogger.LogException("Adventure save threw unhandled exception and is presumed to have failed", exception);
			}
		}

		public void OpenMap()
		{
			WorldMap.Instance.ActivateGui(GuiActivateType.RecallFromTop);
		}

		public void RestartTutorialScene()
		{
			KnowledgeProgression.RestartSegment();
		}

        /// <summary>
        /// The language-changed event is raised only when the language setting reports success.
        /// </summary>
        public void SetLanguage(Language languageToSet)
        {
            if (Loc.SetLanguage(languageToSet))
            {
                new GameEvents().__LanguageChanged();
            }
        }

        public void OpenAnalytics()
        {
            AnalyticsInterface.OpenPrivacyPage();
        }

		/// <summary>
		/// Opens the emailer only if no log has been sent yet.
		/// </summary>
		public void OpenLogFileEmailer()
		{
			if (!EmailLog.LogAlreadySent)
			{
				new EmailLogUi(new EmailLog()).ActivateGui();
			}
		}

		/// <summary>
		/// InGame is set before activation so the launcher copy opens in its in-game state.
		/// </summary>
		public void ReturnToLauncher()
		{
			BootMenu.BootMenu bootMenu = _bootMenu.InstantiateACopy();
			bootMenu.InGame = true;
			bootMenu.ActivateGui();
		}
	}
}
