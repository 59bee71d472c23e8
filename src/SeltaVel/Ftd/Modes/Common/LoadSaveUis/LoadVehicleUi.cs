/*
 * Shows the vehicle loader window and turns the player's choices into a load. The window has a
 * design tree, a faction picker, spawn toggles and a load button. Every control reads and writes
 * the shared VehicleLoadOptions focus object, so the button label, cost text and visibility rules
 * always reflect its current state. OnGui draws a preview of the selected design each frame, with
 * a rotate button beside it. The load button calls Accept on the options and then closes the
 * window, and closing clears the options' MenuActive flag.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Common.LoadSaveUis
{
	public class LoadVehicleUi : ConsoleUi<VehicleLoadOptions>
	{
		/// <summary>
		/// All state lives in the focus options object passed to the base ConsoleUi.
		/// </summary>
		public LoadVehicleUi(VehicleLoadOptions focus) : base(focus)
		{
		}

		public override void OnGui()
		{
			base.OnGui();
			// With no design selected there is nothing to preview, so the image and the rotate
			// button are skipped.
			if (_focus.TreeSelector.CurrentData == null)
			{
				return;
			}
			// The preview is 20% of the screen width and 60% as tall as it is wide, so a 1920
			// pixel wide screen gives a 384 by 230.4 box at the top right.
			Rect rect = ConsoleStyles.Instance.GetRect(RectPosition.TopRight, (float)Screen.width * 0.2f, (float)Screen.width * 0.2f * 0.6f);
			bool any;
			// The out flag from GetPlayerIntel is not used; only the returned image is drawn.
			ScreenshotTaker.Instance.DisplayImage(rect, ScreenshotTaker.Instance.GetPlayerIntel(_focus.TreeSelector.CurrentData.Name, out any));
			float hudKeyButtonDimension = ConsoleStyles.Instance.HudKeyButtonDimension;
			// These steps turn the preview rect into a square button the size of a HUD key. Its
			// bottom edge lines up with the bottom of the image, and it sits just to the left of
			// the image.
			rect.y += rect.height;
			rect.y -= hudKeyButtonDimension;
			rect.height = hudKeyButtonDimension;
			rect.x -= hudKeyButtonDimension;
			rect.width = hudKeyButtonDimension;
			// Rotating changes the stored design, so the button is hidden for read-only sources.
			// Any non-zero result from DisplayButton counts as a press.
			if (!_focus.TreeSelector.CurrentSource.IsReadOnly && FtdUiDefs.Rotate.DisplayButton(rect) != 0)
			{
				GUISoundManager.GetSingleton().PlayBeep();
				// Rotation runs only after the player confirms it. Each confirmed use turns the
				// design a further 90 degrees.
				GuiPopUp.Instance.Add(new PopupConfirmation(LoadVehicleUi._locFile.Format("Popup_RotateDesign90Clockwise", "Rotate design 90{0} clockwise?", "°"), LoadVehicleUi._locFile.Get("Popup_RotateDesign90Clockwise_Tip", "Are you sure you want to rotate the design (90 degrees clockwise, every time you use the feature)? Only do this if you accidentally build your vehicle facing the wrong direction to begin with.", true), delegate(bool b)
				{
					if (b)
					{
						// The design is read again from the tree selector when the popup is
						// answered, not when the button was pressed.
						StaticSaveAndLoad.RotateClockwise(_focus.TreeSelector.CurrentData);
					}
					GUISoundManager.GetSingleton().PlayBeep();
				}, "Yes", "No"));
			}
		}

		public override void OnDeactivateGui()
		{
			// Clears the menu flag on the options whenever the window closes, including after a
			// successful load.
			_focus.MenuActive = false;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The window takes 35% of the screen width and 90% of its height, with a 5% margin on
			// the top and left.
			ConsoleWindow consoleWindow = base.NewWindow(0, LoadVehicleUi._locFile.Get("WindowTitle", "Vehicle loader", true), new StandardFractional(0.05f, 0.05f, 0.35f, 0.9f));
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			ScreenSegmentTreeViewPopUp screenSegmentTreeViewPopUp = consoleWindow.Screen.AddSegment(new ScreenSegmentTreeViewPopUp(consoleWindow.Screen, _focus.TreeSelector), InsertPosition.AtEnd);
			screenSegmentTreeViewPopUp.SpaceAbove = 20f;
			screenSegmentTreeViewPopUp.SpaceBelow = 20f;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.AtEnd);
			screenSegmentStandard.SpaceAbove = 20f;
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(LoadVehicleUi._locFile.Get("Display_SpawnThisVehicleOn", "<i>Choose which faction you want to spawn this vehicle on:</i>", true)));
			// The dropdown marks the entry equal to TeamToSpawnOn as selected and writes the
			// chosen id back to it.
			screenSegmentStandard.AddInterpretter<DropDown<VehicleLoadOptions, ObjectId>>(new DropDown<VehicleLoadOptions, ObjectId>(_focus, _focus.DDM_FactionSelect, (VehicleLoadOptions I, ObjectId o) => I.TeamToSpawnOn == o, delegate(VehicleLoadOptions I, ObjectId o)
			{
				I.TeamToSpawnOn = o;
			}));
			// The faction picker appears only when the options allow full control.
			screenSegmentStandard.SetConditionalDisplay(() => _focus.FullOptions);
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = consoleWindow.Screen.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SpaceAbove = 20f;
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveToggle<VehicleLoadOptions>>(SubjectiveToggle<VehicleLoadOptions>.Quick(_focus, LoadVehicleUi._locFile.Get("Toggle_SpawnInVehicle", "Spawn in vehicle's chair", true), new ToolTip(LoadVehicleUi._locFile.Get("Toggle_SpawnInVehicle_Tip", "Spawn your avatar in the vehicle's chair", true), 200f), delegate(VehicleLoadOptions I, bool b)
			{
				I.Options.LoadIntoChair = b;
			}, (VehicleLoadOptions I) => I.Options.LoadIntoChair)).SetConditionalDisplayFunction(() => _focus.TeamToSpawnOn == GAME_STATE.MyTeam || !_focus.TeamToSpawnOn.AppearsValid);
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveToggle<VehicleLoadOptions>>(SubjectiveToggle<VehicleLoadOptions>.Quick(_focus, LoadVehicleUi._locFile.Get("Toggle_BuildBlock", "Build block by block", true), new ToolTip(LoadVehicleUi._locFile.Get("Toggle_BuildBlock_Tip", "Spawn the vehicle one block at a time (looks nice).", true), 200f), delegate(VehicleLoadOptions I, bool b)
			{
				I.Options.SlowBuild = b;
			}, (VehicleLoadOptions I) => I.Options.SlowBuild));
			screenSegmentStandardHorizontal.SetConditionalDisplay(() => _focus.FullOptions);
			consoleWindow.Screen.CreateSpace();
			// The label notes extra delay on a server and host approval on a client. If both
			// network flags were set, the client text would win because it is assigned last.
			string loadString = LoadVehicleUi._locFile.Get("String_Load", "Load ", true);
			if (SeltaVel.Core.Net.IsServer)
			{
				loadString = LoadVehicleUi._locFile.Get("String_LoadMoment", "Load (will take a moment) ", true);
			}
			if (SeltaVel.Core.Net.IsClient)
			{
				loadString = LoadVehicleUi._locFile.Get("String_LoadMomentAndApproval", "Load (will take a moment and may require host approval) ", true);
			}
			ScreenSegmentTable screenSegmentTable = consoleWindow.Screen.CreateTableSegment(1);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.SpaceAbove = 20f;
			screenSegmentTable.SpaceBelow = 40f;
			// The label is built from the options each time it is shown. It asks the player to
			// pick a design, or shows the load text, the design name and, when costs are known,
			// the material cost.
			SubjectiveButton<VehicleLoadOptions> subjectiveButton = screenSegmentTable.AddInterpretter(new SubjectiveButton<VehicleLoadOptions>(_focus, M.m(delegate(VehicleLoadOptions I)
			{
				if (!I.TreeSelector.HasSelection)
				{
					return LoadVehicleUi._locFile.Get("Return_Pick", "Pick a design to load it", true);
				}
				string text = loadString + I.TreeSelector.CurrentData.Name;
				string arg = "";
				if (I.ResourceCosts != null)
				{
					// With full options the raw material cost is rounded to whole units. Otherwise
					// the text also says whether the cost can be afforded.
					if (I.FullOptions)
					{
						arg = LoadVehicleUi._locFile.Format("String_Cost", " (cost {0})", Rounding.R0(I.ResourceCosts.Material));
					}
					else
					{
						arg = LoadVehicleUi._locFile.Format("String_Cost2", " (cost {0})", GUI_Resources.CostsAndAffordString(I.ResourceCosts.Material));
					}
				}
				return text + arg;
			}), M.m(new ToolTip(LoadVehicleUi._locFile.Get("Tip_DesignHas", "Once a design has been selected you'll be able to click here to load it.", true), 200f)), null, delegate(VehicleLoadOptions I)
			{
				// Clicks with no selection only play a failure sound. Accept runs before the
				// window closes, so the load is triggered while the options still hold the
				// selection.
				if (I.TreeSelector.HasSelection)
				{
					I.Accept();
					base.DeactivateGui();
				}
				else
				{
					GUISoundManager.GetSingleton().PlayFailure();
				}
			}, new string[0]));
			// The button is faded out until a design is chosen.
			subjectiveButton.FadeOut = M.m((VehicleLoadOptions I) => !I.TreeSelector.HasSelection);
			return consoleWindow;
		}

		/// <summary>
		/// Shared by all instances, so localised strings are looked up in a single file.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Common_LoadSave_VehicleLoadUI");
	}
}
