/*
 * Defines a manoeuvre that moves a fortress directly, calling MoveFortress and SpinFortress on the
 * wrapped MainConstruct instead of making control requests. Each SteerHere call moves at most one
 * fixed step toward the steer point and spins one way until the heading is close enough. The
 * companion UI class shows a descriptive console window.
 */
using System;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ai.Modules.Manoeuvres
{
	[AiManoeuvre("###AI_Modules_Manoeuvre_FortressManoeuvreUI.Attribute_FortressManoeuvre", "6597e3f7-c532-42d8-9397-dc5cbc50541e", "Fortress manoeuvre", "Manoeuvres the fortress", RoutineUsage.Vehicles)]
	public class FortressManoeuvre : ManoeuvreAbstract
	{
		public FortressManoeuvre()
		{
			// Overrides the default icon for this manoeuvre.
			base.IconGuid.AlterDefault(new Guid("85e624ce-79d6-44d6-ab3f-5d61bf9856d2"));
		}

		protected override void SteerHere(SteerPoint point)
		{
			// Reaches the concrete construct through GetWrappedPlatform, because MoveFortress and
			// SpinFortress belong to MainConstruct.
			MainConstruct mainConstruct = this.C.GetWrappedPlatform() as MainConstruct;
			Vector3 move = point.GamePos - point.OurPos;
			float distance = move.magnitude;
			// Moves only when more than 3 units away, and then by exactly 3 along the offset. For
			// example, (6, 0, 8) has length 10 and becomes (1.8, 0, 2.4). A remaining gap of 3 or
			// less is not moved.
			if (distance > 3f)
			{
				move = move / distance * 3f;
				mainConstruct.MoveFortress(move);
			}
			
			// Measures the azimuth between the current forward and the forward of RotationToEndOn.
			// Its sign chooses the spin direction, and errors of 2 or less cause no spin.
			float headingError = Angles.Azimuth(mainConstruct.SafeForward, point.RotationToEndOn * Vector3.forward);
			if (Math.Abs(headingError) > 2f)
			{
				if (headingError > 0f)
				{
					// The return skips the negative spin below, so exactly one spin call happens
					// per step.
					mainConstruct.SpinFortress(1f);
					return;
				}
				mainConstruct.SpinFortress(-1f);
			}
		}

		/// <summary>
		/// Uses the same altitude defaults as the resource-gathering behaviour.
		/// </summary>
		public override MigratePack GetDefaultAdjustments()
		{
			return new MigratePack(AltRefType.DynamicAboveWater)
			{
				MinimumAltitudeAboveLand = new float?(30f),
				MinimumAltitudeAboveWater = new float?(20f),
				MaximumAltitude = new float?(100f)
			};
		}

		public override IConsoleUi LaunchUi(GuiActivateType activationType)
		{
			FortressManoeuvreUi fortressManoeuvreUi = new FortressManoeuvreUi(this);
			fortressManoeuvreUi.ActivateGui(activationType);
			return fortressManoeuvreUi;
		}

		/// <summary>
		/// Nothing is reset when movement is disabled.
		/// </summary>
		public override void OnMovementDisabled()
		{
		}
	}
	
	public class FortressManoeuvreUi : BaseRoutineUi<FortressManoeuvre>
	{
		public static ILocFile _locFile = Loc.GetFile("AI_Modules_Manoeuvre_FortressManoeuvreUI");

		public FortressManoeuvreUi(FortressManoeuvre focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The localisation lookup uses the English title as its fallback text.
			ConsoleWindow consoleWindow = base.BuildInterface(FortressManoeuvreUi._locFile.Get("WindowTitle", "Fortress Manoeuvre Editor", true));
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.AFTER_THIS_SEGMENT);
			screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<FortressManoeuvre>(this._focus, M.m<FortressManoeuvre>((FortressManoeuvre I) => FortressManoeuvreUi._locFile.Get("Display_OnlyManoeuvreType", "The only manoeuvre type that applies to Fortresses.", true)), M.m<FortressManoeuvre>(new ToolTip(FortressManoeuvreUi._locFile.Get("Display_OnlyManoeuvreType_Tip", "Moves the fortress to the position specified.", true), 200f))));
			consoleWindow.DisplayTextPrompt = false;
			return consoleWindow;
		}
	}
}
