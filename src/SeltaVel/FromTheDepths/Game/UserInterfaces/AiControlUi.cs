/*
 * Builds the AI control console window, with one row of controls for each living AI node in
 * Objects.Instance.AIEntities that has a main construct. It lists the player's own team, or every
 * team when a full or multiplayer designer option is set. Each row starts with a name button that
 * opens the focused AiControl's editor, followed by icon buttons for god mode, firing, movement
 * type, automatic combat behaviours, vehicle-system routines, salvage attacking, an incoming
 * tractor beam and building. Buttons are bound to the node, routine or construct they act on, and
 * their labels, icons and selection flags are delegates run each time they are drawn. All icon
 * sizes come from one square dimension worked out in the constructor.
 */
using System;
using System.Linq;
using SeltaVel;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.Modules.Additional;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class AiControlUi : ConsoleUi<AiControl>
	{
		/// <summary>
		/// Loads the localisation file once for every instance. Each label and tooltip below looks
		/// up a key in it and passes English text as the default.
		/// </summary>
		static AiControlUi()
		{
			AiControlUi._locFile = Loc.GetFile("AI_AiControlUI");
		}

		public AiControlUi(AiControl focus) : base(focus)
		{
			// The icon side is the larger of the HUD key size and the common row height, so icon
			// buttons are never shorter than a text row. For example, 24 and 28 give 28, which
			// makes w3 equal to 84.
			float iconSize = Mathf.Max(ConsoleStyles.Instance.HudKeyDimension, ConsoleStyles.Instance.HeightOfCommonStyles);
			this.h = new PixelSizing(iconSize, Dimension.Height);
			this.w = new PixelSizing(iconSize, Dimension.Width);
			// w3 spans three icon buttons. It pads rows that have no movement buttons, so the
			// later columns still line up.
			this.w3 = new PixelSizing(iconSize * 3f, Dimension.Width);
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.SwapSet = enumGUISwapSets.Shared;
		}

		protected override float RefreshTime
		{
			get
			{
				return 1f;
			}
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// Width in pixels of the spacers placed between groups of buttons.
			float height = 30f;
			ConsoleWindow window = this.NewWindow(0, AiControlUi._locFile.Get("WindowTitle", "AI Control", true), new CentralRectangle(0.75f, 0.5f));
			window.DisplayTextPrompt = false;
			Transform cameraTransform = Constants.Get.CamData.Main.transform;
			// Designer mode lets rows for other teams appear. The god-mode button at the later
			// check uses a different test: single-player designer or multiplayer designer.
			bool designerMode = InstanceSpecification.i.Header.CommonSettings.DesignerOptions == DesignerOptions.MultiplayerDesigner || InstanceSpecification.i.Header.CommonSettings.DesignerOptions == DesignerOptions.FullDesigner;
			int entityIndex = 0;
			// The loop is driven by an index because entityIndex also forms each name button's
			// ToolTipCode. Skipped entries still use up an index, so the first listed row may be
			// "AI3" if entries 0 to 2 fail the filter.
			while (entityIndex < Objects.Instance.AIEntities.Count)
			{
				AiNode AICE = Objects.Instance.AIEntities.Objects[entityIndex];
				MainConstruct C = AICE.MainConstruct;
				bool isOwnTeam = AICE.GetTeam() == GAME_STATE.MyTeam;
				// Skipping nodes with a null MainConstruct protects the name label and button
				// delegates, which dereference MainConstruct on every draw.
				if ((isOwnTeam || designerMode) && C != null && AICE.IsAlive)
				{
					ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = window.Screen.CreateStandardHorizontalSegment();
					// Only designer mode can reach this branch with another team's node, and a red
					// background marks those rows.
					if (!isOwnTeam)
					{
						screenSegmentStandardHorizontal.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentRedBackground.Style;
					}
					else
					{
						screenSegmentStandardHorizontal.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
					}
					// The label is rebuilt on each draw from the force name, the node name, alive
					// blocks as a rounded percentage and the rounded camera distance. For example,
					// a fraction of 0.873 shows as 87%. Clicking hands the node to the focus's
					// editor.
					SubjectiveButton<AiNode> nameButton = screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<AiNode>>(new SubjectiveButton<AiNode>(AICE, M.m((AiNode I) => AiControlUi._locFile.Format("Button_Name", "{0} ({1}) {2}% [{3}m]", new object[]
					{
						I.MainConstruct.GetForce().Name,
						I.Name,
						Rounding.R0(I.MainConstruct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100f),
						Rounding.R0(Vector3.Distance(cameraTransform.position, I.GetOurConstructablePosition()))
					})), M.m((AiNode I) => new ToolTip(AiControlUi._locFile.Get("Button_Name_Tip", "Name of the mainframe, the vehicle, the health and the distance. <color=cyan>Click to edit the behaviours of the AI</color>.", true), 200f)), null, delegate(AiNode I)
					{
						this._focus.OpenEditor(I);
					}, new string[0]));
					// The name button is the only one given a scaled width. All the icon buttons
					// use the pixel sizes from the constructor.
					nameButton.PrescribedWidth = new ScaledSizing(400f, Dimension.Width);
					nameButton.PrescribedHeight = this.h;
					nameButton.ToolTipCode = "AI" + entityIndex;
					if (InstanceSpecification.i.Header.IsSinglePlayerDesigner || InstanceSpecification.i.Header.CommonSettings.DesignerOptions == DesignerOptions.MultiplayerDesigner)
					{
						// The click flips AllowDamage. While damage is allowed the icon is
						// MakeInvincible, offering the action; once damage is off it shows
						// IsInvincible.
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiNode>>(new SubjectiveButtonSpecialUiDefinition<AiNode>(AICE, M.m<AiNode>(new ToolTip(AiControlUi._locFile.Get("Button_GodMode_Tip", "Turn <i>'god mode'</i> on or off for this vehicle. When on no damage will be processed.", true), 200f)), null, delegate(AiNode I)
						{
							I.MainConstruct.Settings.AllowDamage = !I.MainConstruct.Settings.AllowDamage;
						}, M.m((AiNode I) => I.MainConstruct.Settings.AllowDamage ? FtdUiDefs.MakeInvincible : FtdUiDefs.IsInvincible), new string[0])
						{
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						});
						screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(20f));
					}
					screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(10f));
					screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiNode>>(new SubjectiveButtonSpecialUiDefinition<AiNode>(AICE, M.m<AiNode>(new ToolTip(AiControlUi._locFile.Get("Button_FiringOn_Tip", "Toggle the firing on and off", true), 200f)), null, delegate(AiNode I)
					{
						// Only On turns to Off. Any other firing type becomes On.
						I.Master.FiringType = ((I.Master.FiringType == FiringType.On) ? FiringType.Off : FiringType.On);
					}, M.m((AiNode I) => (I.Master.FiringType == FiringType.On) ? FtdUiDefs._firingIsOn : FtdUiDefs._firingIsOff), new string[0])
					{
						PrescribedHeight = this.h,
						PrescribedWidth = this.w
					});
					screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(height));
					IManoeuvre manoeuvre;
					// Only the success flag is used here: it decides whether movement and combat
					// behaviour buttons are added. The manoeuvre that comes back is ignored.
					bool selectedManoeuvre = AICE.Master.Pack.GetSelectedManoeuvre(out manoeuvre);
					if (selectedManoeuvre)
					{
						// These three buttons each set one movement type. Their icons are shared
						// static UiDefs, so the getter sets the selected flag before returning it.
						// Every row rewrites that shared flag for its own node each time it is
						// drawn.
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiNode>>(new SubjectiveButtonSpecialUiDefinition<AiNode>(AICE, M.m<AiNode>(new ToolTip(AiControlUi._locFile.Get("Button_DisableMovement_Tip", "Disable movement", true), 200f)), null, delegate(AiNode I)
						{
							I.Master.MovementType = MovementType.PatrolOff;
						}, M.m((AiNode I) =>
						{
							FtdUiDefs._movementOff.SetSelected(I.Master.MovementType == MovementType.PatrolOff);
							return FtdUiDefs._movementOff;
						}), new string[0])
						{
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						});
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiNode>>(new SubjectiveButtonSpecialUiDefinition<AiNode>(AICE, M.m<AiNode>(new ToolTip(AiControlUi._locFile.Get("Button_ManualPatrolMode_Tip", "Manual patrol mode", true), 200f)), null, delegate(AiNode I)
						{
							I.Master.MovementType = MovementType.CruiseControl;
						}, M.m((AiNode I) =>
						{
							FtdUiDefs._movementPatrol.SetSelected(I.Master.MovementType == MovementType.CruiseControl);
							return FtdUiDefs._movementPatrol;
						}), new string[0])
						{
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						});
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiNode>>(new SubjectiveButtonSpecialUiDefinition<AiNode>(AICE, M.m<AiNode>(new ToolTip(AiControlUi._locFile.Get("Button_Formation/FleetMoveMode_Tip", "Formation / fleet move mode", true), 200f)), null, delegate(AiNode I)
						{
							I.Master.MovementType = MovementType.FleetMove;
						}, M.m((AiNode I) =>
						{
							FtdUiDefs._movementFleet.SetSelected(I.Master.MovementType == MovementType.FleetMove);
							return FtdUiDefs._movementFleet;
						}), new string[0])
						{
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						});
					}
					else
					{
						// Keeps the three movement-button slots empty so the following columns
						// stay aligned.
						screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(this.w3.Pixels));
					}
					if (selectedManoeuvre)
					{
						screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(height));
						// Adds one button per automatic-combat package. Left click enables that
						// behaviour through the row's captured node. Right click opens the
						// routine's own interface.
						foreach (AiBaseAbstract aiBaseAbstract in AICE.Master.Pack.Packages.Where((AiBaseAbstract t) => t.RoutineType == AiRoutineType.AutomaticCombat))
						{
							screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiBaseAbstract>>(new SubjectiveButtonSpecialUiDefinition<AiBaseAbstract>(aiBaseAbstract, M.m((AiBaseAbstract I) => new ToolTip(AiControlUi._locFile.Format("Button_SelectBehaviour_Tip", "Select behaviour {0}. This is an automatic combat routine.", new object[]
							{
								I.OurId.Name
							}), 200f)), null, delegate(AiBaseAbstract I)
							{
								AICE.Master.EnableBehaviour(I.UniqueId);
							}, M.m((AiBaseAbstract I) =>
							{
								// A fresh UiDef is built on every draw from the routine's type
								// Guid and icon Guid. It shows as selected only when this
								// behaviour is the selected one and the movement type is
								// UnifiedAutomated. A chosen behaviour therefore appears
								// unselected while the node is patrolling or in fleet move.
								UiDef uidef = new UiDef(I.OurId.Guid.ToString(), I.IconGuid);
								uidef.SetSelected(AICE.Master.Pack.SelectedBehaviourId.Us == I.UniqueId && AICE.Master.MovementType == MovementType.UnifiedAutomated);
								return uidef;
							}), new string[0])
							{
								PrescribedHeight = this.h,
								PrescribedWidth = this.w
							}).fnEffectRightClick = delegate(AiBaseAbstract I)
							{
								I.LaunchUi(GuiActivateType.st_Right);
							};
						}
					}
					screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(height));
					// Vehicle-system packages are shown as toggles through the
					// IAiVehicleAdditionalRoutine interface. Their selected state comes from
					// fnIsSelectedOverride reading Enabled, not from the UiDef.
					foreach (AiBaseAbstract aiBaseAbstract in AICE.Master.Pack.Packages.Where((AiBaseAbstract t) => t.RoutineType == AiRoutineType.VehicleSystem))
					{
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<IAiVehicleAdditionalRoutine>>(new SubjectiveButtonSpecialUiDefinition<IAiVehicleAdditionalRoutine>(aiBaseAbstract as IAiVehicleAdditionalRoutine, M.m((IAiVehicleAdditionalRoutine I) => new ToolTip(AiControlUi._locFile.Format("Button_ToggleActivation_Tip", "Toggle activation of this additional AI routine ({0})", new object[]
						{
							I.OurId.Name
						}), 200f)), null, delegate(IAiVehicleAdditionalRoutine I)
						{
							I.Enabled.Toggle();
						}, M.m((IAiVehicleAdditionalRoutine I) =>
						{
							UiDef uidef = new UiDef(I.OurId.Guid.ToString(), I.IconGuid);
							return uidef;
						}), new string[0])
						{
							fnIsSelectedOverride = M.m((IAiVehicleAdditionalRoutine I) => (bool)I.Enabled),
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						}).fnEffectRightClick = delegate(IAiVehicleAdditionalRoutine I)
						{
							I.LaunchUi(GuiActivateType.st_Right);
						};
					}
					screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(0f));
					// Toggles whether this AI attacks salvage. The setting lives on the governing
					// block's pack, and the button's selected state is read back from the same
					// value.
					screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<AiNode>>(new SubjectiveButtonSpecialUiDefinition<AiNode>(AICE, M.m<AiNode>(new ToolTip(AiControlUi._locFile.Get("Button_AttackingOf_Tip", "Activate the attacking of 'salvage' (vehicles with no AI).", true), 200f)), null, delegate(AiNode I)
					{
						I.GoverningBlock.Pack.AttackSalvage.Toggle();
					}, M.m<AiNode>(FtdUiDefs._salvage), new string[0])
					{
						fnIsSelectedOverride = M.m((AiNode I) => I.GoverningBlock.Pack.AttackSalvage.Us),
						PrescribedHeight = this.h,
						PrescribedWidth = this.w
					});
					// Whether a beam targets the construct is checked only while the window is
					// built. A beam that starts or stops later does not add or remove the button
					// until the interface is built again.
					if (C.DockingRestricted.AmITargetOfBeam())
					{
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<MainConstruct>>(new SubjectiveButtonSpecialUiDefinition<MainConstruct>(C, M.m<MainConstruct>(new ToolTip(AiControlUi._locFile.Get("Button_TargettingThisVehicle_Tip", "Activate or deactivate the docking station (tractor beam) targetting this vehicle", true), 200f)), null, delegate(MainConstruct I)
						{
							I.DockingRestricted.TractorBeamTargettingUs.Toggle();
						}, M.m<MainConstruct>(FtdUiDefs._dock), new string[0])
						{
							fnIsSelectedOverride = M.m((MainConstruct I) => I.DockingRestricted.TractorBeamTargettingUs.IsOn()),
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						});
					}
					// The build button needs all three conditions: own team, build mode enabled,
					// and the tutorial allowing Build. The click uses the captured construct C to
					// start a remote build, then closes this window.
					if (isOwnTeam && InstanceSpecification.i.Header.CommonSettings.BuildModeRules == BuildModeRules.Enabled && TutorialSettings.AvailabilityOf.This(Operation.Build))
					{
						screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButtonSpecialUiDefinition<MainConstruct>>(new SubjectiveButtonSpecialUiDefinition<MainConstruct>(C, M.m<MainConstruct>(new ToolTip(AiControlUi._locFile.Get("Button_BuildOnThisVehicle_Tip", "Build on this vehicle", true), 200f)), null, delegate(MainConstruct I)
						{
							ClientInterface.GetInterface().Get_I_world_cBuild().RemoteCallToStartBuildOnThisConstructable(C);
							this.DeactivateGui(GuiDeactivateType.st_Left);
						}, M.m<MainConstruct>(FtdUiDefs._build), new string[0])
						{
							PrescribedHeight = this.h,
							PrescribedWidth = this.w
						});
					}
				}
				entityIndex++;
			}
			return window;
		}

		public static ILocFile _locFile;

		/// <summary>
		/// h and w are the icon height and width given to every small button.
		/// </summary>
		private ISizing h;

		private ISizing w;

		private ISizing w3;
	}
}
