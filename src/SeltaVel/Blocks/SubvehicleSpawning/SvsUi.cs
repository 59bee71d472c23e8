/*
 * Console UI that lets a sub-vehicle spawner pick a vehicle from its own fleet to latch as its
 * drone. BuildInterface shows only a warning when the spawner's vehicle must not act as a
 * mothership. Otherwise it shows spawn-position sliders, one toggle button per candidate force and
 * three latch buttons. The _candidate field ties these together: candidate buttons set and clear
 * it, the latch buttons read it, and UpdateWhenActive keeps the orbit camera on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.SubvehicleSpawning
{
	public class SvsUi : ConsoleUi<SubvehicleSpawner>
	{
		static SvsUi()
		{
			SvsUi._locFile = Loc.GetFile("Subvehicles_SubvehicleSpawnerUI");
		}

		public SvsUi(SubvehicleSpawner focus) : base(focus)
		{
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.QGui = true;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SvsUi._locFile.Get("WindowTitle", "Sub-vehicle spawner UI", true), new CentralRectangle(0.5f, 0.8f));
			consoleWindow.DisplayTextPrompt = false;
			// When this is true only the warning is added, so none of the controls below exist in
			// that window.
			if (this._focus.AmIASubvehicleAndNeedToDisable())
			{
				ScreenSegmentStandard mothershipWarningSegment = consoleWindow.Screen.CreateStandardSegment(0);
				mothershipWarningSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(SvsUi._locFile.Get("Display_MothershipCannot", "A vehicle with a mothership cannot be a mothership to other vehicles!", true), SvsUi._locFile.Get("Display_MothershipCannot_Tip", "You cannot become a mothership to other vehicles if you are the drone of another vehicle. The UI will display correctly once you are no longer the target of a Subvehicle Spawner", true)));
			}
			else
			{
				ScreenSegmentStandard spawnPositionSegment = consoleWindow.Screen.CreateStandardSegment(0);
				// All three sliders edit the spawner's Positioning, and each selector names its
				// member only as a string.
				spawnPositionSegment.AddInterpretter(Quick.Slider<DronePositioning>(this._focus.Positioning, (DronePositioning t) => "SpawnDistance", null));
				spawnPositionSegment.AddInterpretter(Quick.SliderFromMiddle<DronePositioning>(this._focus.Positioning, (DronePositioning t) => "SpawnAzimuth", null));
				spawnPositionSegment.AddInterpretter(Quick.SliderFromMiddle<DronePositioning>(this._focus.Positioning, (DronePositioning t) => "SpawnElevation", null));
				consoleWindow.Screen.CreateHeader(SvsUi._locFile.Get("Header_Select", "Select a vehicle to be your drone", true), new ToolTip(SvsUi._locFile.Get("Header_Select_Tip", "Select a candidate drone. Only vehicles in your fleet, that are not the flagship, and are not already the drone of another sub-vehicle spawner will appear in this list.", true), 200f), 0).SpaceAbove = 20f;
				ScreenSegmentStandard candidateSegment = consoleWindow.Screen.CreateStandardSegment(0);
				candidateSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(SvsUi._locFile.Get("Display_SelectCandidateDrone", "Select a candidate drone. Only vehicles in your fleet, that are not the flagship, and are not already the drone of another sub-vehicle spawner will appear in this list.", true)));
				// The list is taken once, at build time. Forces that start to qualify later appear
				// only when the interface is built again.
				List<Force> candidateList = this.GetCandidateList();
				using (List<Force>.Enumerator enumerator = candidateList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						// c is declared inside the loop, so each button's closures capture their
						// own force.
						Force c = enumerator.Current;
						SubjectiveButton<Force> candidateButton = candidateSegment.AddInterpretter(new SubjectiveButton<Force>(c, M.m<Force>((Force I) => this.GetForceNameString(I)), M.m<Force>(new ToolTip(SvsUi._locFile.Get("Display_SelectCandidateDrone_Tip", "Select this force as a candidate for a drone (you will be able to confirm later)", true), 200f)), null, delegate(Force f)
						{
							// Clicking the selected candidate again clears the selection; clicking
							// any other candidate selects it instead.
							if (this._candidate == f)
							{
								this._candidate = null;
								return;
							}
							this._candidate = f;
						}, Array.Empty<string>()));
						// IsOkay is checked again in the display condition, so a listed force that
						// stops passing the filter can be hidden without a rebuild.
						candidateButton.SetConditionalDisplayFunction(() => this.IsOkay(c));
						candidateButton.Color = M.m<Force>((Force I) => (this._candidate == I) ? Color.green : Color.white);
						candidateButton.TextColor = M.m<Force>((Force I) => (this._candidate == I) ? Color.green : Color.white);
					}
				}
				consoleWindow.Screen.CreateSpace(0);
				ScreenSegmentStandard latchButtonSegment = consoleWindow.Screen.CreateStandardSegment(0);
				latchButtonSegment.SpaceAbove = 20f;
				Button removeSelectionButton = latchButtonSegment.AddInterpretter(new Button(M.m(SvsUi._locFile.Get("Button_RemoveSelectionOfSubvehicle", "Remove selection of sub-vehicle", true)), M.m(new ToolTip(SvsUi._locFile.Get("Button_RemoveSelectionOfSubvehicle_Tip", "Pressing this will make the current drone no longer your drone", true), 200f)), null, delegate()
				{
					this._focus.Positioning.DroneLatch.Unlatch();
				}, Array.Empty<string>()));
				// Shown when the selected candidate is already this spawner's drone, or when
				// nothing is selected and the spawner has a target.
				removeSelectionButton.SetConditionalDisplayFunction(() => (this._candidate != null && this._candidate == this._focus.Positioning.ForceId.Force) || (this._candidate == null && this._focus.HasTarget));
				// The tooltip name is formatted once, when the window is built, from the candidate
				// selected at that time; a null candidate gives an empty name.
				Button confirmSelectionButton = latchButtonSegment.AddInterpretter(new Button(M.m(SvsUi._locFile.Get("Button_ConfirmSelectionOfSubvehicle", "Confirm selection of sub-vehicle", true)), M.m(new ToolTip(SvsUi._locFile.Format("Button_ConfirmSelectionOfSubvehicle_Tip", "Pressing this will make {0} your drone", new object[]
				{
					this._candidate?.Name ?? ""
				}), 200f)), null, delegate()
				{
					this._focus.Positioning.DroneLatch.LatchToThis(this._candidate.MothershipAndDrone);
				}, Array.Empty<string>()));
				// With a candidate selected, exactly one latch button is visible. Remove shows if
				// it is already this spawner's drone; otherwise confirm shows when it is no drone,
				// and free up shows when it already is one.
				confirmSelectionButton.SetConditionalDisplayFunction(() => this._candidate != null && this._focus.Positioning.ForceId.Force != this._candidate && !this._candidate.MothershipAndDrone.IsDrone);
				Button freeUpButton = latchButtonSegment.AddInterpretter(new Button(M.m(SvsUi._locFile.Get("Button_FreeUp", "Free up the selected drone (it's already a drone of someone else)", true)), M.m(new ToolTip(string.Format(SvsUi._locFile.Get("Button_FreeUp_Tip", "Pressing this will make {0} no longer the drone of it's existing mothership", true), this._candidate?.Name ?? ""), 200f)), null, delegate()
				{
					// Releases the candidate's own mothership latch, not this spawner's drone
					// latch.
					this._candidate.MothershipAndDrone.MothershipLatch.Unlatch();
				}, Array.Empty<string>()));
				freeUpButton.SetConditionalDisplayFunction(() => this._candidate != null && this._candidate.MothershipAndDrone.IsDrone && this._candidate != this._focus.Positioning.ForceId.Force);
				consoleWindow.Screen.CreateSpace(20);
			}
			return consoleWindow;
		}

		public override void OnDeactivateGui()
		{
			// Releases the orbit camera that UpdateWhenActive may have taken, so closing the
			// window does not leave the camera on the candidate.
			ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);
		}

		public override void UpdateWhenActive(ITimeStep t)
		{
			if (this._candidate != null)
			{
				// A force in play is orbited by its first origin block when one exists, otherwise
				// by its rigidbody. A force not in play is orbited through the force itself.
				if (this._candidate.IsInPlay)
				{
					if (this._candidate.C.OriginRestricted.OriginBlockExists())
					{
						ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new PositionReturnBlock(this._candidate.C.OriginRestricted.OriginBlocks[0], default(PositionReturnBlockValidRequirement)));
						return;
					}
					ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new PositionReturnRigidbody(this._candidate.C.PlatformPhysicsRestricted.GetRigidbody()));
					return;
				}
				else
				{
					ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new PositionReturnForce(this._candidate));
				}
			}
			else
			{
				// With no selection the camera is released, so deselecting a candidate hands the
				// camera back.
				ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);
			}
		}

		/// <summary>
		/// Builds a candidate button label from a tag for the force's drone status, its name and
		/// its repair level as a percentage. A null force gets the Destroyed text instead.
		/// </summary>
		public string GetForceNameString(Force f)
		{
			string text = "";
			if (f != null)
			{
				if (f.MothershipAndDrone.MothershipLatch.IsLatched)
				{
					// The tag depends on whether the latch is held by this construct's force or by
					// another force.
					if (f.MothershipAndDrone.MothershipLatch.Them.LinkedCorrectly.OurForce == this._focus.MainConstruct.GetForce())
					{
						// Among our force's drone ports, the one holding f belongs to this spawner
						// only if its local position equals the spawner's. A match gives the
						// "Taken by me" tag, and any other port gives "Taken by our force".
						DronePositioning dronePositioning = this._focus.MainConstruct.GetForce().MothershipAndDrone.DronePorts.FirstOrDefault((DronePositioning t) => t.ForceId.Force == f);
						if (dronePositioning != null && (Vector3i)dronePositioning.LocalPosition == this._focus.LocalPosition)
						{
							text = SvsUi._locFile.Get("String_TakenByMe", "[Taken by me]\t\t", true);
						}
						else
						{
							text = SvsUi._locFile.Get("String_TakenByOurForce", "[Taken by our force]\t\t", true);
						}
					}
					else
					{
						text = SvsUi._locFile.Get("String_Taken", "[Taken]\t\t", true);
					}
				}
				else
				{
					text = "";
				}
				// The repair figure is 100 times f.ZENLELIX.StateOfRepair through Rounding.R0, so
				// 0.85 shows as "85%" after the name.
				return string.Concat(new object[]
				{
					text,
					f.Name,
					": ",
					Rounding.R0(100f * f.ZENLELIX.StateOfRepair),
					"%"
				});
			}
			return SvsUi._locFile.Get("String_Destroyed", "Destroyed!", true);
		}

		/// <summary>
		/// Copies the forces in ForceManager.Instance.forces that pass IsOkay into a new list.
		/// </summary>
		public List<Force> GetCandidateList()
		{
			return (from t in ForceManager.Instance.forces
			where this.IsOkay(t)
			select t).ToList<Force>();
		}

		/// <summary>
		/// A candidate must meet every one of these conditions: another force of the same team and
		/// fleet, not a blueprint, not the flagship, a vehicle, under 1000 by
		/// DistanceFromGameWorldPositionNoY from the spawner, and not a mothership. Being another
		/// spawner's drone does not exclude it; the free-up button covers that case.
		/// </summary>
		private bool IsOkay(Force t)
		{
			return t != this._focus.MainConstruct.GetForce() && t.FactionId == this._focus.MainConstruct.GetTeam() && t.State != enumForceState.Blueprint && !t.IsFlagship && t.Fleet == this._focus.MainConstruct.GetFleet() && t.GetConstructableType() == enumConstructableTypes.vehicle && t.DistanceFromGameWorldPositionNoY(this._focus.GameWorldPosition) < 1000f && !t.MothershipAndDrone.IsMothership;
		}

		public static ILocFile _locFile;

		/// <summary>
		/// The force picked in the list, or null when nothing is selected. Only the candidate
		/// buttons change it.
		/// </summary>
		private Force _candidate = null;
	}
}
