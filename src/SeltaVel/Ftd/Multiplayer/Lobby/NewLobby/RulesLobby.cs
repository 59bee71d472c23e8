/*
 * Builds the lobby tab that lists the server's game rules and, when the local player's client data
 * is known, that player's faction victory and failure conditions. The constructor sets the tab
 * caption and tooltip. Selecting the tab rebuilds the screen, which runs Build: first the rules
 * segment, then the two faction sections. Each rules line is a fixed localised sentence whose
 * visibility is decided by a lambda that reads the current common settings, not a copy taken when
 * Build ran.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Game;
using Ftd.Planets.Factions.Players;
using FactionInfoUi = SeltaVel.Ftd.Game.FactionInfoUi;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class RulesLobby : SuperScreen<TheLobby>
    {
        /// <summary>
        /// Walks MultiplayerManager.Instance.GameDetails.Instance.Header again on every access, so
        /// the display lambdas in Rules follow whatever game details are current when they are
        /// evaluated.
        /// </summary>
        private InstanceConstants CommonSettings
        {
            get
            {
                return MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings;
            }
        }

        /// <summary>
        /// Static, so the localisation file is fetched once for the type and shared by every
        /// instance; each lookup below passes an English default text alongside its key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Multiplayer_GameLobbyRulesInterface");

        public RulesLobby(ConsoleWindow window, TheLobby focus) : base(window, focus)
        {
            // Builds the tooltip first so it can be attached to the tab caption on the next line.
            ToolTip toolTip = new ToolTip(_locFile.Get("Section_Rules_Tip", "See the rules of the server", true), 200f);
            Name = new Content(_locFile.Get("Section_Rules", "Rules", true), toolTip);
        }

        public override void LateUpdateWhenActive()
        {
            TabHelp.NormalUpdate();
        }

        public override Action OnSelectTab
        {
            get
            {
                // Returns a new delegate on each get; it rebuilds the screen contents, so Build
                // runs again whenever the tab is selected.
                return delegate
                {
                    RebuildScreenOnly();
                };
            }
        }

        public override void Build()
        {
            // Rules goes first so the rules segment sits above the faction sections, since both
            // use InsertPosition.End or are appended afterwards.
            Rules();
            ClientData myClientData = MultiplayerManager.Instance.Players.GetMyClientData();

            // With no client data for the local player there is no faction id, so only the rules
            // are shown and the victory and failure sections are skipped.
            if (myClientData != null)
            {
                // Victory and failure are assessed as a lobby instance from the local player's
                // faction, so different teams may see different conditions.
                FactionInfoUi.GameTab.VictoryTab(this, MultiplayerManager.Instance.GameDetails.Instance, AssessmentType.LobbyInstance, myClientData.TeamInfo.FactionId);
                FactionInfoUi.GameTab.FailureTab(this, MultiplayerManager.Instance.GameDetails.Instance, AssessmentType.LobbyInstance, myClientData.TeamInfo.FactionId);
            }
        }

        private void Rules()
        {
            // Header and segment are both appended at the end, so the rule lines land directly
            // under this header.
            CreateHeader(_locFile.Get("Area_Rules", "Rules", true), null, InsertPosition.End);
            ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment(InsertPosition.End);

            // The six blueprint lines each compare BlueprintSpawningOptions with a different
            // value, so at most one shows at a time; a value none of them names shows no blueprint
            // line.
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_BlueprintSpawningIsDisabled", "Blueprint spawning is disabled.", true))).
                SetConditionalDisplayFunction(() => CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.Off);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_BlueprintSpawnerPreTransferred", "Blueprint spawning is limited to pre-transfered designs, and they will spawn in a state of disrepair", true))).
                SetConditionalDisplayFunction(() => CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.PrecachedOnlyDamaged);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_BlueprintSpawningPreTransferredFullyRepaired", "Blueprint spawning is limited to pre-transfered designs. They will spawn fully repaired", true))).
                SetConditionalDisplayFunction(() => CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.PrecachedOnlyAlive);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_BlueprintSpawningUnrestricted", "Blueprint spawning is unrestricted. Blueprints will spawn in a state of disrepair", true))).
                SetConditionalDisplayFunction(() => CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.FullDamaged);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_BlueprintSpawningUnrestrictedFullyRepaired", "Blueprint spawning is unrestricted. Blueprints will spawn fully repaired", true))).
                SetConditionalDisplayFunction(() => CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.FullAlive);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_BlueprintSpawningConstructionDisabled", "Blueprint spawning and new construction building disabled", true))).
                SetConditionalDisplayFunction(() => CommonSettings.BlueprintSpawningOptions == BlueprintSpawningOptions.NoNewVehicles);
            // The three clean-up lines likewise test different ConstructableCleanUp values, so at
            // most one appears.
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_NonPlayerTeamVehicles", "Non player team vehicles will be auto-destroyed depending on damage", true))).
                SetConditionalDisplayFunction(() => CommonSettings.ConstructableCleanUp == ConstructableCleanUp.Ai);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_AllVehiclesAutoDestroyed", "All vehicles will be auto-destroyed depending on damage", true))).
                SetConditionalDisplayFunction(() => CommonSettings.ConstructableCleanUp == ConstructableCleanUp.All);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_AllVehiclesAutoDestroyedWithoutHeartstone", "All vehicles will be auto destroyed depending on damage. They will also be destroyed if they don't have a heart stone", true))).
                SetConditionalDisplayFunction(() => CommonSettings.ConstructableCleanUp == ConstructableCleanUp.AllHeartStone);
            // From here each line covers one setting and appears only for the single value it
            // tests; any other value of that setting adds no line.
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_MultiplayerDesignerExtraFeatures", "Multiplayer designer extra features are enabled", true))).
                SetConditionalDisplayFunction(() => CommonSettings.DesignerOptions == DesignerOptions.MultiplayerDesigner);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_FogOfWarIsEnabled", "Fog of war is enabled", true))).
                SetConditionalDisplayFunction(() => CommonSettings.FogOfWarType == FogOfWarType.Standard);
            // Shown when heartstone placement is Off, independently of the requirement line below,
            // so both can appear together.
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_VehiclesStartWithHeartstone", "Heartstones cannot be placed- but all new vehicles, fortresses and structures will start with one as default", true))).
                SetConditionalDisplayFunction(() => CommonSettings.HeartstonePlacement == HeartStonePlacement.Off);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_NeedHeartStone", "You need a heart stone to survive", true))).
                SetConditionalDisplayFunction(() => CommonSettings.HeartStoneRequirement == HeartStoneRequirement.Standard);
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Label_WarpingWithoutTeleporterDisabled", "Warping from vehicle to vehicle without a teleporter is disabled", true))).
                SetConditionalDisplayFunction(() => CommonSettings.WarpAbility == WarpAbility.Off);
        }
    }
}
