/*
 * Builds and runs the console window for saving the current construct as a blueprint, with all
 * state held in the VehicleSaveOptions focus object. BuildInterface adds segments whose display
 * conditions are checked against the focus. Those conditions show one of three layouts: a "nothing
 * to save" notice, the block-limit warning, or the folder tree, name box, version line and save
 * buttons. Each frame OnGui draws a preview for the selected file and lets Return in the name box
 * trigger the same save as the main button. Every save path closes the window only when
 * SavePressed reports success, and closing hands camera reset to the focus.
 */
using System;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Consoles.Windows;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.TreeSelection;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Common.LoadSaveUis
{
	public class SaveVehicleUi : ConsoleUi<VehicleSaveOptions>
	{
		/// <summary>
		/// Static, so one localisation file is loaded by the static constructor and shared by every
		/// instance.
		/// </summary>
		public static ILocFile _locFile;

		static SaveVehicleUi()
		{
			_locFile = Loc.GetFile("Common_LoadSave_VehicleSaveUI");
		}

		public SaveVehicleUi(VehicleSaveOptions focus) : base(focus)
		{
		}

		public override void OnGui()
		{
			base.OnGui();
			// The preview is drawn only while the tree has a selection; the bool returned by
			// GetPlayerIntel is discarded.
			if (_focus.TreeSelector.CurrentData != null)
			{
				// Centred box 20% of screen width wide and 60% of that tall, e.g. a 1920-pixel
				// screen gives 384 by 230.4.
				Rect rect = ConsoleStyles.Instance.GetRect(RectPosition.Centre, Screen.width*.2f, Screen.width*.2f*.6f);
				ScreenshotTaker.Instance.DisplayImage(rect, ScreenshotTaker.Instance.GetPlayerIntel(_focus.TreeSelector.CurrentData.Name, out bool _));
			}
			// Return counts only while focus is in the text box tagged "Naming" by FocusUs below.
			// The && short-circuits, so SavePressed runs only on that key press and not every
			// frame.
			if (GuiDisplayer.GetSingleton().EventWrapper.CheckKeyPressInTextBox(KeyCode.Return, "Naming") && _focus.SavePressed(VehicleSaveOptions.SavePressedAction.Nothing, out BlueprintFile _))
			{
				GUISoundManager.GetSingleton().PlayBeep();
				DeactivateGui();
			}
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = NewWindow(WindowIds.LoadSaveScreen, _locFile.Get("WindowTitle", "Vehicle saver"), new StandardFractional(.05f, .05f, .35f, .9f));
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			ScreenSegmentTreeViewPopUp screenSegmentTreeViewPopUp = consoleWindow.Screen.AddSegment(new ScreenSegmentTreeViewPopUp(consoleWindow.Screen, _focus.TreeSelector));
			screenSegmentTreeViewPopUp.SpaceAbove = 20f;
			screenSegmentTreeViewPopUp.SpaceBelow = 20f;
			// The tree, name and version segments share this pair of conditions, so they vanish
			// together whenever the "nothing to save" or block-limit segment is showing.
			screenSegmentTreeViewPopUp.SetConditionalDisplay(() => _focus.ConstructableToSave != null && !_focus.BlockLimit);
			ScreenSegmentStandardHorizontal nothingToSaveSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			nothingToSaveSegment.SpaceAbove = 40f;
			nothingToSaveSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_NoConstructableToSave", "No constructable to save!")));
			nothingToSaveSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_CloseMenu", "Close menu"), new ToolTip(_locFile.Get("Button_CloseMenu_Tip", "With no construct to save there is nothing to do here")), () => DeactivateGui()));
			nothingToSaveSegment.SetConditionalDisplay(() => _focus.ConstructableToSave == null);
			ScreenSegmentStandardHorizontal blockLimitSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			blockLimitSegment.SpaceAbove = 40f;
			blockLimitSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_AccidentallySaving", "There is a 30 block minimum on saving to avoid you accidentally saving over your larger creations.")));
			// Overriding only clears BlockLimit; the display conditions then swap the warning for
			// the save layout on the next draw.
			blockLimitSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_Override", "Override and allow save"), new ToolTip(_locFile.Get("Button_Override_Tip", "If you're sure you're saving on the right thing then click here to allow saving.")), () => _focus.BlockLimit = false));
			blockLimitSegment.SetConditionalDisplay(() => _focus.BlockLimit);
			ScreenSegmentStandard nameSegment = consoleWindow.Screen.CreateStandardSegment();
			nameSegment.SpaceAbove = 40f;
			// The getter reads NewVehicleName, while typed text is first cleaned by
			// CleanStringFilenameNoFullStop and then passed to SetNewName.
			TextInput<VehicleSaveOptions> textInput = nameSegment.AddInterpretter(TextInput<VehicleSaveOptions>.Quick(_focus, M.m((VehicleSaveOptions I) => I.NewVehicleName), _locFile.Get("Input_Vehicle", "<i>Name your vehicle:</i>"), new ToolTip(_locFile.Get("Input_Vehicle_Tip", "Type the name here- if it matches an existing file you'll overwrite it.")), (VehicleSaveOptions I, string s) => I.SetNewName(Strings.CleanStringFilenameNoFullStop(s))));
			nameSegment.SetConditionalDisplay(() => !_focus.BlockLimit && _focus.ConstructableToSave != null);
			// The "Naming" tag is the name OnGui checks for the Return key.
			textInput.FocusUs("Naming");
			ScreenSegmentStandardHorizontal versionSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			versionSegment.SpaceAbove = 40f;
			SubjectiveButton<VehicleSaveOptions> bumpVersionButton = versionSegment.AddInterpretter(SubjectiveButton<VehicleSaveOptions>.Quick(_focus, _locFile.Get("Button_BumpVersion", "Bump version"), _locFile.Get("Button_BumpVersion_Tip", "Manually mark the construct as changed. By default, the blueprint is only marked as changed if you remove or place blocks."), delegate(VehicleSaveOptions x)
			{
				x.ConstructableToSave.designChanged = true;
			}));
			// Width is the measured label width plus 10%, e.g. a 100-pixel label gives a 110-pixel
			// button.
			bumpVersionButton.PrescribedWidth = new PixelSizing(bumpVersionButton.Style.GetFromSubject(_focus).Style.CalcSize(new GUIContent(_locFile.Get("GUI_BumpVersion", "Bump version"))).x*1.1f);
			// Bumping only sets designChanged, so the button hides itself once the construct is
			// already marked changed.
			bumpVersionButton.SetConditionalDisplayFunction(() => !_focus.ConstructableToSave.designChanged);
			versionSegment.AddInterpretter(SubjectiveDisplay<VehicleSaveOptions>.Quick(_focus, M.m(delegate(VehicleSaveOptions I)
			{
				// The suffix tells the user whether saving will raise the version, chosen by
				// designChanged.
				string changeSuffix = I.ConstructableToSave.designChanged ? _locFile.Get("String_HasChange", " [has changed since last saved, and version will increase.]") : _locFile.Get("String_HasNotChanged", " [has not changed since last saved.]");
				string result = _locFile.Format("String_ChangedStatus", "<color=cyan>{0}</color> <color=green>v{1}</color> {2}", I.ConstructableToSave.GetBlueprintName(), I.ConstructableToSave.GetBlueprintVersion(), changeSuffix);
				return result;
			}), _locFile.Get("Tip_SavingHasRecorded", "A description of the version of the blueprint and whether the vehicle you're saving has recorded changes since it was last loaded")));
			versionSegment.SetConditionalDisplay(() => !_focus.BlockLimit && _focus.ConstructableToSave != null);
			consoleWindow.Screen.CreateSpace(0);
			ScreenSegmentStandardHorizontal saveButtonSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
			saveButtonSegment.SpaceBelow = 40f;
			// Unlike the other segments, the save row is also hidden when the tree's current
			// source is read-only.
			saveButtonSegment.SetConditionalDisplay(() => !_focus.TreeSelector.CurrentSource.IsReadOnly && !_focus.BlockLimit && _focus.ConstructableToSave != null);
			saveButtonSegment.AddInterpretter(new SubjectiveButton<VehicleSaveOptions>(_focus, M.m(delegate(VehicleSaveOptions I)
			{
				BlueprintFile file;
				SaveType saveType;
				// The button's content comes from GetSaveLogic; its file and save-type outputs are
				// not used here.
				return I.GetSaveLogic(out file, out saveType);
			}), M.m(new ToolTip(_locFile.Get("Tip_Save", "Save the design"))), null, delegate(VehicleSaveOptions I)
			{
				if (I.SavePressed(VehicleSaveOptions.SavePressedAction.Nothing, out BlueprintFile _))
				{
					DeactivateGui();
				}
			}, new string[]{ }));
			// The three save buttons differ only in the SavePressedAction passed, which chooses
			// what happens after a successful save.
			SubjectiveButtonDefaultProject<VehicleSaveOptions> defaultProjectButton = saveButtonSegment.AddInterpretter(new SubjectiveButtonDefaultProject<VehicleSaveOptions>(_focus, M.m(new ToolTip(_locFile.Get("Tip_DefaultSpawnInVanillaDesigner", "Save the vehicle and then make it the default spawn in vanilla designer"))), null, delegate(VehicleSaveOptions I)
			{
				if (I.SavePressed(VehicleSaveOptions.SavePressedAction.DefaultProject, out BlueprintFile _))
				{
					DeactivateGui();
				}
			}, new string[]{ }));
			// Width set to the common style height, giving a square icon-sized button.
			defaultProjectButton.PrescribedWidth = new PixelSizing(ConsoleStyles.Instance.HeightOfCommonStyles);
			SubjectiveButtonSpecialFavourite<VehicleSaveOptions> favouriteButton = saveButtonSegment.AddInterpretter(new SubjectiveButtonSpecialFavourite<VehicleSaveOptions>(_focus, M.m(new ToolTip(_locFile.Get("Tip_Favourites", "Save the vehicle and then add it to your favourites bar"))), null, delegate(VehicleSaveOptions I)
			{
				if (I.SavePressed(VehicleSaveOptions.SavePressedAction.Favourites, out BlueprintFile _))
				{
					DeactivateGui();
				}
			}, new string[]{ }));
			favouriteButton.PrescribedWidth = new PixelSizing(ConsoleStyles.Instance.HeightOfCommonStyles);
			return consoleWindow;
		}

		public override void OnDeactivateGui()
		{
			// Camera and state reset is delegated to the focus object.
			_focus.DeactivateAndResetCamera();
		}
	}
}
