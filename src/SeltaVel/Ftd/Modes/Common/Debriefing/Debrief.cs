/*
 * Builds the end-of-mission debrief. The constructor finds the leaderboard for the played instance
 * and reads win or loss from the persisted progress. On a win it either posts the factored score
 * or shows a popup saying why no score was posted. The public methods are the actions the debrief
 * screen offers: continue, restart, retry with an edited loadout, go to the next mission, return
 * to the lobby or drop to the main menu. Ui has to be assigned before Continue is called, because
 * Continue deactivates it.
 */
using System;
using System.IO;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Modes.Missions;
using SeltaVel.Ftd.Modes.Missions.UI.New;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using Random = System.Random;

namespace SeltaVel.Ftd.Modes.Common.Debriefing
{
    public class Debrief
    {
        /// <summary>
        /// Static, so one localisation file serves every debrief; it supplies the popup titles and
        /// tips, with the English text given as fallbacks.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Common_StoryMissionDebrief");

        /// <summary>
        /// Supplies the instance header, the persisted progress and the factored score that the
        /// constructor reads.
        /// </summary>
        public InstanceWrapper _p;
        public ConditionHeader _h;
        /// <summary>
        /// Set once in the constructor to either Win or Loose, so WeWon and WeLost are always
        /// opposites.
        /// </summary>
        WinLoose _winLose;

        public DebriefUi Ui;

        public LeaderboardInfo leaderboard;

        public Debrief(InstanceWrapper performance, ConditionHeader header)
        {
            _p = performance;
            _h = header;

            // Campaign boards match on the identifier's first word plus the campaign difficulty,
            // so one campaign keeps a separate board per difficulty. Other instances need the full
            // identifier to equal the header Guid. If nothing matches, leaderboard stays null and
            // a win then posts nothing and shows no popup.
            if (_p.Instance.Header.IsAnyCampaign)
            {
                leaderboard = LeaderboardList.Instance.GetLeaderboard(t =>
                    t.LeaderboardIdentifierFirstWord == _p.Instance.Header.Guid.ToString() &&
                    t.CampaignDifficulty == _p.Instance.Header.CampaignHeader.Difficulty);
            }
            else
            {
                leaderboard =
                    LeaderboardList.Instance.GetLeaderboard(
                        t => t.LeaderboardIdentifier == _p.Instance.Header.Guid.ToString());
            }

            string readableChecksum;

            // Only an exact Win counts as a win; every other WinLose value ends up as Loose.
            if (_p.Persistence.CurrentProgress.WinLose == WinLoose.Win)
            {
                _winLose = WinLoose.Win;

                if (_p.Instance.Header.IsAnyCampaign)
                {
                    AdvLogger.LogInfo($"Our difficulty was {InstanceSpecification.i.Header.CampaignHeader.Difficulty}");
                }

                if (leaderboard != null)
                {
                    // The gates run in order: leaderboard opt-out, planet file verification,
                    // checksum error on a spawned vehicle, then config overrides. The first gate
                    // that fails shows its own popup, and the score is posted only when all four
                    // pass.
                    if (!GameProgression.Instance.OptOutOfLeaderboardInThisInstance)
                    {
                        // Verify checks the streaming worlds directory; a false result is reported
                        // to the player as local changes to the planet.
                        if (new NeterVerification(new DirectoryInfo(Constants.Get.PermanentPaths.StreamingWorldsDir()
                                .ToString())).Verify(
                            out readableChecksum))
                        {
                            if (!GameProgression.Instance.ChecksumErrorRecordedInThisInstance)
                            {
                                if (ProfileManager.Instance
                                    .GetModule<MGameConfig>()
                                    .Options.AnythingBeingOverriden())
                                {
                                    GuiPopUp.Instance.Add(new PopupInfo(
                                        _locFile.Get("Popup_ScoreNotPosted", "Score not posted"),
                                        _locFile.Get("Popup_ScoreNotPosted_Tip",
                                            "Your game configuration settings are overriding the planet default settings and as such no score will be posted. Revert to defaults in the options menu to compete on the scoreboard.")));
                                }
                                else
                                {
                                    // The factored score is rounded to the nearest whole number
                                    // before posting, so 1234.6 posts as 1235.
                                    leaderboard.PostAScore(Mathf.RoundToInt(_p.GetScoreAfterFactoring()));
                                }
                            }
                            else
                            {
                                GuiPopUp.Instance.Add(new PopupInfo(
                                    _locFile.Get("Popup_ScoreNotPosted", "Score not posted"),
                                    _locFile.Get("Popup_ScoreNotPosted_Tip2",
                                        "One of the vehicles spawned in this mission had a checksum error so the score will not be posted to the steam leaderboard")));
                            }
                        }
                        else
                        {
                            GuiPopUp.Instance.Add(new PopupInfo(
                                _locFile.Get("Popup_ScoreNotPosted", "Score not posted"),
                                _locFile.Get("Popup_ScoreNotPosted_Tip3",
                                    "The planet appears to have local changes so no score posted for this play through")));
                        }
                    }
                    else
                    {
                        GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_ScoreNotPosted", "Score not posted"),
                            _locFile.Get("Popup_ScoreNotPosted_Tip4",
                                "You opted out of the leaderboard, so no score posted for this play through")));
                    }
                }
            }
            else
            {
                _winLose = WinLoose.Loose;
            }
        }

        public bool WeWon => _winLose == WinLoose.Win;
        public bool WeLost => _winLose == WinLoose.Loose;

        public void Continue()
        {
            // Every peer closes its debrief screen here, but only the server queues the
            // ContinueMission RPC.
            Ui.DeactivateGui();

            if (Net.IsServer)
            {
                Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.ContinueMission(n)));
            }
        }

        public void RestartMission()
        {
            // Restarts through a story mission change sequence built from the current header's
            // golden reference.
            ModeChanger.Instance.InitiateChangeSequence(new StoryMissionChangeSequence(InstanceSpecification.i.Header.RetrieveGoldenReference()));
        }

        public void ClientDropOut()
        {
            // Disconnects first, then switches to the main menu.
            MultiplayerManager.Instance.Disconnect();
            ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence());
        }

        public void DisconnectedReturnToMainMenu()
        {
            // Same mode change as ClientDropOut, but without the disconnect call.
            ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence());
        }

        public void ReturnToLobby()
        {
            TheLobby.ReturnToLobby();
        }

        public void EditLoadoutAndRetryMission()
        {
            // Reopens the mission screen on the same instance id with Continue intent, so the
            // loadout can be edited before retrying.
            new MissionUi(new Mission(InstanceSpecification.i.Header.Id, MissionInMind.Continue)).ActivateGui();
        }

        public void NextMission()
        {
            // Looks for the mission in the same faction whose MissionIndex is one higher; from
            // index 3 it searches for 4. If none exists, a default Mission is opened instead.
            ObjectId ourFaction = InstanceSpecification.i.Header.MissionHeader.FactionId;
            int ourIndex = InstanceSpecification.i.Header.MissionHeader.MissionIndex;

            var new_mission =
                Planet.i.Missions.Instances.FirstOrDefault(i =>
                    i.Header.MissionHeader.FactionId == ourFaction &&
                    i.Header.MissionHeader.MissionIndex == ourIndex + 1);

            if (new_mission != null)
            {
                new MissionUi(new Mission(new_mission.Header.Id, MissionInMind.New)).ActivateGui();
            }
            else
            {
                new MissionUi(new Mission()).ActivateGui();
            }
        }

        public void ClientWait()
        {
        }
    }
}
