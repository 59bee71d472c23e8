/*
 * Provides the lobby's Transfers tab: the shared transfer widget on top, then a segment that shows
 * the full blueprint database. VehicleLobby runs TabHelp.NormalUpdate on each late update while
 * active. TransferSegment only passes its master rect's width to the database front end.
 */
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class VehicleLobby : SuperScreen<TheLobby>
    {
        public static ILocFile _locFile;
        private CommonTransferBlueprintWidget _widget = new CommonTransferBlueprintWidget();
        public VehicleLobby(ConsoleWindow window, TheLobby focus) : base(window, focus)
        {
            this.Name = new Content(_locFile.Get("Section_Transfers", "Transfers", true), new ToolTip(_locFile.Get("Section_Transfers_Tip", "Transfer blueprints to make them available in game", true), 200f));
        }

        public override void LateUpdateWhenActive()
        {
            TabHelp.NormalUpdate();
        }

        public override void Build()
        {
            base.Build();
            // Passes false here, while the unit selector's player database tab passes true to the
            // same widget call.
            _widget.ShowUi(this, this._focus, false);
            base.CreateSpace(30);
            // The database segment goes below the widget, with fixed spacing on both sides.
            this.AddSegment<TransferSegment>(new TransferSegment(this), InsertPosition.BelowSegments);
            base.CreateSpace(30);
        }

        static VehicleLobby()
        {
            _locFile = Loc.GetFile("Multiplayer_GameLobbyGUI_TransferInterface");
        }
    }

    public class TransferSegment : ScreenSegmentAbstract
    {
        public TransferSegment(ConsoleUiScreen ourScreen) : base(ourScreen)
        {
        }

        protected override void UiEntry(ScreenSegmentDisplayOptions options)
        {
            // Only the width of the master rect is passed on to the database display.
            BlueprintDatabaseFrontEnd.Instance.Gui_ShowFullDatabase(options.MasterRect.width);
        }
    }
}
