/*
 * Builds the console window for an engine block. The static constructor loads the shared
 * localisation file once. BuildInterface then creates one window, hides its text prompt, replaces
 * any screens it already has with three tabs that share the same focused engine, and opens on the
 * first tab.
 */
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.FuelEngines.Uis
{
    public class FuelEngineUi : ConsoleUi<EngineModelBlock>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static FuelEngineUi()
        {
            _locFile = Loc.GetFile("FuelEngines_UI");
        }
        public FuelEngineUi(EngineModelBlock engine) : base(engine) { }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "Fuel engine overview"), WindowSizing.GetLhs());
            window.DisplayTextPrompt = false;
            // Clearing first makes the three tabs below the only screens, so index 0 is the stats
            // tab.
            window.AllScreens.Clear();
            window.AllScreens.Add(new FuelStatsTab(window, _focus));
            window.AllScreens.Add(new FuelCylinderTab(window, _focus));
            window.AllScreens.Add(new FuelOutputGraphTab(window, _focus));
            window.Screen = window.AllScreens[0];
            return window;
        }
    }
}
