/*
 * Builds a small console window for a missile laser designator. It shows wrapped help text and a
 * drop-down that sets which missiles respond to the laser: off, the same controller, the same
 * vehicle or the whole team. The drop-down's menu is a static field that the constructor rebuilds,
 * and BuildInterface binds it to the laser's data.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Blocks.MissileComponents
{
	public class MissileLaserUi : ConsoleUi<MissileBlockLaser>
	{
		public static ILocFile _locFile;

		/// <summary>
		/// Static, yet reassigned by every constructor call, so all instances share whichever menu
		/// was built last.
		/// </summary>
		public static DropDownMenuAlt<LaserEncoding> LaserTypeDropDown;

		static MissileLaserUi()
		{
			_locFile = Loc.GetFile("Missile_Block_LaserUI");
		}

		public MissileLaserUi(MissileBlockLaser laser)
			: base(laser)
		{
			LaserTypeDropDown = new DropDownMenuAlt<LaserEncoding>(UnityEngine.TextAnchor.MiddleCenter);
			// Four options in display order; each ObjectForAction is the LaserEncoding stored on
			// selection.
			LaserTypeDropDown.SetItems(
				new DropDownMenuAltItem<LaserEncoding>
				{
					Name = _locFile.Get("DropDown_TurnOff", "Turn off"),
					ToolTip = _locFile.Get("DropDown_TurnOff_Tip", "Disable designation"),
					ObjectForAction = LaserEncoding.Off
				},
				new DropDownMenuAltItem<LaserEncoding>
				{
					Name = _locFile.Get("DropDown_MyController", "My controller's missiles only"),
					ToolTip = _locFile.Get("DropDown_MyController_Tip", "Only designate for missiles attached to the same missile controller"),
					ObjectForAction = LaserEncoding.MyController
				},
				new DropDownMenuAltItem<LaserEncoding>
				{
					Name = _locFile.Get("DropDown_MyVic", "My vehicle's missiles only"),
					ToolTip = _locFile.Get("DropDown_MyVic_Tip", "Only designate for missiles launched from the same vehicle"),
					ObjectForAction = LaserEncoding.MyVehicle
				},
				new DropDownMenuAltItem<LaserEncoding>
				{
					Name = _locFile.Get("DropDown_MyTeam", "My team's missiles"),
					ToolTip = _locFile.Get("DropDown_MyTeam_Tip", "Designate for missiles launched from any of your team's vehicles"),
					ObjectForAction = LaserEncoding.MyTeam
				}
			);
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "Missile laser options"), WindowSizing.GetCentralSmall());
			window.DisplayTextPrompt = false;
			Ui.Consoles.Segments.ScreenSegmentStandard screenSegmentStandard = window.Screen.CreateStandardSegment();
			// The help string is long, so the lines below turn on wrapping and anchor it top-left
			// so it flows down from the segment's top.
			Ui.Consoles.Interpretters.Simple.StringDisplay helpDisplay = screenSegmentStandard.AddInterpretter<Ui.Consoles.Interpretters.Simple.StringDisplay>(Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Get("WindowTitle_Tip", "Use the drop down menu below to pick which missiles (with laser designator receivers and laser beam rider receivers) will respond to this laser. You can control missiles fired from this missile controller, missiles fired from this vehicle, or missiles fired from any vehicle.")));
			helpDisplay.WrapText = true;
			helpDisplay.Justify = UnityEngine.TextAnchor.UpperLeft;
			// Bound to _focus.Data, not the block itself, so the equality check that marks the
			// shown selection and the setter both work on the data's Encoding.
			screenSegmentStandard.AddInterpretter(new DropDown<MissileLaserData, LaserEncoding>(_focus.Data, LaserTypeDropDown, (MissileLaserData I, LaserEncoding t) => I.Encoding.Us == t, delegate (MissileLaserData I, LaserEncoding t)
				{
					I.Encoding.Us = t;
				}));
			return window;
		}
	}
}
