/*
 * Builds the mission briefing tab from the mission's selected mission. It shows a header with the
 * mission name and the summary, then each description paragraph as its own header and text. A
 * magenta heartstone warning appears only when the heartstone requirement is Standard, and a final
 * button asks the mission UI to move to the loadout tab. All labels come from one localisation
 * file, each with an English fallback.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Text;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Missions.UI.New
{
	public class DescriptionTab : SuperScreen<Mission>
	{
		public static ILocFile _locFile;

		static DescriptionTab()
		{
			// The static constructor fetches the localisation file once for the type, so every tab
			// instance shares the same file.
			_locFile = Loc.GetFile("Missions_StoryMissionLaunchGUI");
		}

		public DescriptionTab(ConsoleWindow window, Mission focus) : base(window, focus)
		{
		}

		public override Content Name
		{
			// The label is rebuilt from the selected mission's name on every read, so it follows
			// whichever mission is currently selected.
			get => Name = new Content(_focus.SelectedMission.Header.Name.ToString(), new ToolTip(_locFile.Get("Section_Name_Tip", "Read about the mission"), 200f));
		}

		public override void Build()
		{

			base.Build();
			base.CreateHeader(_focus.SelectedMission.Header.Name.ToString(), null, InsertPosition.LastElement).SpaceAbove = 30f;
			// The summary segment is bound to the whole mission object, not to a copied string.
			base.CreateStandardSegment(InsertPosition.LastElement).AddInterpretter(SubjectiveDisplay<Mission>.Quick(_focus, M.mEvalOnce((Mission I) => I.SelectedMission.Header.Summary.ToString())));
			// Each paragraph adds a header followed by a text segment bound to that paragraph;
			// with no paragraphs only the name and summary appear.
			foreach (HeaderAndParagraph paragraph in _focus.SelectedMission.Header.DescriptionParagraphs)
			{
				base.CreateHeader(paragraph.Header.ToString(), null, InsertPosition.LastElement);
				base.CreateStandardSegment(InsertPosition.LastElement).AddInterpretter(SubjectiveDisplay<HeaderAndParagraph>.Quick(paragraph, M.mEvalOnce((HeaderAndParagraph I) => I.Paragraph.ToString())));
			}

			base.CreateSpace(InsertPosition.LastElement);
			// Any requirement value other than Standard skips the warning.
			if (_focus.SelectedMission.Header.CommonSettings.HeartStoneRequirement == HeartStoneRequirement.Standard)
			{
				ScreenSegmentStandard s = base.CreateStandardSegment(InsertPosition.LastElement);
				StringDisplay stringDisplay = s.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_HeartStonesOnAll", "In this mission your player character recharges his energy from Heartstone blocks. Make sure you have heart stones on all the vehicles you want to operate with your player character. Running out of energy kills the player.")));
				stringDisplay.TextColor = M.m(Color.magenta);
				s.SpaceBelow = 30f;
			}
			ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.LastElement);
			// The button holds a callback that runs only when pressed.
			screenSegmentStandard.AddInterpretter(Button.Quick(_locFile.Get("Button_Proceed", "Proceed to loadout"), null, () => _focus.Ui.MoveToLoadoutTab()));
			screenSegmentStandard.SpaceBelow = 30f;
		}
	}
}
