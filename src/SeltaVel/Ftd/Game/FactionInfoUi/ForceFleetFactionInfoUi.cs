/*
 * Opens a paused, blurred information window around a ForceFleetFaction focus and picks its tabs
 * from what that focus holds and from the game header. BuildInterface passes one array slot per
 * tab in fixed order and uses null where a tab does not apply. DeveloperTab adds per-force buttons
 * that delete, damage or capture a force. ForceTab only builds its title from the focus force's
 * name.
 */
namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    using SeltaVel.Core.Help;
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Tips;

    public class ForceFleetFactionInfoUi : ConsoleUi<ForceFleetFaction>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Loads the localisation file once, before the first window is built, so every instance
        /// shares it.
        /// </summary>
        static ForceFleetFactionInfoUi()
        {
            ForceFleetFactionInfoUi._locFile = Loc.GetFile("Game_FactionInfoUI_ForceFleetUI");
        }

        public ForceFleetFactionInfoUi(ForceFleetFaction focus) : base(focus)
        {
        }

        /// <summary>
        /// While open, the window blurs the scene behind it, pauses play and disallows mouse
        /// control.
        /// </summary>
        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            base.GuiSettings.ApplyBlur = true;
            base.GuiSettings.PausesPlay = true;
            base.GuiSettings.DisallowMouseControl = true;
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = base.NewWindow(0, ForceFleetFactionInfoUi._locFile.Get("WindowTitle", "Information", true), WindowSizing.GetCentralHuge());
            consoleWindow.DisplayTextPrompt = false;
            consoleWindow.DisplayStoreForLaterButton = false;
            bool isAnyCampaign = InstanceSpecification.i.Header.IsAnyCampaign;
            bool displayRelationshipMatrix = InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix;
            // isDebug shows the developer tab in any debug build, while inDebug, used for the
            // difficulty tab, also requires being in charge of a campaign.
            bool isDebug = Aux.IsDebugBuild();
            bool inDebug = Aux.IsDebugBuild() && InstanceSpecification.i.Header.IsAnyCampaignAndImInCharge;
            // The game tab is hidden in the single-player designer, the tutorial and the world
            // editor.
            bool showGameTab = !InstanceSpecification.i.Header.IsSinglePlayerDesigner && GAME_STATE.GetGameType() != enumGameType.tutorial && GAME_STATE.GetGameType() != enumGameType.worldeditor;
            bool hasFleet = this._focus.HasFleet;
            // The faction instance tab needs both a faction and being in charge of a campaign; the
            // faction spec tab only needs the faction.
            bool showFactionInstanceTab = this._focus.HasFaction && InstanceSpecification.i.Header.IsAnyCampaignAndImInCharge;
            bool hasFaction = this._focus.HasFaction;
            // Array order sets tab order. For example, a focus built from a force inside a zone,
            // in a campaign where the player is not in charge, gets the zone, fleet, faction spec,
            // game and world tabs.
            consoleWindow.SetMultipleTabs(new SuperScreen[]
            {
                this._focus.HasZone ? new ResourceZoneTab(consoleWindow, this._focus) : null,
                 hasFleet ? new FleetTab(consoleWindow, this._focus) : null,
                showFactionInstanceTab ? new FactionInstanceTab(consoleWindow, this._focus) : null,
                hasFaction ? new FactionSpecTab(consoleWindow, this._focus) : null,
                showGameTab ? new GameTab(consoleWindow, InstanceSpecification.i) : null,
                isAnyCampaign ? new WorldTab(consoleWindow, this._focus) : null,
                displayRelationshipMatrix ? new WorldRelationshipsTab(consoleWindow, this._focus) : null,
                inDebug ? new DifficultyTab(consoleWindow, InstanceSpecification.i.Progression.StrengthAssessment) : null,
                isDebug ? new DeveloperTab(consoleWindow, this._focus) : null
            });
            return consoleWindow;
        }
    }

    public class DeveloperTab : SuperScreen<ForceFleetFaction>
    {
        public DeveloperTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
        {
            this.Name = new Content("DEV", new ToolTip("The dev tab for hackzing", 200f));
        }

        /// <summary>
        /// Adds button rows for the focus's own force first, then one row for each force in its
        /// fleet.
        /// </summary>
        public override void Build()
        {
            base.Build();
            if (this._focus.HasForce)
            {
                this.AddForceOptions(this._focus.Force);
            }
            if (this._focus.HasFleet)
            {
                foreach (Force currentForce in this._focus.Fleet.forces)
                {
                    this.AddForceOptions(currentForce);
                }
            }
        }

        private void AddForceOptions(Force force)
        {
            ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(3, 3);
            // After deleting, only the screen is rebuilt so the buttons reflect the removal.
            screenSegmentTable.AddInterpretter(SubjectiveButton<Force>.Quick(force, "Delete " + force.Name, new ToolTip("Delete this force. Doing this on the server should replicate it on the client. Doing it on the client will create issues the server should try to fix", 200f), delegate (Force I)
            {
                ForceManager.Instance.DeleteForce(I);
                base.RebuildScreenOnly();
            }));
            screenSegmentTable.AddInterpretter(SubjectiveButton<Force>.Quick(force, "Set extra damage to 20%", new ToolTip("Add some damage... on the server this should allow repairs to take place that will not be visible on the clients. If done on the client it will update on the server too.", 200f), delegate (Force I)
            {
                // Sets the extra damage of the chosen force to 0.2, matching the button's 20%
                // label.
                FleetForceChangeSync.Instance.ForceExtraDamage(I, 0.2f);
            }));
            screenSegmentTable.AddInterpretter(SubjectiveButton<Force>.Quick(force, "Capture for us", new ToolTip("Capture force for our team. Doesn't do anything on clients.", 200f), delegate (Force I)
            {
                // Moves the force to the local player's team through FleetForceChangeSync.
                FleetForceChangeSync.Instance.ChangeForceTeam(I, GAME_STATE.MyTeam, false);
            }));
        }
    }
    public class ForceTab : SuperScreen<ForceFleetFaction>
    {
        public static ILocFile _locFile;

        static ForceTab()
        {
            ForceTab._locFile = Loc.GetFile("Game_FactionInfoUI_ForceTab");
        }

        public ForceTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
        {
            // Reads focus.Force.Name without checking HasForce, so the focus must carry a force or
            // construction throws a NullReferenceException.
            this.Name = new Content(string.Format(ForceTab._locFile.Get("Tab_Force", "<i>Force:</i> {0}", true), focus.Force.Name), new ToolTip(ForceTab._locFile.Get("Tab_Force_Tip", "View all the information about this force here", true), 200f), "force");
        }
    }
}
