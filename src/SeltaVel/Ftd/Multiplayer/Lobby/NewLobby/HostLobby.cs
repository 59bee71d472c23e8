/*
 * Builds the host's lobby screen, with sliders for the material spend modifier and the player
 * limit, a team-selection drop-down, and launch and close-server buttons, all bound to a TheLobby
 * focus. The two sliders write straight into MultiplayerManager.Instance.GameDetails and then set
 * ConnectionAndBasicInfoManager.RulesNeedSent. Team mode goes through
 * ServerCode_ChangeTeamSelectionRules instead. The settings are faded while a countdown runs. The
 * launch button toggles the countdown through StartOrStopCountDown, and LateUpdateWhenActive
 * drives it: it announces the remaining time in chat, cancels the countdown if players stop being
 * ready or blueprint transfers are incomplete, and calls StartGame once enough time has passed.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Control;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class HostLobby : SuperScreen<TheLobby>
    {
        /// <summary>
        /// Shared localisation file for every label and tooltip on this screen; the static
        /// constructor loads it once, before any instance can read it.
        /// </summary>
        public static ILocFile _locFile;

        static HostLobby ()
        {
            HostLobby._locFile = Loc.GetFile ("Multiplayer_GameLobbyGUI_MainInterface_Server");
        }

        public HostLobby (ConsoleWindow window, TheLobby focus) : base (window, focus)
        {
            this.Name = new Content (HostLobby._locFile.Get ("Section_HostSettings",
                                                             "Host settings and launch"), new ToolTip (
                                         HostLobby._locFile.Get ("Section_HostSettings_Tip",
                                                                 "Change your settings and launch the game"), 200f));
            // Maps each team-selection mode to a localised name and tooltip. It is built once per
            // screen here and reused by the drop-down that Build adds.
            this.DDM_TeamSelectionSelection = new DropDownMenuAlt<enumTeamSelectionMode> (TextAnchor.MiddleCenter);
            // The four entries appear in this order. The ObjectForAction of the picked entry is
            // the mode passed to ServerCode_ChangeTeamSelectionRules in Build.
            this.DDM_TeamSelectionSelection.SetItems (
                new DropDownMenuAltItem<enumTeamSelectionMode>
                {
                    Name = (HostLobby._locFile.Get ("DropDown_AutomaticTeamSelection",
                                                    "Automatic Team Selection")),
                    ToolTip = (HostLobby._locFile.Get ("DropDown_AutomaticTeamSelection_Tip",
                                                       "Teams are selected automatically, based on the settings of the map")),
                    ObjectForAction = enumTeamSelectionMode.ServerSelectsTeamsBasedOnPreference
                }, new DropDownMenuAltItem<enumTeamSelectionMode>
                {
                    Name = (HostLobby._locFile.Get ("DropDown_ClientsSelectTeams", "Clients Select Teams")),
                    ToolTip = (HostLobby._locFile.Get ("DropDown_ClientsSelectTeams_Tip",
                                                       "Teams are selected automatically, based on the settings of the map, but clients can override this selection.")),
                    ObjectForAction = enumTeamSelectionMode.ClientsCanSelectTheirOwnTeam
                }, new DropDownMenuAltItem<enumTeamSelectionMode>
                {
                    Name = (HostLobby._locFile.Get ("DropDown_HostsSelectsTeams", "Host Selects Teams")),
                    ToolTip = (HostLobby._locFile.Get ("DropDown_HostsSelectsTeams_Tip",
                                                       "Teams are selected automatically, based on the settings of the map, but the host can override this selection")),
                    ObjectForAction = enumTeamSelectionMode.ServerSelectsAllTeams
                }, new DropDownMenuAltItem<enumTeamSelectionMode>
                {
                    Name = (HostLobby._locFile.Get ("DropDown_HostAndClientSelectTeams", "Host and Client Select Teams")),
                    ToolTip = (HostLobby._locFile.Get ("DropDown_HostAndClientSelectTeams_Tip",
                                                       "Teams are selected automatically, based on the settings of the map, but the clients can override this selection, and the host has final say")),
                    ObjectForAction = enumTeamSelectionMode.ClientSelectsWitheHostConfirmation
                }
            );
        }

        public override void Build ()
        {
            // The base build runs first, so the segments created below are added after whatever it
            // sets up, at the bottom of the screen.
            base.Build ();
            ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment (InsertPosition.OnButtom);
            screenSegmentStandard.SpaceAbove = 30f;
            // Slider from 0.1 to 10 in steps of 0.1. Its value is read through a lambda from the
            // shared game details rather than a local copy, so the shown value follows the stored
            // modifier.
            var materialNub = SubjectiveFloatClampedWithNub<TheLobby>.Quick
                                                       (this._focus, 0.1f, 10f, 0.1f,
                                                        M.m<TheLobby> ((TheLobby I) =>
                                                            MultiplayerManager.Instance.GameDetails.
                                                                               MaterialAllowanceModifier),
                                                        HostLobby._locFile.Get ("Label_ResourcePointsModifier",
                                                                                "Material spend modifier: <<x{0}>>"),
                                                        (TheLobby I, float f) =>
                                                        {
                                                            // Changes are dropped while counting down, so the
                                                            // rules cannot change between the countdown starting
                                                            // and the game launching. This guard is what blocks
                                                            // the write; FadeOut below ties the control's look
                                                            // to the same flag.
                                                            if (I.IsCountingDown)
                                                            {
                                                                return;
                                                            }
                                                            MultiplayerManager.Instance.GameDetails.
                                                                               MaterialAllowanceModifier = f;
                                                            // Marks the rules as changed for the connection
                                                            // manager to send.
                                                            I.ConnectionAndBasicInfoManager.RulesNeedSent = true;
                                                        },
                                                        new ToolTip (
                                                            HostLobby._locFile.Get (
                                                                "Label_ResourcePointsModifier_Tip",
                                                                "Change the material allowance (if applicable)"),
                                                            200f));
            // Fades the slider while counting down, matching the guard in its setter.
            materialNub.FadeOut = M.m<TheLobby> ((TheLobby I) => I.IsCountingDown);
            screenSegmentStandard.AddInterpretter (materialNub);
            // Player limit slider running up to the configured maximum in whole steps. The float
            // value is cast back to int when stored.
            var playersNub = SubjectiveFloatClampedWithNub<TheLobby>.Quick
                                                       (this._focus, 0.1f,
                                                        (float)MultiplayerManager.Instance.Constants.MaximumPlayers,
                                                        1f, M.m<TheLobby> ((TheLobby I) =>
                                                            (float)MultiplayerManager.Instance.GameDetails.PlayerLimit),
                                                        HostLobby._locFile.Get ("Label_Players", "Players: <<{0}>>"),
                                                        (TheLobby I, float f) =>
                                                        {
                                                            if (I.IsCountingDown)
                                                            {
                                                                return;
                                                            }
                                                            // The cast truncates the float, e.g. 4.0 becomes 4.
                                                            MultiplayerManager.Instance.GameDetails.PlayerLimit =
                                                                (int)f;
                                                            // Allows one fewer incoming connection than the
                                                            // player limit, e.g. a limit of 8 gives 7, since the
                                                            // hosting player takes the remaining slot.
                                                            Network.maxConnections = MultiplayerManager
                                                                                                   .Instance
                                                                                                   .GameDetails
                                                                                                   .PlayerLimit - 1;
                                                            I.ConnectionAndBasicInfoManager.RulesNeedSent = true;
                                                        },
                                                        new ToolTip (
                                                            HostLobby._locFile.Get ("Label_Players_Tip",
                                                                                    "Change the number of players that can connect to the server."),
                                                            200f));
            playersNub.FadeOut = M.m<TheLobby> ((TheLobby I) => I.IsCountingDown);
            screenSegmentStandard.AddInterpretter (playersNub);
            // The drop-down marks the entry equal to the current TeamSelectionMode as chosen. A
            // pick is routed through ServerCode_ChangeTeamSelectionRules rather than written
            // directly. It fades during a countdown like the sliders, but unlike them it has no
            // countdown guard of its own here.
            screenSegmentStandard.AddInterpretter (new DropDown<TheLobby, enumTeamSelectionMode> (this._focus,
                                                       this.DDM_TeamSelectionSelection, (TheLobby I,
                                                                                         enumTeamSelectionMode t) =>
                                                           MultiplayerManager.Instance.GameDetails.
                                                                              TeamSelectionMode == t,
                                                       (TheLobby I, enumTeamSelectionMode t) =>
                                                           I.ConnectionAndBasicInfoManager.
                                                             ServerCode_ChangeTeamSelectionRules (t))
                                                   { FadeOut = M.m<TheLobby> ((TheLobby I) => I.IsCountingDown) });
            base.CreateSpace (0);
            base.CreateHeader (HostLobby._locFile.Get ("Header_LaunchOptions", "Launch options"), (ToolTip)null,
                               InsertPosition.OnButtom);
            ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal =
                base.CreateStandardHorizontalSegment ();
            screenSegmentStandardHorizontal.SpaceBelow = 30f;
            // Launch button. Its label is produced by GetButtonText through a lambda, clicking it
            // toggles the countdown, and it fades while outgoing blueprint transfers are still in
            // progress.
            screenSegmentStandardHorizontal.AddInterpretter (new SubjectiveButton<TheLobby> (this._focus,
                                                                 M.m<TheLobby> ((TheLobby I) => this.GetButtonText (I)),
                                                                 (IVS<IToolTip, TheLobby>)null,
                                                                 (IVS<string, TheLobby>)null,
                                                                 delegate (TheLobby I)
                                                                 {
                                                                     I.StartOrStopCountDown ();
                                                                 })
                                                             { FadeOut = M.m<TheLobby> ((TheLobby I) => !BlueprintTransfer.Instance.Outgoing.FullyTransferred) });
            // This button's only action is closing the console window.
            screenSegmentStandardHorizontal.AddInterpretter (Button.Quick (
                                                                          HostLobby._locFile.Get ("Button_CloseServer",
                                                                                                  "<!Close server!>"),
                                                                          new ToolTip (
                                                                              HostLobby._locFile.Get (
                                                                                  "Button_CloseServer_Tip",
                                                                                  "Shut down the server"), 200f),
                                                                          delegate { base.Window.CloseWindow (); }));
        }

        /// <summary>
        /// Chooses the launch button label. Before a countdown it reports, in priority order,
        /// pending transfers, then overspent factions, then plain ready. During a countdown it
        /// shows the seconds left. The overspent case only changes the text; the button still
        /// toggles the countdown.
        /// </summary>
        private string GetButtonText (TheLobby I)
        {
            bool transfersPending = !BlueprintTransfer.Instance.Outgoing.FullyTransferred;
            // AI general factions are ignored. A player-controlled faction counts as overspent
            // when FractionalSpend is strictly above 1, so 1.05 trips it and exactly 1 does not.
            bool anyFactionOverspent = MultiplayerManager.Instance.GameDetails.Instance.Factions.Factions.Any (t =>
                                              t.eController != FactionController.AI_General &&
                                              this._focus.Resources.FractionalSpend (t, 0f) > 1f);
            // NeverSet means no countdown has started, which selects the idle labels.
            if (I.HostingCountdownStartedAt.NeverSet ())
            {
                if (transfersPending)
                {
                    return HostLobby._locFile.Get ("Button_TransfersToFinish",
                                                   "Waiting for transfers to finish");
                }
                if (anyFactionOverspent)
                {
                    return HostLobby._locFile.Get ("Button_StartGame",
                                                   "Start Game <color=cyan>[factions have overspent]</color>");
                }
                return HostLobby._locFile.Get ("Button_StartGame2", "Start Game!");
            }
            else
            {
                // Remaining time is CountDownTime minus the seconds since the countdown began,
                // e.g. 5 minus 1.6 gives 3.4 before Rounding.R0 is applied.
                return HostLobby._locFile.Format ("Button_CountingDown", "Starting in {0}s",
                                                  new object[]
                                                  {
                                                      Rounding.R0 (I.CountDownTime -
                                                                   I.HostingCountdownStartedAt.Since)
                                                  });
            }
        }

        /// <summary>
        /// Called while this screen is active, and does nothing unless a countdown is running.
        /// </summary>
        public override void LateUpdateWhenActive ()
        {
            if (this._focus.IsCountingDown)
            {
                // The launch threshold here is a fixed 5 seconds since the countdown began, not
                // CountDownTime. The start time is unset before StartGame, so later checks no
                // longer see a countdown start time.
                if (this._focus.HostingCountdownStartedAt.Since > 5f)
                {
                    this._focus.HostingCountdownStartedAt.Unset ();
                    this._focus.StartGame ();
                }
                // Posts the remaining seconds to chat as the server at most once per second,
                // restarting the interval each time it posts.
                if (this._announceTime.Since > 1f)
                {
                    this._announceTime.Now ();
                    ChatGUI.Instance.ForceNewPost (HostLobby._locFile.Get ("String_Server", "Server"),
                                                   HostLobby._locFile.Format ("String_GameStartingInSeconds",
                                                                              "<color=magenta>Game starting in {0} seconds</color>",
                                                                              new object[]
                                                                              {
                                                                                  Rounding.R0 (this._focus.CountDownTime -
                                                                                   this._focus.HostingCountdownStartedAt.
                                                                                   Since)
                                                                              }));
                }
                // These checks come after the start check, so they cannot cancel a launch in the
                // frame the threshold is passed. Otherwise, losing readiness or transfers
                // mid-countdown calls the same toggle the launch button uses, and skips the rest
                // of this frame's work.
                if (!MultiplayerManager.Instance.Players.AreWeReadyToBegin ())
                {
                    this._focus.StartOrStopCountDown ();
                    return;
                }
                if (!BlueprintTransfer.Instance.Outgoing.FullyTransferred)
                {
                    this._focus.StartOrStopCountDown ();
                    return;
                }
            }
        }

        /// <summary>
        /// Built in the constructor and reused by Build, so the drop-down items are created once
        /// per screen.
        /// </summary>
        private DropDownMenuAlt<enumTeamSelectionMode> DDM_TeamSelectionSelection = null;

        /// <summary>
        /// Time of the last chat announcement, compared against one second in LateUpdateWhenActive.
        /// </summary>
        private RealTime _announceTime = new RealTime ();
    }
}
