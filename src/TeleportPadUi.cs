/*
 * Builds a console window for one teleport pad. It lists the pad's known teleporters as selectable
 * buttons and teleports to the chosen one. Selecting a button stores it in the pad's
 * TPtempselected and, unless a guide is open, orbits the camera around it. The Teleport button
 * consumes that selection and closes the window. Each GUI frame, OnGui drops a selection whose pad
 * is no longer alive and rebuilds the window when the name array changes.
 */
using System;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class TeleportPadUi : ConsoleUi<TeleportPad>
{
	public static ILocFile _locFile = Loc.GetFile("Misc_TeleportPadUI");

	public TeleportPadUi(TeleportPad focus)
		: base(focus)
	{
		// The pad is asked for its teleporters as soon as this UI is constructed, before any
		// window is built.
		base._focus.GetTeleporters();
	}

	/// <summary>
	/// Holds the name array captured at the last build; OnGui compares against it to decide when to
	/// rebuild.
	/// </summary>
	protected string[] names;

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		ConsoleWindow consoleWindow = this.NewWindow(0, TeleportPadUi._locFile.Get("WindowTitle", "Teleport Pad", true), new ScaledRectangle(10f, 10f, 200f, 780f));

		consoleWindow.DisplayTextPrompt = false;

		names = _focus.TeleporterListToNameArray();

		consoleWindow.Screen.CreateStandardSegment(0).SpaceAbove = 30f;
		// The Teleport button acts on TPtempselected, which OnGui resets to null once that pad is
		// no longer alive.
		consoleWindow.Screen.LastSegmentUsed.AddInterpretter(Button.Quick(TeleportPadUi._locFile.Get("Button_Teleport", "Teleport!", true), TeleportPadUi._locFile.Get("Button_Teleport_Tip", "Go to selected location", true), delegate ()
		{
			base._focus.Teleport(base._focus.TPtempselected);
			if (!GuideUi.IsAGuideOpen)
			{
				ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);
			}
			consoleWindow.CloseWindow();
		}));
		consoleWindow.Screen.CreateHeader(TeleportPadUi._locFile.Get("Header_PadSelector", "Pad selector", true), TeleportPadUi._locFile.Get("Header_PadSelector_Tip", "Select and preview targets", true), 0);
		ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		// The loop stops at whichever of TPs or names is shorter, so a length mismatch never
		// indexes past either one.
		for (int i = 0; i < _focus.TPs.Count && i < names.Length; i++)
		{
			// A null pad counts as not alive and gets the destroyed-pad tooltip; the row turns
			// green only when its pad equals the current selection.
			screenSegmentStandard.AddInterpretter(new SubjectiveButton<TeleportPad>(_focus.TPs[i], M.m<TeleportPad>(names[i]), M.m<TeleportPad>(new ToolTip((_focus.TPs[i]?.IsAlive ?? false) ? TeleportPadUi._locFile.Get("Button_SelectThisPad", "Select this pad", true) : TeleportPadUi._locFile.Get("Button_CannotSelectDestroyedPad", "Cannot select destroyed pad", true), 200f)), null, delegate (TeleportPad x)
			{
				base._focus.TPtempselected = x;
				if (!GuideUi.IsAGuideOpen)
				{
					ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new SeltaVel.Core.Returns.Positions.PositionReturnBlock(base._focus.TPtempselected, SeltaVel.Core.Returns.PositionReturnBlockValidRequirement.Simple));
				}
			}, new string[0])).Color = M.m<TeleportPad>(new Func<TeleportPad, Color>((TeleportPad x) => ((Block)x == (Block)base._focus.TPtempselected)?Color.green:Color.white));
		}
		
		return consoleWindow;
	}

	public override void OnDeactivateGui()
	{
		ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);
		base.OnDeactivateGui();
	}

	public override void OnGui()
	{
		// Array != compares references, so a rebuild follows whenever the call returns a different
		// array instance from the stored one.
		if (names != _focus.TeleporterListToNameArray()) this.TriggerRebuild();
        if (_focus.TPtempselected?.IsAlive == false) _focus.TPtempselected = null; // If the selected one was delted, we should unselect it.
		
		base.OnGui();
	}
}
