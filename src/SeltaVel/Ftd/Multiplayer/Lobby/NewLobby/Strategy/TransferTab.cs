/*
 * Lists blueprints that players have transferred into the session so one can be assigned to the
 * selected force, below the shared transfer widget. On a client, Build reads incoming transfer
 * requests; otherwise it reads outgoing ones. It filters each request by usage, the sender's
 * faction and the force's constructable type, then adds one toggle per surviving blueprint.
 * LateUpdateWhenActive forces a rebuild at most once per timer interval, so newly transferred
 * designs show up without user action.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Multiplayer.Lobby.Strategy;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Ftd.Planets.Factions.Players;
namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.Strategy
{
    public class TransferTab : BaseTab
    {
        /// <summary>
        /// Hides the base class's static of the same name, so this class reads its own localisation
        /// file.
        /// </summary>
        public new static ILocFile _locFile;
        private CommonTransferBlueprintWidget _widget = new CommonTransferBlueprintWidget();
        /// <summary>
        /// Measures time since the last forced rebuild and is reset by the throttle in
        /// LateUpdateWhenActive.
        /// </summary>
        private RealTime _timer = new RealTime();
        public TransferTab(ConsoleWindow window, UnitSelector focus) : base(window, focus)
        {
            this.Name = new Content(_locFile.Get("Tab_PlayerDatabase", "Player Database", true), new ToolTip(_locFile.Get("Source_PlayerDatabase_Tip", "Select designs from the player database", true), 200f));
        }

        public override void LateUpdateWhenActive()
        {
            // The timer is reset before the rebuild, so rebuilds are spaced by more than one Since
            // unit however often this method runs. For example, calls at 0.4 and 0.9 do nothing,
            // and the first call past 1 rebuilds.
            if (this._timer.Since > 1f)
            {
                this._timer.Now();
                this.TriggerScreenRebuild();
            }
        }

        public override void Build()
        {
            // Draws the shared transfer widget first so it sits above the design list.
            // VehicleLobby passes false where this passes true.
            this._widget.ShowUi(this, this._focus.Lobby, true);
            this.CreateSpace(0);
            this.CreateHeader(_locFile.Get("Header_TransferredDesigns", "See all available designs", true), null, InsertPosition.BelowSegments);
            this.CreateStandardSegment(InsertPosition.BelowSegments).AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("String_TransferADesign", "Once you (or another player) transfers a design it may take a few seconds to appear here.", true)));
            ScreenSegmentTable tab = this.CreateTableSegment(3, 100);

            // A client lists the requests it has received. Otherwise the outgoing request list is
            // used, with its own delivery filter below.
            if (Net.IsClient)
            {
                using (List<TransferRequestIncoming>.Enumerator enumerator = BlueprintTransfer.Instance.Incoming.Requests.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        // design is declared inside the loop, so every lambda below captures its
                        // own request rather than the last one iterated.
                        TransferRequestIncoming design = enumerator.Current;
                        // Requests without a blueprint are skipped. Because the screen rebuilds
                        // periodically, such a request is listed on a later rebuild once Blueprint
                        // is set.
                        if (design.Blueprint != null)
                        {
                            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(design.OriginatingPlayer);
                            // Requests whose originating player has no client data are dropped.
                            if (clientDataForNetworkPlayer != null)
                            {
                                // A design shared with everyone is always eligible. Otherwise it
                                // is shown only when the sender's faction equals the local
                                // client's faction.
                                if (design.Usage == TransferUsage.Everyone || clientDataForNetworkPlayer.TeamInfo.FactionId == this._focus.MyClient.TeamInfo.FactionId)
                                {
                                    // Uses the same type rule as the faction tab: an optional
                                    // mandate accepts any type, and any other mandate needs an
                                    // exact constructable type match.
                                    if (this._focus.Force.Mandate == enumForceMandate.optional || this._focus.Force.ConstructableType == design.Blueprint.GetConstructableType())
                                    {
                                        SubjectiveToggle<TransferRequestIncoming> transferOption = tab.AddInterpretter<SubjectiveToggle<TransferRequestIncoming>>(new SubjectiveToggle<TransferRequestIncoming>(design, M.m<TransferRequestIncoming>((Func<TransferRequestIncoming, string>)(I =>
                                            this.NameForOption(I.Blueprint))), M.m<TransferRequestIncoming>((Func<TransferRequestIncoming, IToolTip>)(I => (IToolTip)new ToolTip("", 200f))), (Action<TransferRequestIncoming, bool>)((I, b) =>
                                        {
                                            // The assigned id is built from the captured request's
                                            // Id, with -1 as the first argument.
                                            if (this.IsOkay(I.Blueprint))
                                                this.ChangeDesign(new FactionObjectId(-1, design.Id));
                                        }), (Func<TransferRequestIncoming, bool, string>)null, (Func<TransferRequestIncoming, bool>)(I => design.Blueprint == this._focus.Force.BlueprintAssigned)));
                                        transferOption.FadeOut = M.m<TransferRequestIncoming>((Func<TransferRequestIncoming, bool>)(I => !this.IsOkay(I.Blueprint)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                using (List<TransferRequestOutgoing>.Enumerator enumerator = BlueprintTransfer.Instance.Outgoing.Requests.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var design = enumerator.Current;
                        // Outgoing requests are offered only once their receipts report delivery
                        // to every connection.
                        if (design.Receipts.TransferredToAllConnections())
                        {
                            ClientData clientDataForNetworkPlayer = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(design.OriginatingPlayer);
                            if (clientDataForNetworkPlayer != null)
                            {
                                if (design.Usage == TransferUsage.Everyone || clientDataForNetworkPlayer.TeamInfo.FactionId == this._focus.MyClient.TeamInfo.FactionId)
                                {
                                    if (this._focus.Force.Mandate == enumForceMandate.optional || this._focus.Force.ConstructableType == design.Blueprint.GetConstructableType())
                                    {
                                        SubjectiveToggle<TransferRequestOutgoing> transferOption = tab.AddInterpretter<SubjectiveToggle<TransferRequestOutgoing>>(new SubjectiveToggle<TransferRequestOutgoing>(design, M.m<TransferRequestOutgoing>((Func<TransferRequestOutgoing, string>)(I => this.NameForOption(I.Blueprint))), M.m<TransferRequestOutgoing>((Func<TransferRequestOutgoing, IToolTip>)(I => (IToolTip)new ToolTip("", 200f))), (Action<TransferRequestOutgoing, bool>)((I, b) =>
                                        {
                                            if (this.IsOkay(I.Blueprint))
                                                this._focus.Lobby.Commands.ChangeForceDesign(this._focus.Force, new FactionObjectId(-1, design.Id));
                                        }), (Func<TransferRequestOutgoing, bool, string>)null, (Func<TransferRequestOutgoing, bool>)(I => design.Blueprint == this._focus.Force.BlueprintAssigned)));
                                        transferOption.FadeOut = M.m<TransferRequestOutgoing>((Func<TransferRequestOutgoing, bool>)(I => !this.IsOkay(I.Blueprint)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.CreateSpace(30);
        }
        
        static TransferTab()
        {
            _locFile = Loc.GetFile("Multiplayer_UnitSelectorUI_TransferTab");
        }
    }
}
