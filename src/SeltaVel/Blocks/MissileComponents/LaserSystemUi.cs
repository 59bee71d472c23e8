/*
 * Builds the info window for a multipurpose laser with a single stats tab. When the laser's node
 * has a regulator attached, that tab also gets the regulator's slider section by way of a
 * callback.
 */
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Ui.Consoles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Blocks.MissileComponents
{
	internal class LaserSystemUi : ConsoleUi<LaserMultipurpose>
	{
		public static ILocFile _locFile;

		static LaserSystemUi()
		{
			_locFile = Loc.GetFile("Laser_OutputRegulatorUI");
		}

		public LaserSystemUi(LaserMultipurpose focus)
			: base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, $"{_focus.Name}", WindowSizing.GetLhs());
			window.DisplayTextPrompt = false;
			// The window starts empty, so the stats tab built below is its only screen.
			window.AllScreens.Clear();
			if (_focus.Node.Regulator != null)
			{
				LaserOutputRegulatorTab tab = new LaserOutputRegulatorTab(window, _focus.Node.Regulator);
				// The regulator tab is never added as a screen itself; only its
				// AddRegulatorSection method is passed to StatsTab.
				window.AllScreens.Add(new StatsTab(window, _focus, tab.AddRegulatorSection));
			}
			else
			{
				window.AllScreens.Add(new StatsTab(window, _focus, null));
			}
			// The first screen is selected explicitly because AllScreens was rebuilt above.
			window.Screen = window.AllScreens[0];
			return window;
		}
	}
}
