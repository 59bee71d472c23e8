/*
 * Builds and runs the multiplayer lobby screen for a TheLobby instance. It makes a tabbed main
 * window, a chat window and, on the server only, a host options window. Activating the screen
 * turns on the map and water and refreshes the save lists; deactivating it turns the map off. Each
 * active frame updates the window titles and terrain from the current instance and checks for
 * blueprint transfers. Every half second the server also sends the player list, match rules and
 * player details to clients. Closing the window makes a client leave the lobby and makes the host
 * shut down the server.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ui.Consoles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using System;
using System.Linq;
using System.Text;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.FromTheDepths.Multiplayer;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{    
    public class LobbyUi : ConsoleUi<TheLobby>
    {
        /// <summary>
        /// UpdateWhenActive resets this timer once its elapsed value passes 0.5, so the server's
        /// sync calls run at most about twice a second rather than every frame.
        /// </summary>
        private readonly GameTime _halfSecondTimer = new Core.Widgets.GameTime();

        /// <summary>
        /// Shared by every LobbyUi and loaded once by the static constructor. Each lookup below
        /// passes a key along with the English text for that key.
        /// </summary>
        public static ILocFile _locFile;

        static LobbyUi()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Multiplayer_MiscLobby");
        }

        public LobbyUi(TheLobby focus)
            : base(focus)
        {
            // Back-reference that lets TheLobby call into this screen to rebuild, deactivate,
            // handle escape or reactivate it.
            focus.Ui = this;
        }

        private ConsoleWindow _mainWindow;
        private ConsoleWindow _chatWindow;
        private ConsoleWindow _hostWindow;


        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The ??= means each window is created once and then reused on later rebuilds. The tab
            // set, by contrast, is replaced on every call.
            _mainWindow ??= NewWindow(Winodws.LobbyWindow, _locFile.Get("Window_Lobby", "Lobby"), WindowSizing.GetLhs());
            _mainWindow.DisplayTextPrompt = false;
            _mainWindow.DisplayStoreForLaterButton = false;
            // Only clients get a close button. OnBeforeWindowClose still handles the server case.
            _mainWindow.DisplayCloseButton = !Core.Net.IsServer;

            // Clients get no map tab; null is passed in its place.
            _mainWindow.SetMultipleTabs(new PlayerLobby(_mainWindow, _focus), Core.Net.IsServer ? new MapLobby(_mainWindow, _focus) : null, new VehicleLobby(_mainWindow, _focus), new StrategyLobby(_mainWindow, _focus), new RulesLobby(_mainWindow, _focus));

            _chatWindow ??= NewWindow(Winodws.LobbyChat, ChatGUI.Instance.GetSimpleTitle(), new ScaledRectangle(910f, 420f, 350f, 350f));
            _chatWindow.SetMultipleTabs(new ChatTab(_chatWindow, ChatGUI.Instance));
            _chatWindow.DisplayTextPrompt = false;
            _chatWindow.DisplayCloseButton = false;
            _chatWindow.DisplayStoreForLaterButton = false;
            
            // On clients _hostWindow stays null, which is why SetWindowNames checks it before use.
            if (Core.Net.IsServer)
            {
                _hostWindow ??= NewWindow(Winodws.LobbyHostOptions, _locFile.Get("Window_HostOptions", "Host options"), new ScaledRectangle(910f, 10f, 350f, 200f));
                _hostWindow.DisplayTextPrompt = false;
                _hostWindow.DisplayStoreForLaterButton = false;
                _hostWindow.DisplayCloseButton = false;
                _hostWindow.SetMultipleTabs(new HostLobby(_hostWindow, _focus));
            }
            
            // Only the main window is returned. The chat and host windows exist as a side effect
            // of NewWindow.
            return _mainWindow;
        }

        public override bool OnBeforeWindowClose()
        {
            if (Core.Net.IsClient)
            {
                _focus.LeaveLobby();
            }
            else if (Core.Net.IsServer)
            {
                _focus.CloseServer();
            }

            // Returns true whichever branch ran, including when the node is neither client nor
            // server and no action is taken.
            return true;
        }

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            MapSingleton.GetSingleton().Disable();
        }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.DisallowMouseControl = true;
            GuiSettings.AllowChat = true;
        }

        public override void OnActivateGui()
        {
            MapSingleton.GetSingleton().Enable();
            MapSingleton.GetSingleton().EnableWater();

            MapConstants.UpdatePosition();

            // The map is enabled and positioned, and the save lists are refreshed through
            // Configure, before base activation runs.
            _focus.Configure();
            
            base.OnActivateGui();
        }
        
        public override void UpdateWhenActive(ITimeStep t)
        {
            base.UpdateWhenActive(t);

            // This can be null until game details arrive. In that case the titles and terrain keep
            // their previous state.
            InstanceSpecification instanceSpecification = MultiplayerManager.Instance.GameDetails.Instance;

            if (instanceSpecification != null)
            {
                SetWindowNames(instanceSpecification);
           
                // Adventure instances hide the terrain; every other instance type shows it.
                if (instanceSpecification.Header.IsAdventure)
                {
                    MapSingleton.GetSingleton().DisableTerrain();
                }
                else
                {
                    MapSingleton.GetSingleton().EnableTerrain();
                }
            }
                

            // This check runs every frame on both client and server, outside the half-second gate.
            _focus.Commands.CheckForTransferBlueprint();

            if (_halfSecondTimer.Since > 0.5f)
            {
                _halfSecondTimer.Now();

                if (Core.Net.IsServer)
                {
                    _focus.ConnectionAndBasicInfoManager.UpdatePlayerListIfNeeded();
                    _focus.ConnectionAndBasicInfoManager.SendPlayersTheMatchRulesIfNeccessary();
                    _focus.ConnectionAndBasicInfoManager.SendPlayerDetailsToClientsIfNeccessary();
                }
            }
        }

        /// <summary>
        /// Builds the title as the planet name, then an instance-specific part, then the faction
        /// name. For example, an unloaded campaign named X produces "&lt;planet&gt; |
        /// &lt;b&gt;X&lt;/b&gt; &lt;i&gt;(new campaign)&lt;/i&gt;" before the faction suffix. When
        /// a faction is known, the title is coloured with it.
        /// </summary>
        private void SetWindowNames(InstanceSpecification I)
        {
            StringBuilder StringforWindow = new StringBuilder($"{Planet.i.File.Header.Name} ");

            if (I.Header.Type == InstanceType.Campaign)
            {
                if (_focus.ConnectionAndBasicInfoManager.LoadedMap.IsLoaded())
                {
                    StringforWindow.Append(_locFile.Format("String_LoadedCampaign", "| <b>{0}</b> <i>(loaded campaign)</i>", I.Header.Name));
                }
                else
                {
                    StringforWindow.Append(_locFile.Format("String_NewCampaign", "| <b>{0}</b> <i>(new campaign)</i>", I.Header.Name));
                }
            }
            else if (I.Header.Type == InstanceType.Multiplayer)
            {
                StringforWindow.Append(_locFile.Format("String_MultiplayerMap", "| <b>{0}</b> <i>(multiplayer map)</i>", I.Header.Name));
            }
            else if (I.Header.Type == InstanceType.Adventure)
            {

                if (_focus.ConnectionAndBasicInfoManager.LoadedMap.IsLoaded())
                {
                    StringforWindow.Append(_locFile.Get("String_LoadedAdventure", "| <b>(loaded adventure)</b>"));
                }
                else
                {
                    StringforWindow.Append(_locFile.Get("String_NewAdventure", "| <b>(new adventure)</b>"));
                }

                // The slot number is taken from Header.Id.Id. The chosen map name is extracted
                // from the English form of the header name.
                StringforWindow.Append(_locFile.Format("String_Slot", " <i>[slot {0}]</i>", I.Header.Id.Id));

                string name = AdventureNaming.GetTheNameFromTheFullString(I.Header.Name.ScrapableEnglish);

                StringforWindow.Append(_locFile.Format("String_ChosenMapName", " (<b>{0}</b>)", name));

                // The ID part is appended only when the name holds a special map code that
                // converts to a GUID. The GUID is passed through ShortenString(8).
                if (AdventureNaming.SpecialMapCodeToGuidString(I.Header.Name.ScrapableEnglish, out var guid))
                {
                    StringforWindow.Append(_locFile.Format("String_ID", " <i>[ID {0}...]</i>", guid.ToString().ShortenString(8)));
                }

            }


            var CD = MultiplayerManager.Instance.Players.GetMyClientData();

            if (CD != null)
            {
                var FSF = CD.TeamInfo.FactionId.FactionSpec();

                // Without a faction spec, only the main title is set, uncoloured. The chat and
                // host windows keep their previous names and tints.
                if (FSF != null)
                {
                    StringforWindow.Append($" | {FSF.Name}");

                    _mainWindow.HeaderTint = FSF.ContrastingColor;
                    _mainWindow.Name = StringforWindow.ToString().ColorThisString(FSF.Color);

                    _chatWindow.HeaderTint = FSF.ContrastingColor;
                    _chatWindow.Name = ChatGUI.Instance.GetSimpleTitle().ColorThisString(FSF.Color);
                    
                    if (_hostWindow != null)
                    {
                        _hostWindow.Name = _locFile.Get("String_HostOptions", "Host options").ColorThisString(FSF.Color);
                        _hostWindow.HeaderTint = FSF.ContrastingColor;
                    }


                }
                else
                {
                    _mainWindow.Name = StringforWindow.ToString();
                }
            }
            else
            {
                _mainWindow.Name = StringforWindow.ToString();
            }
        }
    }
}
