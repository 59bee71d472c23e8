/*
 * Builds the console window for a drive maintainer. It has one advanced controller options tab
 * holding three things: an explanatory text, a drop-down that picks which of three stim drive
 * channels the maintainer uses, and a slider that reads and writes that channel's drive value. The
 * constructor fills the drop-down with items 0, 1 and 2, and BuildInterface later binds them to
 * the focus's channel.
 */
using System;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class DriveMaintainerGUI : ConsoleUi<DriveMaintainer>
	{
		public DriveMaintainerGUI(DriveMaintainer focus) : base(focus)
		{
			// The ObjectForAction integers are the channel numbers that the drop-down in
			// BuildInterface compares with and writes to Data.Channel, so their values must match
			// the channel numbering.
			ddm.SetItems(new[]
			{
				new DropDownMenuAltItem<int>
				{
					ObjectForAction = 0,
					Name = _locFile.Get("DropDown_PrimaryStimDrive", "First stim drive"),
					ToolTip = _locFile.Get("DropDown_PrimaryStimDrive_Tip", "Increase and decrease the first stim drive")
				},
				new DropDownMenuAltItem<int>
				{
					ObjectForAction = 1,
					Name = _locFile.Get("DropDown_SecondaryStimDrive", "Second stim drive"),
					ToolTip = _locFile.Get("DropDown_SecondaryStimDrive_Tip", "Increase and decrease the second stim drive")
				},
				new DropDownMenuAltItem<int>
				{
					ObjectForAction = 2,
					Name = _locFile.Get("DropDown_TertiaryStimDrive", "Third stim drive"),
					ToolTip = _locFile.Get("DropDown_TertiaryStimDrive_Tip", "Increase and decrease the third stim drive")
				}
			});
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			GuiSettings.QGui = true;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Drive maintainer UI"), new CentralRectangle(0.5f, 0.5f));
			consoleWindow.DisplayTextPrompt = false;
			ControlUiTab controlUiTab = new ControlUiTab(consoleWindow, _focus.Control, _locFile.Get("Section_ControllerOptions", "Adv. Controller Options"));
			consoleWindow.SetMultipleTabs(controlUiTab);

			var screen = controlUiTab.CreateStandardSegment();
			screen.SpaceAbove = 20f;
			screen.AddInterpretter(new StringDisplay(
				_locFile.Get("String_Main/Secondary/TertiaryDrives",
					"Select which stim drive you want this drive maintainer to control (primary, secondary, tertiary). You can then control the drive's value manually using the slider or you can hook up the drive maintainer to listen to 'Adv Control Inputs'. These inputs are shown below. Note that the stim drives are completely different from the Main/Secondary/Tertiary drives that the majority of the propulsion uses."
				).m(),
				new ToolTip(_locFile.Get("String_Main/Secondary/TertiaryDrives_Tip", "Explanation of the drive maintainer's function"
				), 200f).m())
			{
				WrapText = true,
				Justify = TextAnchor.MiddleLeft
			});

			// An item shows as selected when its integer equals the current channel cast to int,
			// and choosing it assigns that integer through Channel.Us; picking item 1, for
			// example, makes the maintainer use the second stim channel.
			screen.AddInterpretter(new DropDown<DriveMaintainer, int>(_focus, ddm, (I, i) => (int)I.Data.Channel == i, (I, i) => I.Data.Channel.Us = i));
			// The slider spans -1 to 1 in steps of 0.01 with its bar drawn from 0, starts from
			// GetDrive and passes each edit to SetDrive; its label maps channel 0 to first, 1 to
			// second and any other value to third.
			screen.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<DriveMaintainer>(
				(-1f).m<DriveMaintainer>(), //Lower Bound
				1f.m<DriveMaintainer>(), //Upper Bound
				M.m<DriveMaintainer>(I => I.GetDrive()), //Start
				0.01f.m<DriveMaintainer>(), //Step
				0.0f.m<DriveMaintainer>(), //Neutral
				_focus, //Focus
				M.m<DriveMaintainer>(I => _locFile.Format("Bar_PrimarySecondary", "{0}: {1}", (int)I.Data.Channel == 0 ? _locFile.Get("String_PrimaryStim", "First stim drive") : (int)I.Data.Channel == 1 ? _locFile.Get("String_SecondaryStim", "Second stim drive") : _locFile.Get("String_TertiaryStim", "Third stim drive"), I.GetDrive())), //Name
				(I, f) => I.SetDrive(f), //Action
				null, //Interpretation
				new ToolTip(_locFile.Get("Bar_PrimarySecondary_Tip", "See and edit the current value of the currently selected drive"
				), 200f).m<DriveMaintainer>()));
			screen.SpaceBelow = 40f;
			return consoleWindow;
		}

		/// <summary>
		/// Being static, it is loaded before any instance exists, so the constructor body can
		/// already read drop-down labels from it.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Control_DriveMaintainerUI");

		/// <summary>
		/// Instance field initialisers run before the constructor body, so this menu exists when
		/// SetItems fills it.
		/// </summary>
		private DropDownMenuAlt<int> ddm = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
	}
}
