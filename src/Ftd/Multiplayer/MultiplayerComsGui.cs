/*
 * Opens a console window with multiplayer connection and debugging details when F2 is pressed
 * during a network session. The window shows the queued message count and send latency, the lobby
 * client list drawn without a lobby, a transfer segment and the vehicle list. The F2 handler is
 * attached by the static constructor and removed by the post-teardown static reset.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using Localisation = SeltaVel.Localisation;

namespace Ftd.Multiplayer
{
    /// <summary>
    /// Empty type that serves as the focus object MultiplayerComsUi is built around.
    /// </summary>
    public class MultiComs
    {

    }

    public class MultiplayerComsUi : ConsoleUi<MultiComs>
    {
        public static ILocFile _locFile;

        static MultiplayerComsUi()
        {
            _locFile = Localisation.Loc.GetFile("Multiplayer_MultiplayerInfoGUI");
            // Subscribes ToggleTheGui once, when the type is first used. TearDown removes the
            // handler during the post-teardown reset, so a later run does not keep a stale
            // subscription.
            KeyPressEvents._F2.KeyPressed += ToggleTheGui;
            TestTearDown.RegisterForStaticReset(TeardownPhase.PostTeardown, TearDown);
        }

        private static void TearDown()
        {
            KeyPressEvents._F2.KeyPressed -= ToggleTheGui;
        }

        public static void ToggleTheGui()
        {
            // Does nothing outside a client or server session. Each press builds a new window and
            // activates it.
            if (Net.IsClient || Net.IsServer)
            {
                new MultiplayerComsUi(new MultiComs()).ActivateGui();
            }
        }

        public MultiplayerComsUi(MultiComs focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The window uses the left-hand sizing, and neither the text prompt nor the
            // store-for-later button is shown.
            ConsoleWindow cw = NewWindow(0, _locFile.Get("UiName", "Multiplayer connections and debugging"), WindowSizing.GetLhs());
            cw.DisplayTextPrompt = false;
            cw.DisplayStoreForLaterButton = false;

            var sss = cw.Screen.CreateStandardSegment(0);
            // The text comes from a lambda, so it can show the current Coms values each time it is
            // evaluated. Latency in seconds is multiplied by 1000 and passed through R0. Both
            // numbers are padded to four digits, so 12 queued messages show as 0012.
            sss.AddInterpretter(new StringDisplay(M.m<string>(() =>
                _locFile.Format("Box_GameLogicMessages", "{0} messages queued for sending. Sending with a latency of {1}ms.",
                    Coms.RequestCount.ToString("0000"), Rounding.R0(Coms.RequestSendLatency * 1000).ToString("0000"))), null));

            // Passing a null lobby gives a display-only client list, apart from the host's
            // right-click kick.
            var teamsSegment = cw.Screen.AddSegment(new ScreenSegmentLobbyList(cw.Screen, null, true));
            teamsSegment.SpaceAbove = 30;

            cw.Screen.CreateSpace();

            cw.Screen.AddSegment(new TransferSegment(cw.Screen));

            cw.Screen.CreateSpace();
            VehicleListSegment vls = cw.Screen.AddSegment(new VehicleListSegment(cw.Screen));
            vls.SpaceBelow = 30;
            return cw;
        }
    }


    /// <summary>
    /// Adapts LobbyClientList.ShowList to the console segment system. The list is drawn with the
    /// stored lobby and scroll setting each time UiEntry runs.
    /// </summary>
    public class ScreenSegmentLobbyList : ScreenSegmentAbstract
    {
        private readonly TheLobby _lobby;
        private readonly bool _useScrollView;
        public ScreenSegmentLobbyList(ConsoleUiScreen screen, TheLobby lobby, bool useScrollView)
            : base(screen)
        {
            _lobby = lobby;
            _useScrollView = useScrollView;
        }

        protected override void UiEntry(ScreenSegmentDisplayOptions _s)
        {
            LobbyClientList.ShowList(_lobby, _useScrollView);
        }
    }
}
