/*
 * Builds the tab that describes the faction's selected resource zone and, in campaigns, lets the
 * player deactivate or reactivate it. Build first adds rows for the zone's name, description,
 * deactivated state, merged material and replenishment, each read through a getter on
 * _focus.ResourceZone. A capped campaign adds an explanation of the material cap. Any campaign
 * adds a deactivation header, and when the zone belongs to the player's team it also adds text and
 * buttons driven by that team's territorial assets. The buttons send the change through
 * CampaignSync and then rebuild the screen, because several figures are captured only once at
 * build time.
 */
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;
using UnityEngine;
using static SeltaVel.Ui.Consoles.Getters.M;
using StringDisplay = SeltaVel.Ui.Consoles.Interpretters.Simple.StringDisplay;
using Button = SeltaVel.Ui.Consoles.Interpretters.Simple.Button;
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    public class ResourceZoneTab : SuperScreen<ForceFleetFaction>
    {
        // Stores locfile for experimental localisation tool.
        public static ILocFile _locFile = Localisation.Loc.GetFile("Game_FactionInfoUI_ResourceZoneTab");

        #region Constructors

        public ResourceZoneTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Tab_ResourceZone", "Resource zone"),
                new ToolTip(_locFile.Get("Tab_ResourceZone_Tip", "See all the details of the selected resource zone")));
        }

        #endregion

        #region Public Methods and Operators

        public override void Build()
        {
            // The base screen's layout runs first, so anything it adds appears above these
            // segments.
            base.Build();

            var standard = CreateStandardSegment();
            standard.SpaceBelow = 30;


            standard.AddInterpretter(SubjectiveDisplay<MapResourceZone>.Quick(
                    _focus.ResourceZone,
                    m<MapResourceZone>(I =>
                        string.Format("<b>{0}</b>", I.Name)),
                    _locFile.Get("Display_ResourceZoneName_Tip", "The name of the resource zone"))
                .SetJustify(TextAnchor.MiddleLeft));


            standard.AddInterpretter(SubjectiveDisplay<MapResourceZone>.Quick(
                    _focus.ResourceZone,
                    m<MapResourceZone>(I => I.Description.ToString()),
                    _locFile.Get("Display_ResourceZoneDescription", "The description of the resource zone"))
                .SetJustify(TextAnchor.MiddleLeft));


            // An active zone yields an empty string, so this row shows nothing unless the zone has
            // been deactivated.
            standard.AddInterpretter(SubjectiveDisplay<MapResourceZone>.Quick(
                _focus.ResourceZone,
                m<MapResourceZone>(I => I.ZoneIsMergedOutOfExistance ? _locFile.Get("Display_Deactivated", "<color=red>Deactivated!</color>") : "")));

            standard.AddInterpretter(SubjectiveDisplay<MapResourceZone>.Quick(
                _focus.ResourceZone,
                m<MapResourceZone>(I => I.MergedMaterial.GetStringDescription())));

            standard.AddInterpretter(SubjectiveDisplay<MapResourceZone>.Quick(
                _focus.ResourceZone,
                m<MapResourceZone>(I => I.DescribeReplenishment())));


            // Only capped campaigns get the cap explanation; other campaign types skip straight to
            // the deactivation section.
            if (InstanceSpecification.i.Header.IsCappedCampaign)
            {
                CreateHeader(_locFile.Get("Header_MaterialCapExplanation", "Material cap explanation"),
                new ToolTip(_locFile.Get("Header_MaterialCapExplanation_Tip", "Learn about how material caps and material replenishment work")));


                var capSegment = CreateStandardSegment();
                capSegment.SpaceBelow = 30;

                // The cap figure is computed once here and put into {0} in readable form, so this
                // text does not change until the screen is rebuilt.
                capSegment.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_MaterialReplenishment",

                        "You're playing a campaign with \"material replenishment\" enabled. The will always contains at least {0} " +
                        "materials. This value is called the \"cap\". Spent ammo, burned fuel and sunken ships remove material from the planet. " +
                        "If the planet's value drops below the cap then the resource zones will be replenished. Some resource zones " +
                        "receive more replenishment than others. You'll need to conserve your material and capture quickly replenishing zones in order to win. " +
                        "A proportion of any material you waste will end up in enemy territory.",
                InstanceSpecification.i.MaterialReplenishment.CaptureOrReturnStartingMaterialBalance().ToLargeReadable())).SetJustify(TextAnchor.MiddleLeft));
            }

            // This section needs a campaign, since zone ownership and territorial assets only
            // apply there.
            if (InstanceSpecification.i.Header.IsAnyCampaign)
            {
                CreateHeader(_locFile.Get("Header_ZoneDeactivation", "Zone deactivation"),
                    new ToolTip(_locFile.Get("Header_ZoneDeactivation_Tip", "Learn about deactivation of resource zones")));


                // The header above is created before this check, so a zone owned by another team
                // shows the deactivation header with nothing under it.
                if (_focus.ResourceZone.BoardSection.FactionOwnedBy == GAME_STATE.MyTeam)
                {
                    var mInstanceFaction = InstanceSpecification.i.Factions.GetFaction(GAME_STATE.MyTeam);

                    
                    // The closures in the display conditions below capture wf, so those conditions
                    // query it live while the buttons and warning are shown.
                    var wf = mInstanceFaction.Control.TerritorialAssets;


                    var deactivationSegment = CreateStandardSegment();
                    deactivationSegment.SpaceBelow = 30;


                    deactivationSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_DontTakeThisMoveLightly",
                            "As your territory size increases you earn the ability to deactivate resource zones and spread 70% " +
                            "of their growth and material replenishment cap to others in your territory. If an enemy captures a deactivated resource zone " +
                            "they will re-activate it again. If you lose too much territory then zones will randomly re-activate until you're back at the limit. <color=magenta>Deactivated zones jettison " +
                            "their reserves at 1000 materials/second so don't take this move lightly.</color>"))).SetJustify(TextAnchor.MiddleLeft);


                    // This value is read once and only picks which sentence to show; the buttons
                    // and warning below query MergableZonesRemaining again each time they are
                    // checked.
                    int zonesRemaining = wf.MergableZonesRemaining();

                    if (zonesRemaining > 0)
                    {
                        // The ownership fraction is multiplied by 100 before R0 is applied, so a
                        // fraction of 0.25 is shown as 25%.
                        deactivationSegment.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_TerritoryOwnershipOf%Means",
                            "You have currently got {0} de-activated zones. Your territory ownership of {1}% means you can deactivate <<{2}>> 2.",
                            wf.MergedZones(), (100*wf.FractionOfMapOwned()).R0(), zonesRemaining))).SetJustify(TextAnchor.MiddleLeft);
                    }
                    else
                    {
                        deactivationSegment.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_DeactivateAdditionalZones",
                            "You have currently got {0} de-activated zones. Your territory ownership of {1}% is not sufficient to deactivate additional zones.",
                            wf.MergedZones(), (100*wf.FractionOfMapOwned()).R0()))).SetJustify(TextAnchor.MiddleLeft);
                    }

                    // The tile count is also fixed at build time, which is one reason each button
                    // rebuilds the screen after acting.
                    deactivationSegment.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_DeactivateAnotherResourceZone",
                        "You are {0} owned board sections away from being able to de-activate another resource zone.", wf.HowManyTilesTillNextZone()))).SetJustify(TextAnchor.MiddleLeft);

                    var deactivateButton = deactivationSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_DeactivateZone", "De-activate zone"),
                        new ToolTip(_locFile.Get("Button_DeactivateZone_Tip", "De-activate this resource zone. The 75% of it's 'growth' and 'replenishment' will be spread across your other active zones")), 
                        () =>
                        {
                            // Passing true deactivates the zone; the rebuild then refreshes the
                            // counts and texts that were captured when the screen was built.
                            CampaignSync.Instance.ChangeZoneMerge(_focus.ResourceZone, true);
                            TriggerScreenRebuild();
                        }));

                    var activateButton = deactivationSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_ActivateZone", "Activate zone"),
                       new ToolTip(_locFile.Get("Button_ActivateZone_Tip", "Re-activate this resource zone. It will start to replenish and grow again")), 
                        () =>
                        {
                            // Passing false reactivates the zone, followed by the same rebuild.
                            CampaignSync.Instance.ChangeZoneMerge(_focus.ResourceZone, false);
                            TriggerScreenRebuild();
                        }));


                    var territoryWarning = deactivationSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ManipulateResourceZoneStatus",
                        "<color=red>Capture more territory so you can manipulate resource zone status</color>")));

                    // The warning appears only for an active zone when no more deactivations are
                    // allowed, so a deactivated zone still offers reactivation without this
                    // warning.
                    territoryWarning.SetConditionalDisplayFunction(() => (wf.MergableZonesRemaining() <= 0 && !_focus.ResourceZone.ZoneIsMergedOutOfExistance));
                    
                    // Deactivation also needs more than one unmerged zone, so the last active zone
                    // cannot be deactivated; with UnmergedZones() at 1 and allowance left, neither
                    // this button nor the warning shows.
                    deactivateButton.SetConditionalDisplayFunction(() => (wf.MergableZonesRemaining() > 0 && !_focus.ResourceZone.ZoneIsMergedOutOfExistance && wf.UnmergedZones() > 1));
                    // Reactivation depends only on the zone's state and not on how much territory
                    // is owned.
                    activateButton.SetConditionalDisplayFunction(() => _focus.ResourceZone.ZoneIsMergedOutOfExistance);
                }
            }
        }

        #endregion
    }
}
