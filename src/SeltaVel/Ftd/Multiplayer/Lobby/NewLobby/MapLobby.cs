/*
 * Builds the host's map-selection tab of a multiplayer lobby. Visible multiplayer maps and visible
 * campaigns that save only out of combat are listed as toggles. A campaign-save loader shows when
 * the currently chosen instance saves out of combat, and adventure buttons appear when the planet
 * allows adventures. Choosing a map sends a map change through the lobby's connection manager, and
 * choosing a campaign opens a campaign edit UI. Every action first checks the lobby's countdown
 * flag, and the controls fade during a countdown, so nothing can be picked once a launch countdown
 * has started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Examples.CampaignLaunching;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class MapLobby : SuperScreen<TheLobby>
    {
        /// <summary>
        /// Static, so every MapLobby shares one localisation file; each Get call passes an English
        /// fallback alongside its key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Multiplayer_GameLobbyGUI_MainInterface_Server");

        public CampaignSaveInfoHolder GameSaves = null;


        public MapLobby(ConsoleWindow window, TheLobby focus) : base(window, focus)
        {
            // Sets the label and tooltip shown for this screen.
            Name = new Content(_locFile.Get("Area_MapSelect", "Map Select"), new ToolTip("Pick the map, campaign or adventure you want to start/load"));
        }

        public override void LateUpdateWhenActive()
        {
            TabHelp.NormalUpdate();
        }

        /// <summary>
        /// Adds one toggle per entry of maps to mapsSegment; an empty list adds nothing. A toggle
        /// reads as on when the current game's instance id matches the entry's header id, so the
        /// active map is highlighted. Switching a toggle on calls onSelect, and switching it off
        /// does nothing.
        /// </summary>
        private void DisplayCollectionOfMaps(ScreenSegmentTable mapsSegment, List<InstanceSpecification> maps, Action<InstanceSpecification> onSelect)
        {
            for (int i = 0; i < maps.Count; i++)
            {
                InstanceSpecification map = maps[i];
                // The tooltip is the header summary cut to at most 256 characters by
                // Aux.LimitLength.
                SubjectiveToggle<InstanceSpecification> subjectiveToggle = mapsSegment.AddInterpretter(new SubjectiveToggle<InstanceSpecification>(map, M.mEvalOnce((InstanceSpecification I) => I.Header.Name.ToString()), M.mEvalOnce((InstanceSpecification I) => (IToolTip)new ToolTip(Aux.LimitLength(I.Header.Summary.ToString(), 256))),
                    delegate (InstanceSpecification I, bool b)
                    {
                        if (b)
                        {
                            // The handler gets the result of DeepCopy rather than the entry held
                            // in the planet's list.
                            onSelect(I.DeepCopy());
                        }
                    },
                    null,
                    (InstanceSpecification I) => MultiplayerManager.Instance.GameDetails.InstanceId == I.Header.Id.Id));
                // The toggle fades while the lobby is counting down, matching the countdown checks
                // in the selection handlers.
                subjectiveToggle.FadeOut = M.m((Func<InstanceSpecification, bool>)((InstanceSpecification I) => _focus.IsCountingDown));
            }
        }
        public override void Build()
        {
            // Only instances whose status is Visible are offered.
            List<InstanceSpecification> visibleInstances = Planet.i.MultiplayerMaps.Instances.Where((InstanceSpecification t) => t.Header.Status == InstanceStatus.Visible).ToList();
            ScreenSegmentHeader mapsHeader;
            ScreenSegmentTable mapsTable;
            // The header and table are created only when at least one map passes the filter, so
            // the section disappears entirely when none do.
            if (visibleInstances.Count > 0)
            {
                mapsHeader = CreateHeader(_locFile.Get("Header_MultiplayerMaps", "Multiplayer maps"), new ToolTip(_locFile.Get("Header_MultiplayerMaps_Tip", "Browse the multiplayer maps of the planet")));
                mapsTable = CreateTableSegment(2, 40);
                mapsTable.SpaceBelow = 30;
                DisplayCollectionOfMaps(mapsTable, visibleInstances, OnSelectNormalMap);
            }
            // Reuses the same list for campaigns, which must also use the NotInCombat saving
            // option to be listed.
            visibleInstances = Planet.i.Campaigns.Instances.Where((InstanceSpecification t) => t.Header.Status == InstanceStatus.Visible && t.Header.CommonSettings.SavingOptions == SavingOptions.NotInCombat).ToList();
            ScreenSegmentHeader campaignHeader;
            ScreenSegmentStandard campaignIntroSegment;
            ScreenSegmentTable campaignsTable;
            if (visibleInstances.Count > 0)
            {
                campaignHeader = CreateHeader(_locFile.Get("Header_Campaigns", "Campaigns"), new ToolTip(_locFile.Get("Header_Campaigns_Tip", "Browse the campaigns of the planet, you can play these cooperatively.")));
                campaignIntroSegment = CreateStandardSegment();
                campaignIntroSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_LoadACampaignFirstPick", "Start a new campaign. To <<load a campaign>> first pick the campaign, then the load option will appear")));
                campaignsTable = CreateTableSegment(2, 40);
                campaignsTable.SpaceBelow = 30;
                DisplayCollectionOfMaps(campaignsTable, visibleInstances, OnSelectCampaignMap);
            }
            ScreenSegmentHeader savesHeader = CreateHeader(_locFile.Get("Header_CampaignSaves", "Campaign saves"), new ToolTip(_locFile.Get("Header_CampaignSaves_Tip", "Load a campaign save")));
            ScreenSegmentStandard savesSegment = CreateStandardSegment();
            // The header and segment are always built, but they only display while the instance
            // chosen for the game uses NotInCombat saving, so they can appear or vanish as the
            // selection changes.
            savesHeader.SetConditionalDisplay(() => MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.SavingOptions == SavingOptions.NotInCombat);
            savesSegment.SetConditionalDisplay(() => MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.SavingOptions == SavingOptions.NotInCombat);
            savesSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            SubjectiveButton<TheLobby> loadSaveButton = savesSegment.AddInterpretter(SubjectiveButton<TheLobby>.Quick(_focus, _locFile.Get("Button_LoadASave", "Load a save"), null, delegate (TheLobby I)
            {
                if (!I.IsCountingDown)
                {
                    // The load UI is limited to saves of the currently chosen instance, so a save
                    // from another campaign can't be loaded here.
                    GuiAbstractBase loadUi = new MultiplayerCampaignLoadUi(I.CampaignSaves, I);
                    ((MultiplayerCampaignLoadUi)loadUi).OnlyShowForThisInstance = MultiplayerManager.Instance.GameDetails.Instance.Header.Id.Id;
                    loadUi.ActivateGui();
                }
            }));
            loadSaveButton.FadeOut = M.m((TheLobby I) => I.IsCountingDown);
            // The adventure section reuses the campaign header and intro variables; it adds a New
            // and a Load button side by side.
            if (Planet.i.File.Header.AllowAdventures)
            {
                campaignHeader = CreateHeader(_locFile.Get("Header_Adventure", "Adventure"), new ToolTip(_locFile.Get("Header_Adventure_Tip", "Launch a co-op adventure")));
                campaignIntroSegment = CreateStandardSegment();
                campaignIntroSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ExistingOne", "Start a fresh adventure mode play-through, or load an existing one.")));
                ScreenSegmentStandardHorizontal adventureButtonSegment = CreateStandardHorizontalSegment();
                SubjectiveButton<TheLobby> newAdventureButton = adventureButtonSegment.AddInterpretter(SubjectiveButton<TheLobby>.Quick(_focus, _locFile.Get("Button_NewAdventure", "New adventure"), new ToolTip(_locFile.Get("Button_NewAdventure_Tip", "Create a new adventure")), delegate (TheLobby I)
                {
                    if (!I.IsCountingDown)
                    {
                        // Opens a text-input popup whose callback receives the typed name and a
                        // confirmation flag.
                        GuiPopUp.Instance.Add(new PopupTextInput(_locFile.Get("Popup_NewAdventure", "New adventure!"), _locFile.Get("Popup_NameAdventure", "Name your adventure"), _locFile.Get("Popup_FirstAdventure", "My multiplayer adventure"), _locFile.Get("Popup_AdventureName", "Adventure name:"),
                            delegate (string s, bool b)
                            {
                                // The countdown is checked again because the popup can be
                                // confirmed after a countdown has begun.
                                if (b && !I.IsCountingDown)
                                {
                                    // Leading and trailing spaces are removed before the name is
                                    // sent to the server code.
                                    s = s.Trim();
                                    I.ConnectionAndBasicInfoManager.ServerCode_NewAdventure(s);
                                }
                            })
                        {
                            // Limits the adventure name to 32 characters.
                            CharacterCount = 32
                        });
                    }
                }));
                newAdventureButton.FadeOut = M.m((TheLobby I) => I.IsCountingDown);
                SubjectiveButton<TheLobby> loadAdventureButton = adventureButtonSegment.AddInterpretter(SubjectiveButton<TheLobby>.Quick(_focus, _locFile.Get("Button_LoadAdventure", "Load adventure"), new ToolTip(_locFile.Get("Button_LoadAdventure_Tip", "Load a previous adventure")), delegate (TheLobby I)
                {
                    if (!I.IsCountingDown)
                    {
                        // Offers the lobby's adventure saves in a separate load UI.
                        new MultiplayerAdventureLoadUi(_focus.AdventureSaves, _focus).ActivateGui();
                    }
                }));
                loadAdventureButton.FadeOut = M.m((TheLobby I) => I.IsCountingDown);
            }
        }
        /// <summary>
        /// Handles a campaign toggle being switched on. Instead of changing the map at once, it
        /// opens an edit UI for the chosen campaign on the current planet.
        /// </summary>
        private void OnSelectCampaignMap(InstanceSpecification campaignInstance)
        {
            if (!_focus.IsCountingDown)
            {
                new CampaignEditUi(new MultiplayerCampaignEdit(Planet.i, campaignInstance, false, _focus)).ActivateGui();
            }
        }
        /// <summary>
        /// Handles a multiplayer-map toggle being switched on by reporting the new map as a fresh
        /// start (PostLoadInitiateType.New), unless a countdown is running.
        /// </summary>
        private void OnSelectNormalMap(InstanceSpecification I)
        {
            if (!_focus.IsCountingDown)
            {
                _focus.ConnectionAndBasicInfoManager.ServerCode_MapChanged(I, PostLoadInitiateType.New);
            }
        }
    }
}
