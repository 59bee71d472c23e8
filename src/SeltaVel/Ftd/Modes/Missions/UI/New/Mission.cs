/*
 * Drives the story-mission window. Mission keeps the chosen mission from the planet's mission
 * list, together with its persistent setup and the first active player faction. MissionUi sets
 * itself as Mission.Ui when it is built, so each MissionChanged can rebuild the screens and jump
 * to the description tab. SelectorTab lists, for each faction with visible missions, that
 * faction's missions in index order. Missions are selectable up to and including the first one not
 * yet completed, and later ones show as locked.
 */
using System;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.Missions.UI.New
{
    public class Mission
    {
        /// <summary>
        /// This is read through the selected mission's header, so it follows whichever mission
        /// MissionChanged last stored.
        /// </summary>
        public ObjectId FactionId => SelectedMission.Header.MissionHeader.FactionId;

        public InstanceSpecification SelectedMission { get; private set; }
        public InstanceWrapper Wrapper { get; private set; }
        public InstanceFaction OurFaction = null;

        public MissionInMind MissionInMind = MissionInMind.None;

        public MissionUi Ui { get; set; }

        /// <summary>
        /// If no mission has this id, the first visible mission is used instead.
        /// </summary>
        public Mission(ObjectId missionId, MissionInMind inMind = MissionInMind.Continue)
        {
            MissionInMind = inMind;

            var f = Planet.i.Missions.Instances.FirstOrDefault(t => t.Header.Id == missionId) ?? GetFirstMission();


            MissionChanged(f);
        }

        /// <summary>
        /// MissionInMind stays None here, so BuildInterface opens on the window's default tab.
        /// </summary>
        public Mission()
        {
            var f = GetFirstMission();


            MissionChanged(f);
        }

        private InstanceSpecification GetFirstMission()
        {
            return Planet.i.Missions.Instances.FirstOrDefault(t => t.Header.Status == InstanceStatus.Visible);
        }

        /// <summary>
        /// This is true when at least one visible mission belongs to the faction.
        /// </summary>
        public bool FactionHasMissions(ObjectId faction)
        {
            return Planet.i.Missions.Instances.FirstOrDefault(t => t.Header.MissionHeader.FactionId == faction && t.Header.Status == InstanceStatus.Visible) != null;
        }

        /// <summary>
        /// Only a real change reloads the wrapper and faction and rebuilds the screens. Picking the
        /// same mission again still moves to the description tab.
        /// </summary>
        public void MissionChanged(InstanceSpecification instanceSpecification)
        {
            if (SelectedMission != instanceSpecification)
            {
                SelectedMission = instanceSpecification;
                Wrapper = Planet.i.InstancePersistenceStorage.GetPeristentInfoWithSpec(instanceSpecification.Header.Id, InstanceType.Mission);
                // Passing false to GetFirstActivePlayerFaction sets which faction this mission
                // treats as the player's own.
                OurFaction = SelectedMission.GetFirstActivePlayerFaction(false);

                Ui?.TriggerScreenRebuild();
            }
            Ui?.MoveToDescriptionTab();
        }
    }

    public class MissionUi : ConsoleUi<Mission>
    {
        private LeaderboardTabSubject _leaderboardSubject = new LeaderboardTabSubject();


        public MissionUi(Mission mission) : base(mission)
        {
            // This back-reference lets Mission trigger rebuilds and tab changes on this window.
            mission.Ui = this;
        }

        public override void OnActivateGui()
        {
            base.OnActivateGui();

            foreach (var force in _focus.Wrapper.Persistence.ForceUsageList)
                force.GetResourceCost(true);
        }

        public override void LateUpdateWhenActive()
        {
            base.LateUpdateWhenActive();

            // The leaderboard is refetched every late update, matched by the mission's GUID as a
            // string, so it follows selection changes.
            if (_focus.SelectedMission != null)
                _leaderboardSubject.SetBoard(LeaderboardList.Instance.GetLeaderboard(t => t.LeaderboardIdentifier == _focus.SelectedMission.Header.Guid.ToString()));
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Missions"), WindowSizing.GetLhsPlusMore(300));

            window.DisplayStoreForLaterButton = false;
            window.DisplayTextPrompt = false;

            // The tab order fixes the screen indices used elsewhere: 0 selector, 1 description, 2
            // loadout, and 3 leaderboard, which is null when Steam is not initialised.
            window.SetMultipleTabs(new SelectorTab(window, _focus),
                new DescriptionTab(window, _focus),
                new LoadoutTab(window, _focus),
                SteamWrapper.Initialized ? new LeaderboardTab(window, _leaderboardSubject, HeadingType.LeaderboardOnly) : null) ;

            // Continue opens the loadout tab, New opens the description tab, and None keeps the
            // default.
            if (_focus.MissionInMind == MissionInMind.Continue)
                window.Screen = window.AllScreens[2];
            else if (_focus.MissionInMind == MissionInMind.New)
                window.Screen = window.AllScreens[1];

            return window;
        }

        public override void OnGui()
        {
            base.OnGui();

            DisplayArt();
        }
        static MissionUi()
        {
            _locFile = Localisation.Loc.GetFile("Missions_MissionUI");
        }

        public static ILocFile _locFile;

        private void DisplayArt()
        {
            var faction = Planets.Factions.FactionSpecifications.i.GetFaction(_focus.FactionId);
            if (faction != null)
            {
                // The emblem is a square half the smaller screen side, using integer division; for
                // example, 1920×1080 gives min(960, 540) = 540.
                var size = Mathf.Min(UnityEngine.Screen.width / 2, UnityEngine.Screen.height/2);
                GUI.DrawTexture(SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.GetRect(SeltaVel.Ui.Consoles.Styles.RectPosition.MiddleMiddleLow, size, size), faction.Art.EmblemLarge);
            }
        }

        /// <summary>
        /// Index 1 is the description tab because of the order passed to SetMultipleTabs.
        /// </summary>
        public void MoveToDescriptionTab()
        {
            Windows[0].Screen = Windows[0].AllScreens[1];
        }

        /// <summary>
        /// Index 2 is the loadout tab for the same reason.
        /// </summary>
        public void MoveToLoadoutTab()
        {
            Windows[0].Screen = Windows[0].AllScreens[2];
        }
    }

    public class SelectorTab : SuperScreen<Mission>
    {
        public static ILocFile _locFile;

        static SelectorTab()
        {
            _locFile = Localisation.Loc.GetFile("Missions_SelectorTab");
        }

        public SelectorTab(ConsoleWindow window, Mission focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Section_MissionSelect", "Mission select"), new ToolTip(_locFile.Get("Section_MissionSelect_Tip", "Pick a mission"), 200));
        }

        public override void Build()
        {
            // Factions with no visible missions get no header, text or table.
            foreach (var faction in Planets.Factions.FactionSpecifications.i.Factions)
            {
                if (_focus.FactionHasMissions(faction.Id))
                {
                    CreateHeader(faction.Name);
                    var segment = CreateStandardSegment();
                    segment.AddInterpretter(StringDisplay.Quick($"{faction.StoryMissionArcDescription.ToString()}"));
                    
                    var table = CreateTableSegment(2, 20);

                    PopulateSegmentWithMissions(table, faction.Id);
                }
            }
        }

        private void PopulateSegmentWithMissions(ScreenSegmentTable segment, ObjectId faction)
        {
            // All of the faction's missions are sorted by MissionIndex, so unlocking follows that
            // index and not the order in the list.
            var instances = Planet.i.Missions.Instances.Where(t => t.Header.MissionHeader.FactionId == faction).ToList();

            instances.Sort((x, y) => x.Header.MissionHeader.MissionIndex.CompareTo(y.Header.MissionHeader.MissionIndex));

            if (instances.Count == 0)
                return;

            // While hit is true, each listed mission is selectable. It becomes false after the
            // first uncompleted mission, so every later mission shows as locked.
            var hit = true;

            foreach (var instanceSpecification in instances)
            {
                // Hidden missions are skipped without changing hit, so they neither lock nor
                // unlock the chain.
                if (instanceSpecification.Header.Status == InstanceStatus.Hidden)
                    continue;

                if (hit)
                {
                    var prior = Planet.i.InstancePersistenceStorage.GetPriorPerformanceIfCompleted(instanceSpecification.Header.Id);

                    // The tooltip shows prior progress, or an empty string when ProgressString
                    // returns null. Clicking selects the mission, and the toggle reads as on only
                    // for the selected mission.
                    segment.AddInterpretter(SubjectiveToggle<InstanceSpecification>.Quick(instanceSpecification, instanceSpecification.Header.Name, new ToolTip(prior.ProgressString() ?? "", 200), (I, b) => { _focus.MissionChanged(I); }, I => _focus.SelectedMission == I));
                }
                else
                {
                    // A locked entry hides the mission name, does nothing when clicked, never
                    // reads as selected and is drawn faded.
                    var interpretter = segment.AddInterpretter(SubjectiveToggle<InstanceSpecification>.Quick(instanceSpecification, _locFile.Get("Toggle_Locked", "-locked-"), new ToolTip(_locFile.Get("Toggle_Locked_Tip", "Complete the previous mission to unlock this one"), 200), (I, b) => { }, I => false));
                    interpretter.FadeOut = Ui.Consoles.Getters.M.m<InstanceSpecification>(true);
                }

                // For example, if index 1 is completed and index 2 is not, then 1 and 2 are
                // selectable and 3 and later are locked.
                if (hit)
                    if (!Planet.i.InstancePersistenceStorage.IsCompleted(instanceSpecification.Header.Id))
                        hit = false;
            }
        }
    }
}
