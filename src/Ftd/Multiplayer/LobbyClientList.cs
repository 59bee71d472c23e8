/*
 * Draws the connected clients with Unity's immediate-mode GUI. Each client gets a faction-coloured
 * button with its name, ping, faction and optional extra status, and the faction emblem is drawn
 * over the button. In a lobby, a left click selects or deselects a client. On the host, a right
 * click kicks a client. Team dropdowns appear depending on the team selection mode, whether this
 * machine is host or client, and which client is selected. The scroll position is static, so every
 * call shares it.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using Ftd.Planets.Factions.Players;
using UnityEngine;
using Core = SeltaVel.Core;
using FromTheDepths = SeltaVel.FromTheDepths;
using Localisation = SeltaVel.Localisation;

namespace Ftd.Multiplayer
{
    public class LobbyClientList
    {
        public static ILocFile _locFile;

        static LobbyClientList()
        {
            // The static constructor loads the localisation file once, before any list is drawn.
            _locFile = Localisation.Loc.GetFile("Multiplayer_LobbyClientList");
        }

        /// <summary>
        /// Shared by every call to ShowList, so each place that draws the list uses the same scroll
        /// offset.
        /// </summary>
        private static Vector2 _scroll;

        /// <summary>
        /// lobby may be null. In that case clicks cannot select anyone and no team menus are drawn,
        /// and kicking is not held back by a countdown.
        /// </summary>
        public static void ShowList(TheLobby lobby, bool useScrollView = true)
        {
            var soGui = FromTheDepths.Game.LazyLoader.GameLobbyGui.Get();
            var cds = MultiplayerManager.Instance.Players.ClientData;

            if (useScrollView)
                _scroll = GUILayout.BeginScrollView(_scroll, soGui.STYLE_ScrollView, GUILayout.MinHeight(Screen.height * 0.2f));

            var teamSelectionMode = MultiplayerManager.Instance.GameDetails.TeamSelectionMode;

            for (int i = 0; i < cds.Length; i++)
            {
                ClientData cd = cds[i];
                // Empty slots in the ClientData array are skipped.
                if (cd == null) continue;

                bool cdIsSelected = cd == lobby?.SelectedClient;
                FactionSpecificationFaction fsp = cd.TeamInfo.FactionId.FactionSpec();
                Color textColor = fsp.Color;

                //Player
                string str = Core.Help.Strings.ColorThisString($"{cd.DisplayNameWithPing()}\n{cd.TeamInfo.GetFactionString()}", textColor);
                if (cd.RuntimeInfo.PS != null)
                    str += "\n" + cd.RuntimeInfo.PS.GetNetString().ColorThisString(textColor);

                // Only the host can kick, it can never kick its own entry, and it cannot kick
                // while the lobby is counting down.
                bool kickable = Net.IsServer && !cd.IsMe && (lobby == null || !lobby.IsCountingDown);

                GUI.backgroundColor = fsp.ContrastingColor;
                // The tooltip text "pp" followed by the row index tags this button, so the
                // GUI.tooltip check below can tell which row the mouse is over.
                if (GUILayout.Button(new GUIContent(str, "pp" + i), cdIsSelected ? soGui.STYLE_ClientButtonSelected : soGui.STYLE_ClientButton))
                {
                    // A left click toggles selection, so clicking the client that is already
                    // selected clears the selection. A right click kicks only when kickable is
                    // true.
                    if (Event.current.button == 0 && lobby != null)
                        lobby.SelectedClient = cdIsSelected ? null : cd;
                    else if (Event.current.button == 1)
                    {
                        if (kickable)
                            Kick(cd);
                    }
                }

                if (kickable && GUI.tooltip == "pp" + i)
                    TipDisplayer.Instance.SetTip(new ToolTip(_locFile.Get("Tip_RightClick", $"<color=red>Right click to KICK the player</color>"), 200));




                // Narrows the rectangle of the button just drawn to its left 60 pixels and draws
                // the faction emblem there.
                Rect lastRect = GUILayoutUtility.GetLastRect();
                lastRect.width = 60;
                GUI.DrawTexture(lastRect, fsp.Art.OverridenEmblemSmall, ScaleMode.ScaleToFit);
                // Restores the white background so the next GUI elements are not tinted with the
                // faction colour.
                GUI.backgroundColor = Color.white;


                if (lobby != null && !lobby.IsCountingDown)
                {
                    // In Client or Hierarchical mode, a client gets a dropdown on its own row
                    // only. Choosing a team sets the local preference and sends it through the
                    // lobby's connection manager.
                    if (teamSelectionMode == enumTeamSelectionMode.Client || teamSelectionMode == enumTeamSelectionMode.Hierarchical)
                    {
                        if (Net.IsClient && cd.IsMe)
                        {
                            MultiplayerManager.Instance.Teams.GetTeamSelectDropDownMenu().List(
                                t => t == cd.TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification,
                                t =>
                                {
                                    cd.TeamInfo.ClientPreferedTeamIndexInPlayableInstanceSpecification = t;
                                    lobby.ConnectionAndBasicInfoManager.ClientCode_ChangeTeamPreference(t);
                                });
                        }
                    }

                    // The host gets a dropdown on its own row when nobody is selected or when it
                    // has selected itself, unless the mode is the default enum value. Either
                    // dropdown writes the choice through ServerCode_ChangeHostTeamPreference.
                    if (Net.IsServer && cd.IsMe && (lobby.SelectedClient == null || lobby.SelectedClient == cd))
                    {
                        if (teamSelectionMode != default(enumTeamSelectionMode))
                        {
                            MultiplayerManager.Instance.Teams.GetTeamSelectDropDownMenu().List(
                                                                                t => t == cd.TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification,
                                                                                t => { lobby.ConnectionAndBasicInfoManager.ServerCode_ChangeHostTeamPreference(cd, t); });
                        }
                    }
                    else if (Net.IsServer && !cd.IsMe && lobby.SelectedClient == cd)
                    {
                        if (teamSelectionMode == enumTeamSelectionMode.Host || teamSelectionMode == enumTeamSelectionMode.Hierarchical)
                        {
                            MultiplayerManager.Instance.Teams.GetTeamSelectDropDownMenu().List(
                                                                                t => t == cd.TeamInfo.HostAssignedTeamIndexInPlayableInstanceSpecification,
                                                                                t => { lobby.ConnectionAndBasicInfoManager.ServerCode_ChangeHostTeamPreference(cd, t); });
                        }
                    }
                }
            }
            if (useScrollView)
                GUILayout.EndScrollView();
        }

        public static void Kick(ClientData selectedClient)
        {
            // Unity's legacy Network call drops the client, and the true argument sends it a
            // disconnection notice. A beep then confirms the kick.
            Network.CloseConnection(selectedClient.NetworkPlayer, true);
            GUISoundManager.GetSingleton().PlayBeep();
        }
    }
}
