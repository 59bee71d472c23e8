/*
 * Builds and drives the console window for a tractor beam block. A top segment appears only while
 * the beam's own vehicle is held by another tractor beam, and the other segments hide in that
 * case. The middle row lets the player pick a construct from a drop-down into a temporary
 * selection, then commit it with a button that sets or clears the beam's real target and rebuilds
 * the window. While no guide is open, each GUI pass aims the orbit camera at the temporarily
 * selected construct, and closing the window releases the camera.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using System;
using System.Linq;
using UnityEngine;


public class TractorBeamUi : ConsoleUi<TractorBeam>
{
	public TractorBeamUi(TractorBeam focus) : base(focus)
	{
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		var window = this.NewWindow(0, TractorBeamUi._locFile.Get("WindowTitle", "Tractor Beam UI", true),
			new CentralRectangle(0.5f, 0.4f));
		window.DisplayTextPrompt = false;
		var screenSegmentAbstract = window.Screen.CreateStandardSegment();
		screenSegmentAbstract.SpaceAbove = 30f;
		// Besides choosing visibility, this check calls SetOff each time it finds the vehicle
		// being tractored, so showing the warning also keeps the beam switched off.
		screenSegmentAbstract.SetConditionalDisplay(() =>
		{
			if (this._focus.AmIBeingTractoredAndNeedToDisable())
			{
				this._focus.SetOff();
				return true;
			}

			return false;
		});
		screenSegmentAbstract.AddInterpretter(StringDisplay.Quick(TractorBeamUi._locFile.Get(
			"Display_TractorBeamCannotDock",
			"A vehicle that is the target of a tractor beam cannot dock other vehicles", true)));
		screenSegmentAbstract = window.Screen.CreateStandardHorizontalSegment();
		screenSegmentAbstract.SpaceAbove = 30f;
		screenSegmentAbstract.SetConditionalDisplay(() => !this._focus.AmIBeingTractoredAndNeedToDisable());
		{
			// The construct list is refreshed only when the window is built, so the drop-down
			// shows the constructs found at the last build; the button's TriggerRebuild refreshes
			// it.
			this._focus.GetConstructableList();
			var names = this._focus.ConstructableListToNameArray();
			// Each item takes its name from the same index in names as its construct has in Cs.
			var second = this._focus.Cs.Select((t, i) => new DropDownMenuAltItem<MainConstruct>
			{
				ObjectForAction = t,
				Name = names[i],
				ToolTip = TractorBeamUi._locFile.Get("DropDown_UnitSelector", "Unit selector", true)
			});
			// A null entry heads the list so the player can choose no target. Applying that choice
			// clears the current target.
			var first = new DropDownMenuAltItem<MainConstruct>[]
			{
				new DropDownMenuAltItem<MainConstruct>
				{
					ObjectForAction = null,
					Name = TractorBeamUi._locFile.Get("DropDown_NoSelection", "No selection", true),
					ToolTip = TractorBeamUi._locFile.Get("DropDown_NoSelection_Tip", "Unit selector", true)
				}
			};
			var dropDownMenu = new DropDownMenuAlt<MainConstruct>(TextAnchor.MiddleCenter);
			dropDownMenu.SetItems(first.Concat(second).ToArray());
			// The drop-down writes only Ctempselected; the beam's actual target changes only when
			// the button below is pressed.
			screenSegmentAbstract.AddInterpretter(new DropDown<TractorBeam, MainConstruct>(this._focus, dropDownMenu,
				(TractorBeam x, MainConstruct val) => x.Ctempselected == val,
				delegate(TractorBeam x, MainConstruct val) { x.Ctempselected = val; }));
			var subjectiveButton = screenSegmentAbstract.AddInterpretter(new SubjectiveButton<TractorBeam>(this._focus,
				M.m((TractorBeam x) =>
				{
					// The label follows the pending choice: a null choice reads as a wipe,
					// anything else as an apply.
					if (x.Ctempselected == null)
					{
						return TractorBeamUi._locFile.Get("Button_ApplySelection_Wipe", "Wipe selection", true);
					}

					return TractorBeamUi._locFile.Get("Button_ApplySelection", "Apply selection", true);
				}), M.m<TractorBeam>(new ToolTip(TractorBeamUi._locFile.Get("Button_ApplySelection_Tip",
					"Apply the selection from the drop down menu", true))), null, delegate(TractorBeam x)
				{
					// For example, choosing a construct and pressing the button calls SetC with
					// it, while choosing the null entry calls RemoveC.
					if (x.Ctempselected != null)
					{
						x.SetC(x.Ctempselected);
					}
					else
					{
						x.RemoveC();
					}

					// Rebuilding re-reads the construct list and refreshes every label after the
					// target changes.
					base.TriggerRebuild();
				}, Array.Empty<string>()));
			// The button fades when the pending choice already equals the current target,
			// including when both are null.
			subjectiveButton.FadeOut = M.m((TractorBeam x) => x.Ctempselected == x.Data.Target.Construct);
			screenSegmentAbstract.AddInterpretter(SubjectiveDisplay<TractorBeam>.Quick(this._focus,
				M.m((TractorBeam x) => x.Data.Target.Construct != null
					? TractorBeamUi._locFile.Format("Display_Selected", "Selected : {0}", new object[]
						{
							x.Data.Target.Force.Name
						})
					: TractorBeamUi._locFile.Get("Display_NoSelection", "No selection", true))));
			(screenSegmentAbstract.AddInterpretter(new SubjectiveToggle<TractorBeamData>(this._focus.Data,
				M.m<TractorBeamData>(TractorBeamUi._locFile.Get("Toggle_ActivateTractorBeam", "Activate tractor beam", true)),
				M.m((TractorBeamData x) => new ToolTip(x.Target.Construct != null
					? TractorBeamUi._locFile.Get("Toggle_ActivateTractorBeam_Tip", "Set tractor beam mode", true)
					: TractorBeamUi._locFile.Get("Toggle_ActivateTractorBeam_Tip_Tip", "Select a unit first", true))),
				delegate(TractorBeamData x, bool val)
				{
					// Turning the mode on is ignored while no target is set. The value is read
					// through _focus.Data, the same object this toggle was given.
					if (this._focus.Data.Target.Construct != null)
					{
						x.Mode.Us = val;
					}
				}, (TractorBeamData x, bool val) => "", (TractorBeamData x) => x.Mode, Array.Empty<string>()))).FadeOut =
				M.m((TractorBeamData x) => this._focus.Data.Target.Construct == null);
		}
		window.Screen.CreateSpace(0);
		screenSegmentAbstract = window.Screen.CreateStandardSegment();
		screenSegmentAbstract.SetConditionalDisplay(() => !this._focus.AmIBeingTractoredAndNeedToDisable());
		// Each slider and the toggle below is bound to a member of TractorBeamData named by the
		// returned string.
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "HoldDistance", null));
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "HoldAzimuth", null));
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "HoldElevation", null));
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "HoldRoll", null));
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "ApproachAzimuthAngle", null));
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "ApproachElevationAngle", null));
		screenSegmentAbstract.AddInterpretter(Quick.SliderFromMiddle(
			this._focus.Data, (TractorBeamData x) => "SafeDistance", null));
		screenSegmentAbstract.AddInterpretter(Quick.Toggle(this._focus.Data,
			(TractorBeamData x) => "EnabledEffects"));
		screenSegmentAbstract.SpaceBelow = 30f;
		return window;
	}

	public override void OnGui()
	{
		base.OnGui();
		if (!GuideUi.IsAGuideOpen)
		{
			if (this._focus.Ctempselected != null)
			{
				// A construct with no origin blocks is orbited around its rigidbody. Otherwise the
				// camera follows its first origin block.
				if (_focus.Ctempselected.OriginRestricted.OriginBlocks.Count == 0)
				{
					ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new SeltaVel.Core.Returns.Positions.PositionReturnRigidbody(_focus.Ctempselected.PlatformPhysicsRestricted.GetRigidbody()));
				}
				else
				{
					ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new SeltaVel.Core.Returns.Positions.PositionReturnBlock(_focus.Ctempselected.OriginRestricted.OriginBlocks[0]));
				}
			}
			else
			{
				// With nothing pending, the orbit camera is released, so clearing the drop-down
				// also frees the view.
				ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded();
			}
		}
	}

	public override void OnDeactivateGui()
	{
		base.OnDeactivateGui();
		// Releasing here matters because OnGui stops running once the window closes, and it would
		// otherwise leave the camera orbiting the last selection.
		ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded();
	}

	/// <summary>
	/// Static, so every instance of this window reads its text from one shared localisation file.
	/// </summary>
	public static ILocFile _locFile = Loc.GetFile("Misc_TractorBeam_Data");
}
