/*
 * Builds the blueprint selector window for one force and chooses which tab opens first. Tabs are
 * added in a fixed order: the player database tab when the replacement options allow it, then one
 * tab per permitted faction, and the Don't use tab last. The window closes itself when the local
 * client's faction stops matching the fleet's faction.
 */
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.Strategy;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets;
namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class UnitSelectorUi : ConsoleUi<UnitSelector>
    {
        public static ILocFile _locFile;
        public UnitSelectorUi(UnitSelector focus) : base(focus)
        {
        }

        protected override float ScreenRefreshTime => 2f;

        public override void LateUpdateWhenActive()
        {
            // Runs on every late update while the window is open, so switching to another faction
            // closes the selector.
            if (this._focus.MyClient.TeamInfo.FactionId != this._focus.Fleet.Id.FactionId)
            {
                this.DeactivateGui(GuiDeactivateType.Standard);
            }
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow window = this.NewWindow(0, _locFile.Get("WindowTitle", "Blueprint selector", true), WindowSizing.GetCentralLarge());
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;
            window.BackgroundType = BackgroundType.BigWindow;
            List<SuperScreen> screens = new List<SuperScreen>();
            SuperScreen prime = null;

            // The database tab appears for a zero option value or for either User_ option. The
            // plain AllFactions and OwnFaction values leave it out.
            if (_focus.Force.ReplacementOptions == 0
                || _focus.Force.ReplacementOptions == enumForceReplacementOptions.User_AllFactions 
                || _focus.Force.ReplacementOptions == enumForceReplacementOptions.User_OwnFaction)
            {
                TransferTab transferScreen = new TransferTab(window, _focus);
                screens.Add(transferScreen);
                prime = transferScreen;
            }

            foreach (FactionSpecificationFaction item in Planet.i.Factions.Factions)
            {
                // AllFactions and User_AllFactions add a tab for every faction. OwnFaction and
                // User_OwnFaction add only the faction whose Id equals the local client's faction.
                if (_focus.Force.ReplacementOptions == enumForceReplacementOptions.AllFactions || (item.Id == _focus.MyClient.TeamInfo.FactionId && _focus.Force.ReplacementOptions == enumForceReplacementOptions.OwnFaction) ||
                    _focus.Force.ReplacementOptions == enumForceReplacementOptions.User_AllFactions || (item.Id == _focus.MyClient.TeamInfo.FactionId && _focus.Force.ReplacementOptions == enumForceReplacementOptions.User_OwnFaction))
                {
                    FactionTab factionScreen = new FactionTab(window, this._focus, item);
                    screens.Add(factionScreen);
                    // The faction that owns the current design becomes the opening tab, overriding
                    // the database tab.
                    if (item.Id == this._focus.Force.DesignId.FactionId)
                    {
                        prime = factionScreen;
                    }
                }
            }
            DontUseTab dont = new DontUseTab(window, _focus);
            screens.Add(dont);
            // When the force has no valid design id and no assigned blueprint, the Don't use tab
            // opens first. This check runs last, so it overrides the earlier choices.
            if (!this._focus.Force.DesignId.AppearsValid && this._focus.Force.BlueprintAssigned == null)
            {
                prime = dont;
            }
            window.SetMultipleTabs(screens.ToArray());
            // If no rule picked a tab, the window keeps whichever screen SetMultipleTabs left
            // selected.
            if (prime != null)
            {
                window.Screen = prime;
            }
            return window;
        }

        static UnitSelectorUi()
        {
            _locFile = Loc.GetFile("Multiplayer_UnitSelectorUI");
        }
    }
}
