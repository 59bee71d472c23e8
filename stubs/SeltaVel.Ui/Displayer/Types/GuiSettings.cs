// Replacement for the framework's GuiSettings, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>How a GUI behaves while it is shown.</summary>
	public class GuiSettings
	{
		public bool QGui;

		public bool PausesPlay;

		public bool PausesMultiplayerPlay;

		public bool RequiresPlayStop;

		public bool ApplyBlur;

		public bool DisallowMouseControl;

		public bool DisplayNavBar;

		public bool DisplayVehicleControls;

		public bool AllowThisOpportunisticUiWithOtherUis;

		public bool AllowSidebars;

		public bool AllowChat;

		public bool Use1280by800;

		public enumGUISwapSets SwapSet = enumGUISwapSets.Shared;
	}
}
