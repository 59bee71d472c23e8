/*
 * Opens color-picker popups that write the picked color into a construct's restricted color slot
 * or into the profile's fleet colors. Each overload builds one callback, passes it twice to the
 * popup, and adds the popup to the shared GuiPopUp instance. Popup text comes from a localisation
 * file loaded once in the static constructor.
 */
using System;
using UnityEngine;
using SeltaVel.Ui.Special.PopUps.Internal;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Special.PopUps;

namespace SeltaVel.Ftd.Avatar.Build
{
	public static class FtdColorHelp
	{
		public static void BringUpColorEditor(MainConstruct C, int colorIndex)
		{
			Action<Color> action = delegate(Color c)
			{
				C.ColorsRestricted.SetColor(c, colorIndex, true);
				// Slots from 28 up also update the fleet colors in reverse order: slot 28 maps to
				// fleet index 3, and slot 31 maps to 0.
				if (colorIndex >= 28)
				{
					ProfileManager.Instance.GetModule<MCustomisation_Ftd>().SetFleetColor(31 - colorIndex, c);
				}
			};
			GuiPopUp instance = GuiPopUp.Instance;
			// The popup starts from the slot's current color and gets a CamoControl over the
			// construct's color data.
			PopupColor val = new PopupColor(FtdColorHelp._locFile.Format("Popup_ColorSlot", "Pick a color for color slot {0}", new object[] { colorIndex }), C.ColorsRestricted.GetColor(colorIndex), action, action, true, new CamoControl(C.Colors.Data, colorIndex))
			{
				DarkenBackground = false
			};
			instance.Add(val);
		}

		public static void BringUpColorEditor(MCustomisation_Ftd cS, int cIndex)
		{
			Action<Color> action = delegate(Color c)
			{
				cS.SetFleetColor(cIndex, c);
			};
			GuiPopUp instance = GuiPopUp.Instance;
			// Unlike the construct overload, this one passes no CamoControl.
			PopupColor val = new PopupColor(FtdColorHelp._locFile.Get("Popup_Pick", "Pick a color", true), cS.FleetColors[cIndex], action, action, true, null)
			{
				DarkenBackground = false
			};
			instance.Add(val);
		}
		public static ILocFile _locFile;

		static FtdColorHelp()
		{
			FtdColorHelp._locFile = Loc.GetFile("Avatar_Build_SubObjectUI");
		}
	}
}
