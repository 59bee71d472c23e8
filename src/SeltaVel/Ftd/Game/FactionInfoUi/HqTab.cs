/*
 * Defines a faction-info screen tab whose only own behaviour is setting its label and tooltip from
 * the localisation file under the tag "hq"; all layout comes from the base screen.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using static SeltaVel.Ui.Consoles.Getters.M;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    public class HqTab : SuperScreen<ForceFleetFaction>
    {
        // Stores locfile for experimental localisation tool.
        public static ILocFile _locFile = Localisation.Loc.GetFile("Game_FactionInfoUI_HQTab");

        #region Constructors

        public HqTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Tab_HQDetails", "HQ details"), new Ui.Tips.ToolTip(_locFile.Get("Tab_HQDetails_Tip", "See what this HQ can build")), "hq");
        }

        #endregion
    }
}
