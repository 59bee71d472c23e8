using SeltaVel.Core.Help;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Modes.Missions.UI.Launcher;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.Missions.UI.New
{
	/// <summary>
	/// The loadout tab of the mission window (index 2): the forces the player takes into the
	/// selected mission, each with its design and cost and the choices its mandate allows, then the
	/// button that launches the mission with that loadout.
	/// </summary>
	public class LoadoutTab : SuperScreen<Mission>
	{
		public static ILocFile _locFile;

		static LoadoutTab()
		{
			_locFile = Loc.GetFile("Missions_LoadoutTab");
		}

		public LoadoutTab(ConsoleWindow window, Mission focus) : base(window, focus)
		{
			Name = new Content(_locFile.Get("Section_Loadout", "Loadout"), new ToolTip(_locFile.Get("Section_Loadout_Tip", "Choose the forces you take into the mission"), 200));
		}

		public override void Build()
		{
			base.Build();
			CreateHeader(_focus.SelectedMission.Header.Name.ToString());

			ScreenSegmentTable table = CreateTableSegment(4, _focus.Wrapper.Persistence.ForceUsageList.Count);
			foreach (InstanceForceUsageSpec force in _focus.Wrapper.Persistence.ForceUsageList)
			{
				// Name with its [Default]/[Own]/[None] tag, and the material cost of the design in use.
				table.AddInterpretter(SubjectiveDisplay<InstanceForceUsageSpec>.Quick(force, M.m<InstanceForceUsageSpec>(I => I.NameForSelection),
					_locFile.Get("Display_Force_Tip", "The force and the design it uses")));
				table.AddInterpretter(SubjectiveDisplay<InstanceForceUsageSpec>.Quick(force, M.m<InstanceForceUsageSpec>(I => _locFile.Format("Display_Cost", "{0} material", I.GetResourceCost(false).Material.ToLargeReadable())),
					_locFile.Get("Display_Cost_Tip", "The material cost of the design this force uses")));

				// Editing follows the mandate: a prescribed force cannot be edited, and a default
				// design is first copied to a file of the player's own.
				table.AddInterpretter(SubjectiveButton<InstanceForceUsageSpec>.Quick(force, _locFile.Get("Button_Edit", "Edit"),
					new ToolTip(EditResultText(_focus, force), 200), I => OpenForEditing.OpenThis(_focus.SelectedMission, I).DoAction()));

				// Only forces whose mandate is optional or similar may be left out or set back to
				// their default design.
				bool changeable = force.Mandate == enumForceMandate.optional || force.Mandate == enumForceMandate.similar;
				if (changeable && force.Usage != enumUseOption.none)
				{
					table.AddInterpretter(SubjectiveButton<InstanceForceUsageSpec>.Quick(force, _locFile.Get("Button_DontUse", "Don't use"),
						new ToolTip(_locFile.Get("Button_DontUse_Tip", "Leave this force out of the mission"), 200), I =>
						{
							I.SetUsage_None();
							I.GetResourceCost(true);
							TriggerScreenRebuild();
						}));
				}
				else if (changeable)
				{
					table.AddInterpretter(SubjectiveButton<InstanceForceUsageSpec>.Quick(force, _locFile.Get("Button_UseDefault", "Use default"),
						new ToolTip(_locFile.Get("Button_UseDefault_Tip", "Take this force's default design into the mission"), 200), I =>
						{
							I.SetUsage_Prescribed();
							I.GetResourceCost(true);
							TriggerScreenRebuild();
						}));
				}
				else
				{
					table.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Prescribed", "Prescribed")));
				}
			}

			CreateSpace();
			ScreenSegmentStandard segment = CreateStandardSegment();
			segment.AddInterpretter(Button.Quick(_locFile.Get("Button_Launch", "Launch mission"), new ToolTip(_locFile.Get("Button_Launch_Tip", "Start the mission with this loadout"), 200),
				() => ModeChanger.Instance.InitiateChangeSequence(new StoryMissionChangeSequence(_focus.SelectedMission))));
		}

		/// <summary>What pressing Edit would do for the force, as the launcher's result tells it.</summary>
		private static string EditResultText(Mission mission, InstanceForceUsageSpec force)
		{
			string text;
			OpenForEditing.OpenThis(mission.SelectedMission, force).GetResult(out text);
			return text;
		}
	}
}
