/*
 * Builds the shortcuts tab that appears beside most mode tabs. It has one button per commonly used
 * interface, and each opens that interface's GUI when clicked. Buttons are greyed out through
 * FadeOut, using conditions read once when Build runs. Most click callbacks check the same
 * condition again, so clicking a greyed button does nothing. The map and strategic control buttons
 * are added only when a build singleton exists and is inactive; the rest are added in every case,
 * ending with Done.
 */
using SeltaVel.Core;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Skills;
using SeltaVel.Ftd.Constructs.UI;
using SeltaVel.Ftd.Game.FactionInfoUi;
using SeltaVel.Ftd.Modes.Designer;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Ftd.Multiplayer;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class ExtrasTab : MainMenuAbstractTab
	{
		/// <summary>
		/// Loaded once by the static constructor and shared by all instances.
		/// </summary>
		public static ILocFile _locFile;
		
		static ExtrasTab()
		{
			_locFile = Loc.GetFile("Menu_GameMenu_Extras");
		}

		public ExtrasTab(ConsoleWindow window, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
		{
			this.Name = new Content(_locFile.Get("WindowTitle", "Shortcuts", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Commonly used interfaces are shown here (along with their keyboard shortcuts).", true), 200f));
		}

		public override void Build()
		{
			// Taken once per Build and captured by the vehicle info callback. A null result greys
			// that button out and turns its click into a no-op.
			I_All_cInterface CI = global::SeltaVel.Ftd.Avatar.ClientInterface.GetInterface();
			// Both checks are needed. The singleton may be null, and when it exists, the map and
			// strategic control buttons only appear while its build mode is inactive.
			if (cBuild.GetSingleton() != null && cBuild.GetSingleton().buildMode == enumBuildMode.inactive)
			{
				this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Map", "[M] Map", true), _locFile.Get("Button_Map_Tip", "Open the map", true), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
				{
					// The click is checked again here, because FadeOut only greys the button out.
					// Disabled greys it, and only Enabled opens the map.
					if (InstanceSpecification.i.Header.CommonSettings.AccessToMap == AccessToMap.Enabled)
                        WorldMap.Instance.ActivateGui();
                }))
                .FadeOut = M.m(InstanceSpecification.i.Header.CommonSettings.AccessToMap == AccessToMap.Disabled);

				this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Strategic", "[E] Strategic Control", true), _locFile.Get("Button_Strategic_Tip", "Open the strategic control interface", true), (I) => FleetControlGUI.Instance.ActivateGui()));
			}

			SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> vehicleInfoButton = this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_VehicleInfo", "[V] Vehicle info", true), _locFile.Get("Button_VehicleInfo_Tip", "View information about the vehicle you are looking at", true), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				if (CI != null)
				{
					// Only the construct the selector returns gets an info window; when it returns
					// null, the click opens nothing.
					MainConstruct mainConstruct = CI.Get_I_All_ConstructableSelector().Get_LookC_CloseC();
					if (mainConstruct != null)
						new ConstructableInfoUi(new ConstructInfo(mainConstruct)).ActivateGui();
				}
			}));
			// Uses the same CI the callback captured, so the grey state and the click behaviour
			// agree for as long as this tab lasts.
			vehicleInfoButton.FadeOut = M.m(CI == null);

			this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_CharSheet", "[Z] Character sheet", true), _locFile.Get("Button_CharSheet_Tip", "Open the character sheet to adjust items / paint colors / flags / skills", true), (I) => new CharacterSheetUi(new CharacterSheet()).ActivateGui()));

			this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_AI", "[C] AI control", true), _locFile.Get("Button_AI_Tip", "Edit and control AI", true), (I) => new AiControlUi(new AiControl()).ActivateGui()));

			SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> enemySpawnButton = this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Enemy", "[X] Enemy Spawn GUI", true), _locFile.Get("Button_Enemy_Tip", "Spawn friends and enemies in designer", true), delegate (global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				// EnabledInThisMode is evaluated against the current header at click time, while
				// the FadeOut below uses its value at build time.
				if (EnemySpawnUi.EnabledInThisMode(InstanceSpecification.i.Header))
					new EnemySpawnUi(new EnemySpawn()).ActivateGui();
            }));
			enemySpawnButton.FadeOut = M.m(!EnemySpawnUi.EnabledInThisMode(InstanceSpecification.i.Header));

			SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> objectivesButton = this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Objectives", "[F1] Mission Objectives", true), _locFile.Get("Button_Objectives_Tip", "View mission / campaign objectives", true), (I) => new ForceFleetFactionInfoUi(new ForceFleetFaction()).ActivateGui(GuiActivateType.Exclusive)));
			// Greyed out in the single-player designer. The callback has no guard, so a click
			// still opens the faction info window.
			objectivesButton.FadeOut = M.m(InstanceSpecification.i.Header.IsSinglePlayerDesigner);

			SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> diplomacyButton = this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Diplomacy", "[F1] Diplomacy", true), _locFile.Get("Button_Diplomacy_Tip", "View diplomacy", true), (I) => new ForceFleetFactionInfoUi(new ForceFleetFaction()).ActivateGui(GuiActivateType.Exclusive)));
			// Opens the same ForceFleetFaction window as the objectives button, but it is greyed
			// out when the header does not display the relationship matrix.
			diplomacyButton.FadeOut = M.m(!InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix);

			SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu> connectionsButton = this.Button<SubjectiveButton<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Connections", "[F2] Multiplayer connections", true), _locFile.Get("Button_Connections_Tip", "View multiplayer connections", true), delegate(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I)
			{
				// Net.IsConnected is checked on click, while the button's grey state comes from
				// Net.IsDisconnected at build time.
				if (Net.IsConnected)
					new MultiplayerComsUi(new MultiComs()).ActivateGui();
			}));
			connectionsButton.FadeOut = M.m(Net.IsDisconnected);
			this.Done(true);
		}
	}
}
