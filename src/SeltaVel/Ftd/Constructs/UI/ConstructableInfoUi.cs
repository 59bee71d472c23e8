/*
 * Opens the construct information console for one ConstructInfo. BuildInterface makes a large
 * centred window titled from the localisation file and hides its text prompt. It then fills the
 * window with tabs for general, heat, power, scuttling, retrofit, camouflage textures and lore.
 */
using SeltaVel.Common.Lore;
using SeltaVel.Ftd.Constructs.Modules.Main.Scuttling;
using SeltaVel.Ftd.Game.Retrofit;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Constructs.UI
{
    public class ConstructableInfoUi : ConsoleUi<ConstructInfo>
    {
        public static ILocFile _locFile;
        
        static ConstructableInfoUi()
        {
            _locFile = Loc.GetFile("Constructs_UI_ConstructableInfoUI");
        }
        
        public ConstructableInfoUi(ConstructInfo focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Construct information"), WindowSizing.GetCentralLarge());
            consoleWindow.DisplayTextPrompt = false;
            // The scuttling and retrofit tabs are built only when the focus allows them; otherwise
            // null is passed in their place. The retrofit tab gets options made from the
            // construct's force.
            consoleWindow.SetMultipleTabs(new GeneralTab(consoleWindow, _focus), new HeatTab(consoleWindow, _focus), new PowerTab(consoleWindow, _focus), _focus.AllowScutlingOptions ? new ScuttlingUI(consoleWindow, _focus.Construct.Scuttling) : (SuperScreen) null, _focus.AllowRetrofitting ? new RetrofitTab(consoleWindow, new RetrofitOptions(_focus.Construct.GetForce())) : (SuperScreen) null, new CamoTextureTab(consoleWindow, _focus), new LoreTab(consoleWindow, _focus.Construct.Lore));
            return consoleWindow;
        }
    }
}
