/*
 * Defines a resource-gathering behaviour that heads for the resource zone nearest the construct's
 * centre of mass, and a console window that describes it. On each Move the zone position goes
 * through the adjustment module and is handed to the manoeuvre as the goal.
 */
using System;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
namespace SeltaVel.Ai.Modules.Behaviour.Examples.Ftd
{
	[AiBehaviour("###AI_Modules_Behaviour_FortressBehaviourUI.Attribute_ResourceGathering", "86cbc5a8-4db9-4ad4-82af-b4b6d15dab38", "Resource gathering", "Drive towards the closest resource zone and sit in the centre of it.", RoutineUsage.Vehicles)]
	public class FortressBehaviour : BehaviourAbstract
	{
		public FortressBehaviour()
		{
			// Overrides the default icon for this behaviour.
			base.IconGuid.AlterDefault(new Guid("a3cb1d68-f415-4cc4-8b04-258325c06dc8"));
		}

		public override bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display)
		{
			// Searches from the centre of mass, so the nearest zone can change as the construct
			// moves.
			IResourceZone closestResourceZone = StaticResourceZoneHelper.GetClosestResourceZone(this.C.CentreOfMass);
			
			if (closestResourceZone != null)
			{
				// Both points are flattened to y = 0, so only horizontal distance counts. A zone
				// at (30, 50, 40) with the centre at the origin gives a distance of 50.
				var position = closestResourceZone.SafePosition;
				position.y = 0;
				var center = this.C.CentreOfMass;
				center.y = 0;
				float distance = (position - center).magnitude;
				
				// Inside 5 units, a construct that doesn't need constant input receives no new
				// goal but still reports true. Constructs that do need constant input are given a
				// goal on every call.
				if (distance >= 5f || this.C.NeedsConstantInput)
				{
					// The zone is the only weighted point (weight 1), and the adjustment module
					// turns it into the final position.
					position = adjustment.Adjust(p, null, new PointWeight[]
						{
							new PointWeight(position, 1f)
						});
				
					// The last argument becomes true only beyond 50 units; at exactly 50 it is
					// false.
					p.SetGoal(position, distance, distance > 50f);
					manoeuvre.GoHere(p);
				}
				return true;
			}
			// False tells the caller that no resource zone exists to drive to.
			return false;
		}

		/// <summary>
		/// Default altitude limits: at least 30 above land, at least 20 above water, at most 100.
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
			FortressBehaviourUi fortressBehaviourUi = new FortressBehaviourUi(this);
			fortressBehaviourUi.ActivateGui(activationType);
			return fortressBehaviourUi;
		}
	}
	
	public class FortressBehaviourUi : BaseRoutineUi<FortressBehaviour>
		{
			public static ILocFile _locFile = Loc.GetFile("AI_Modules_Behaviour_FortressBehaviourUI");

			public FortressBehaviourUi(FortressBehaviour focus) : base(focus)
			{
			}
			
			protected override ConsoleWindow BuildInterface(string suggestedName = "")
			{
				// The localisation lookup uses the English title as its fallback text.
				ConsoleWindow consoleWindow = base.BuildInterface(FortressBehaviourUi._locFile.Get("WindowTitle", "Resource Gathering Behaviour Editor", true));
				ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.AFTER_THIS_SEGMENT);
				screenSegmentStandard.AddInterpretter(new SubjectiveDisplay<FortressBehaviour>(this._focus, M.m<FortressBehaviour>((FortressBehaviour I) => FortressBehaviourUi._locFile.Get("Display_ResourceZones", "Drives the vehicle towards resource zones. Typically used for fortresses that gather resources.", true)), M.m<FortressBehaviour>(new ToolTip(FortressBehaviourUi._locFile.Get("Display_ResourceZones_Tip", "A description of resource gathering AI.", true), 200f))));
				consoleWindow.DisplayTextPrompt = false;
				return consoleWindow;
			}
		}
}
