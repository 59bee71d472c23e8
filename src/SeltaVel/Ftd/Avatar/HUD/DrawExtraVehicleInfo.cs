/*
 * Builds a fixed set of fifteen HUD rows describing a MainConstruct and draws them under a
 * "Vehicle" header. The constructor creates every row. Each row pairs an id string and a localized
 * tooltip with a text or bar element whose lambdas read the construct passed in at draw time. The
 * constructor then gives each row an AllowDisplay predicate that combines profile options, the
 * game type and, for two rows, the construct's own settings. DrawRHSTextDisplay passes one
 * construct to each row's Draw in a set order, so the rows hold no per-construct state between
 * frames.
 */
using System;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.HUD
{


	public class DrawExtraVehicleInfo
	{
		
		/// <summary>
		/// Static and shared by every instance; the lambdas below call Get or Format on it each
		/// time they run, not only once at construction.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Avatar_HUD_DrawExtraVehicleInfo");

		public McComposite MainDrive;

		private McComposite SecondaryDrive;

		private McComposite TertiaryDrive;

		private McComposite FirstStimDrive;

		private McComposite SecondStimDrive;

		private McComposite ThirdStimDrive;

		private McComposite Rpy;

		private McComposite Heading;

		private McComposite VerticalSpeed;

		private McComposite Speed;

		private McComposite Altitude;

		private McComposite DragString;

		private McComposite DragX;

		private McComposite DragY;

		private McComposite DragZ;

		public DrawExtraVehicleInfo()
		{
			// Text and fill come from two separate lambdas: a MainSpeed of -0.5 gives -0.5 * 100 =
			// -50 to Rounding.FloatToInt for the "{0}%" text, while the Math.Abs lambda yields
			// 0.5, so reverse and forward drive of equal size give the same magnitude.
			this.MainDrive = new McComposite("vdmain", new ToolTip(_locFile.Get("UI_MainDrive_Tip", "The main drive of the vehicle- typically for player controls, generally not used by the AI", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_MainDrive_Bar", "Main drive: {0}% ", true), (MainConstruct I) => Rounding.FloatToInt(I.ControlsRestricted.MainSpeed * 100f)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.ControlsRestricted.MainSpeed)))
			{
				SpaceForImage = false
			});
			this.SecondaryDrive = new McComposite("vdsec", new ToolTip(_locFile.Get("UI_SecondaryDrive_Tip", "The secondary drive of the vehicle- optionally available to the player. Never used by the AI.", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_SecondaryDrive_Bar", "Second drive: {0}%", true), (MainConstruct I) => Rounding.FloatToInt(I.ControlsRestricted.Secondary * 100f)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.ControlsRestricted.Secondary)))
			{
				SpaceForImage = false
			});
			this.TertiaryDrive = new McComposite("vdtert", new ToolTip(_locFile.Get("UI_TertiaryDrive_Tip", "The tertiary drive of the vehicle- optionally available to the player. Never used by the AI.", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_TertiaryDrive_Bar", "Third drive: {0}%", true), (MainConstruct I) => Rounding.FloatToInt(I.ControlsRestricted.Tertiary * 100f)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.ControlsRestricted.Tertiary)))
			{
				SpaceForImage = false
			});
			//
			// Stims
			//
			this.FirstStimDrive = new McComposite("vsdone", new ToolTip(_locFile.Get("UI_FirstStimDrive_Tip", "First 'STIM' drive. Controlled by drive maintainers. Pretty much obsolete now.", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_FirstStimDrive_Bar", "<i>First stim drive: {0}%</i>", true), (MainConstruct I) => Rounding.FloatToInt(I.AdvStimuliiRestricted.Primary * 100f)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.AdvStimuliiRestricted.Primary)))
			{
				SpaceForImage = false
			});
			// Stim rows read AdvStimuliiRestricted (Primary, Secondary, Tertiary) rather than
			// ControlsRestricted, but otherwise follow the same text-plus-magnitude pattern as the
			// drive rows.
			this.SecondStimDrive = new McComposite("vsdtwo", new ToolTip(_locFile.Get("UI_SecondStimDrive_Tip", "Second 'STIM' drive. Controlled by drive maintainers. Pretty much obsolete now.", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_SecondStimDrive_Bar", "<i>Second stim drive: {0}%</i>", true), (MainConstruct I) => Rounding.FloatToInt(I.AdvStimuliiRestricted.Secondary * 100f)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.AdvStimuliiRestricted.Secondary)))
			{
				SpaceForImage = false
			});
			this.ThirdStimDrive = new McComposite("vsdthree", new ToolTip(_locFile.Get("UI_ThirdStimDrive_Tip", "Third 'STIM' drive. Controlled by drive maintainers. Pretty much obsolete now.", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_ThirdStimDrive_Bar", "<i>Third stim drive: {0}%</i>", true), (MainConstruct I) => Rounding.FloatToInt(I.AdvStimuliiRestricted.Tertiary * 100f)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.AdvStimuliiRestricted.Tertiary)))
			{
				SpaceForImage = false
			});
			//
			// Roll pitch yaw / Heading
			//
			this.Rpy = new McComposite("vsrpy", new ToolTip(_locFile.Get("UI_RollPitchYaw_Tip", "The roll pitch and yaw of the vehicle", true), 200f), new UiText<MainConstruct>(M.m<MainConstruct>((MainConstruct I) => _locFile.Format("UI_RollPitchYaw_Desc", "Y,P,R [{0}]: {1}", "°", Aux.EulerAnglesToString(I.SafeEulerAngles)))));
			// Yaw is passed through Rounding.FloatToInt before formatting, so the integer-typed
			// format gets a whole number of degrees.
			this.Heading = new McComposite("vsheading", new ToolTip(_locFile.Get("UI_Heading_Tip", "The heading (yaw) of the vehicle", true), 200f), new UiText<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_Heading_Desc", "Heading {0}[°]", true), (MainConstruct I) => Rounding.FloatToInt(I.Yaw)), Array.Empty<IUiSingleAdditional<MainConstruct>>()));
			//
			// Vertical speed, speed, altitude
			//
			this.VerticalSpeed = new McComposite("vsvspeed", new ToolTip(_locFile.Get("UI_VerticalSpeed_Tip", "The vertical speed of the vehicle", true), 200f), new UiText<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_VerticalSpeed_Desc", "Speed vert. {0} [m/s]", true), (MainConstruct I) => Rounding.FloatToInt(I.PartPhysicsRestricted.iVelocities.VelocityVector.y)), Array.Empty<IUiSingleAdditional<MainConstruct>>()));
			// The second lambda divides the current speed by ZENLELIX.TopSpeed from GetForce, e.g.
			// 50 m/s against a TopSpeed of 200 yields 0.25. Vertical speed above uses only the y
			// component of the same velocity vector and is plain text with no bar.
			this.Speed = new McComposite("vsspeed", new ToolTip(_locFile.Get("UI_Speed_Tip", "Speed of the vehicle", true), 200f), new UiBar<MainConstruct>(M.gfs<MainConstruct, int>(_locFile.Get("UI_Speed_Desc", "Speed {0}[m/s]", true), (MainConstruct I) => Rounding.FloatToInt(I.PartPhysicsRestricted.iVelocities.VelocityMagnitude)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.PartPhysicsRestricted.iVelocities.VelocityMagnitude / I.GetForce().ZENLELIX.TopSpeed)))
			{
				SpaceForImage = false
			});
			// The format string is picked per call from MeasuringAltitude, so the "[Not Rec. Max]"
			// prefix appears or disappears as that flag changes. Altitude is the y of GCOM, and
			// the second lambda divides it by ZENLELIX.MaxAltitude, e.g. 150 m against 600 gives
			// 0.25.
			this.Altitude = new McComposite("vsalt", new ToolTip(_locFile.Get("UI_Altitude_Tip", "Altitude of the vehicle above sea level", true), 200f), new UiBar<MainConstruct>(M.gfsm<MainConstruct, int>((MainConstruct I) => (!I.TopSpeedAndAltitude.MeasuringAltitude) ? _locFile.Get("Return_NotMaxAlt", "[Not Rec. Max] Alt. {0} [m]", true) : _locFile.Get("Return_Alt", "Alt. {0} [m]", true), (MainConstruct I) => Rounding.FloatToInt(I.PartPhysicsRestricted.TotalMassInterface.GCOM.y)), M.m<MainConstruct>((MainConstruct I) => Math.Abs(I.PartPhysicsRestricted.TotalMassInterface.GCOM.y / I.GetForce().ZENLELIX.MaxAltitude)))
			{
				SpaceForImage = false
			});
			// Drag
			this.DragString = new McComposite("vsdrag", new ToolTip(_locFile.Get("UI_DragCrossSectionInformation_Tip", "The drag cross section information", true), 200f), new UiText<MainConstruct>(M.m<MainConstruct>((MainConstruct I) => I.PlatformPhysicsRestricted.GetDragString(Vector3i.forward, false))));
			// The drag rows take one axis of LocalDragForce each, while the row above shows
			// GetDragString for Vector3i.forward.
			this.DragX = new McComposite("vsdx", new ToolTip(_locFile.Get("UI_LeftRightDrag_Tip", "The left right drag info", true), 200f), new UiText<MainConstruct>(M.m<MainConstruct>(delegate(MainConstruct I)
			{
				float x = I.PlatformPhysicsRestricted.LocalDragForce.x;
				// The sign picks the wording and the value is negated for the negative case, so x
				// = -12.4 shows "left" with Rounding.R0(12.4). Zero fails the < 0 test and reads
				// as "right".
				return (!(x < 0f)) ? _locFile.Format("Return_DragForceRight", "Drag force (right): {0}", Rounding.R0(x)) : _locFile.Format("Return_DragForceLeft", "Drag force (left): {0}", Rounding.R0(-x));
			})));
			this.DragY = new McComposite("vsdy", new ToolTip(_locFile.Get("UI_UpDownDrag_Tip", "The up down drag info", true), 200f), new UiText<MainConstruct>(M.m<MainConstruct>(delegate(MainConstruct I)
			{
				float y = I.PlatformPhysicsRestricted.LocalDragForce.y;
				// Same sign rule as the x row: zero or positive reads "up", negative reads "down"
				// with the value made positive.
				return (!(y < 0f)) ? _locFile.Format("Return_DragForceUp", "Drag force (up): {0}", Rounding.R0(y)) : _locFile.Format("Return_DragForceDown", "Drag force (down): {0}", Rounding.R0(-y));
			})));
			// Built as a local so that EnsureHeight, WordWrap and SpaceForImage can be set before
			// it is wrapped. It is the only text row given these settings.
			UiText<MainConstruct> dragZText = new UiText<MainConstruct>(M.m<MainConstruct>(delegate(MainConstruct I)
			{
				float z = I.PlatformPhysicsRestricted.LocalDragForce.z;
				return (!(z < 0f)) ? _locFile.Format("Return_DragForceForwards", "Drag force (forwards): {0}", Rounding.R0(z)) : _locFile.Format("Return_DragForceBack", "Drag force (back): {0}", Rounding.R0(-z));
			}));
			((UiSingleBase<MainConstruct>)dragZText).EnsureHeight = Height.Small3;
			// Word wrap, together with the Small3 height set just above, gives this row room for a
			// longer localized string.
			dragZText.WordWrap = true;
			dragZText.SpaceForImage = false;
			this.DragZ = new McComposite("vsdz", new ToolTip(_locFile.Get("UI_Forward/BackwardDrag_Tip", "The forward/backward drag info", true), 200f), dragZText);
			//
			// Visibility
			//
			MVehicleInfo interfaceOptions = ProfileManager.Instance.GetModule<MVehicleInfo>();
			// Only the three control drive rows get this extra UiTex element with a null first
			// argument, placed Left.
			this.MainDrive.AddElement(new UiTex<MainConstruct>(null, Positioning.Left));
			this.SecondaryDrive.AddElement(new UiTex<MainConstruct>(null, Positioning.Left));
			this.TertiaryDrive.AddElement(new UiTex<MainConstruct>(null, Positioning.Left));
			// Each predicate captures interfaceOptions, the module instance fetched once in this
			// constructor. Later flag changes on that object are seen on every evaluation, but
			// another instance returned by the profile manager afterwards is not.
			this.MainDrive.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.MainPropDrive);
			// The secondary and tertiary drives are the only rows that also depend on the
			// construct itself: its Settings, cast to IVisibilityFlags, must have ShowExtraDrives
			// set.
			this.SecondaryDrive.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => ((IVisibilityFlags)I.Settings).ShowExtraDrives && GAME_STATE.GetGameType() != enumGameType.tutorial && interfaceOptions.SecondPropDrive);
			this.TertiaryDrive.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => ((IVisibilityFlags)I.Settings).ShowExtraDrives && GAME_STATE.GetGameType() != enumGameType.tutorial && interfaceOptions.ThirdPropDrive);
			// The stim rows have no construct check, only the tutorial test and their own option
			// flag.
			this.FirstStimDrive.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => GAME_STATE.GetGameType() != enumGameType.tutorial && interfaceOptions.PrimaryDrive);
			this.SecondStimDrive.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => GAME_STATE.GetGameType() != enumGameType.tutorial && interfaceOptions.SecondaryDrive);
			this.ThirdStimDrive.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => GAME_STATE.GetGameType() != enumGameType.tutorial && interfaceOptions.TertiaryDrive);
			this.Rpy.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.RollPitchYaw && GAME_STATE.GetGameType() != enumGameType.tutorial);
			// Heading, Speed, Altitude and MainDrive have no tutorial test, so in a tutorial they
			// depend on their option flag alone.
			this.Heading.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Heading);
			this.VerticalSpeed.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.VerticalSpeed && GAME_STATE.GetGameType() != enumGameType.tutorial);
			this.Speed.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Speed);
			this.Altitude.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Altimeter);
			// All four drag rows share the same condition, so the Drag option shows or hides them
			// together.
			this.DragString.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Drag && GAME_STATE.GetGameType() != enumGameType.tutorial);
			this.DragX.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Drag && GAME_STATE.GetGameType() != enumGameType.tutorial);
			this.DragY.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Drag && GAME_STATE.GetGameType() != enumGameType.tutorial);
			this.DragZ.AllowDisplay = M.m<MainConstruct>((MainConstruct I) => interfaceOptions.Drag && GAME_STATE.GetGameType() != enumGameType.tutorial);
		}

		/// <summary>
		/// Draw order sets the on-screen order: speed, drag, drives, altitude, heading, then
		/// roll/pitch/yaw. It need not match the order of creation in the constructor.
		/// </summary>
		public void DrawRHSTextDisplay(MainConstruct C)
		{
			// The header is laid out before any row, using the Hud InfoHeader style and an empty
			// layout option array.
			ConsoleStyles.Instance.Styles.Hud.InfoHeader.Layout(_locFile.Get("Header_Vehicle", "Vehicle", true), null, new GUILayoutOption[0]);
			this.Speed.Draw(C);
			this.VerticalSpeed.Draw(C);
			this.DragX.Draw(C);
			this.DragY.Draw(C);
			this.DragZ.Draw(C);
			this.DragString.Draw(C);
			this.MainDrive.Draw(C);
			this.SecondaryDrive.Draw(C);
			this.TertiaryDrive.Draw(C);
			// The stim rows are drawn third, second, first, which is the reverse of their
			// numbering.
			this.ThirdStimDrive.Draw(C);
			this.SecondStimDrive.Draw(C);
			this.FirstStimDrive.Draw(C);
			this.Altitude.Draw(C);
			this.Heading.Draw(C);
			// Roll/pitch/yaw is drawn last, below the single-number heading row.
			this.Rpy.Draw(C);
		}
	}
}
