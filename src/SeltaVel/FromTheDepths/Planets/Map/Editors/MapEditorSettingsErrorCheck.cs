/*
 * Draws the map editor's error panel as one scrolling IMGUI area that lists the settings sections
 * in a fixed order. Sections without checks are marked with a placeholder note. Faction designs,
 * faction generic fleets, and the designer, campaign and mission instances are actually checked,
 * and each check's errors are drawn by MapEditorGuiCommon.DisplayErrorMessagesAndFixes under that
 * section's heading. Instance checks run with InstanceSpecification.i pointed at the instance
 * being checked, and the previous value is put back once all three instance sets are drawn.
 * GuiEntry must run during a GUI pass, and _scroll carries the scroll position from one pass to
 * the next.
 */
using System.Collections.Generic;
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.GenericFleets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    public class MapEditorSettingsErrorCheck
    {
        /// <summary>
        /// Initialized when an instance is created. The static _locFile further down is already set
        /// by then, so using it here is valid despite its later position. This text is appended to
        /// every heading whose section has no checks yet.
        /// </summary>
        private readonly string noChecksExist = _locFile.Get("String_NoChecksWrittenYet", "[No Checks Written Yet]");

        /// <summary>
        /// Status text appended to the headings of sections that do run checks, in place of the
        /// placeholder note.
        /// </summary>
        private readonly string ok = "";

        /// <summary>
        /// Editor layout object that supplies the panel rectangle and every text style used here;
        /// it is set once by the constructor.
        /// </summary>
        private SO_MapEditor SO;

        public MapEditorSettingsErrorCheck(SO_MapEditor so)
        {
            SO = so;
        }

        public void GuiEntry()
        {
            // The Begin and End calls for the area and the scroll view must stay paired. Both End
            // calls come after the try block, so they still run if an instance check throws.
            GUILayout.BeginArea(S.Unscale(SO.R_FullErrorPanel),
                new GUIContent(_locFile.Get("Area_AllErrors", "All Errors (that are currently checked for)"),
                    _locFile.Get("Area_AllErrors_Tip", "Errors")), SO.STYLE_Panel);
            // BeginScrollView returns the new offset, and storing it back in _scroll keeps the
            // user's scroll position across passes.
            _scroll = GUILayout.BeginScrollView(_scroll, SO.STYLE_ScrollView);
            GUILayout.Label(_locFile.Format("Label_WorldSettings", "[World Settings] {0}", noChecksExist),
                SO.STYLE_ErrorTextH1);
            GUILayout.Label(_locFile.Format("Label_WorldAreas", "[World Areas] {0}", noChecksExist),
                SO.STYLE_ErrorTextH1);
            GUILayout.Label(_locFile.Format("Label_WorldHeightmaps", "[World Heightmaps] {0}", noChecksExist),
                SO.STYLE_ErrorTextH1);
            GUILayout.Label(_locFile.Format("Label_FactionsSpecifications", "[Factions Specifications] {0}", ok),
                SO.STYLE_ErrorTextH1);
            GUILayout.Label(
                _locFile.Format("Label_FactionBasicSpecification", "[Faction basic specification] {0}", noChecksExist),
                SO.STYLE_ErrorTextH2);
            GUILayout.Label(_locFile.Format("Label_FactionDesigns", "[Faction Designs] {0}", ok), SO.STYLE_ErrorTextH2);
            foreach (FactionSpecificationFaction faction in FactionSpecifications.i.Factions)
            {
                // Format puts {1} inside the brackets and {0} after them. For a faction named Navy
                // the heading reads "[Faction Designs: Navy]" followed by the status text.
                GUILayout.Label(_locFile.Format("Label_FactionDesigns2", "[Faction Designs: {1}] {0}", ok, faction.Name),
                    SO.STYLE_ErrorTextH3);
                // A fresh holder per faction gathers the errors of all that faction's designs, so
                // they appear as one list under the faction rather than one list per design.
                ErrorReturnHolder errorReturnHolder = new();
                foreach (WorldSpecificationFactionDesign t in faction.Designs.Designs)
                    errorReturnHolder.Combine(FactionDesignChecker.Check(t));

                MapEditorGuiCommon.DisplayErrorMessagesAndFixes(errorReturnHolder);
            }

            GUILayout.Label(
                _locFile.Format("Label_FactionSpecialFleets", "[Faction Special Fleets] {0}", noChecksExist),
                SO.STYLE_ErrorTextH2);
            GUILayout.Label(_locFile.Format("Label_FactionGenericFleets", "[Faction Generic Fleets] {0}", ok),
                SO.STYLE_ErrorTextH2);
            foreach (FactionSpecificationFaction faction2 in FactionSpecifications.i.Factions)
            {
                GUILayout.Label(_locFile.Format("Label_FactionGenericFleets2", "[Faction Generic Fleets: {1}] {0}", ok,
                    faction2.Name), SO.STYLE_ErrorTextH3);
                // Unlike designs, a faction's generic fleets are checked as a whole list in a
                // single call.
                var item = GenericFleetChecker.Check(faction2.GenericFleets.GenericFleets);
                MapEditorGuiCommon.DisplayErrorMessagesAndFixes(item);
            }

            GUILayout.Label(
                _locFile.Format("Label_FactionCorporation", "[Faction Corporations] {0}", noChecksExist),
                SO.STYLE_ErrorTextH2);
            GUILayout.Label(_locFile.Format("Label_PhasesAndWeather", "[Phases And Weather] {0}", noChecksExist),
                SO.STYLE_ErrorTextH1);
            GUILayout.Label(_locFile.Format("Label_GarrisonLocations", "[Garrison Locations] {0}", noChecksExist),
                SO.STYLE_ErrorTextH1);
            GUILayout.Label(_locFile.Format("Label_Unlocks", "[Unlocks] {0}", noChecksExist), SO.STYLE_ErrorTextH1);
            // Saves the global current instance, because ShowInstanceSet overwrites it for each
            // instance it checks.
            InstanceSpecification i = InstanceSpecification.i;
            try
            {
                GUILayout.Label(_locFile.Format("Label_DesignerInstances", "[Designer Instances] {0}", ok),
                    SO.STYLE_ErrorTextH1);
                ShowInstanceSet(Ftd.Planets.Planet.i
                    .GetInstancesByType(InstanceType.Designer).Instances);
                GUILayout.Label(_locFile.Format("Label_CampaignInstances", "[Campaign Instances] {0}", ok),
                    SO.STYLE_ErrorTextH1);
                ShowInstanceSet(Ftd.Planets.Planet.i
                    .GetInstancesByType(InstanceType.Campaign).Instances);
                GUILayout.Label(_locFile.Format("Label_MissingInstances", "[Mission Instances] {0}", ok),
                    SO.STYLE_ErrorTextH1);
                ShowInstanceSet(Ftd.Planets.Planet.i
                    .GetInstancesByType(InstanceType.Mission).Instances);
            }
            catch
            {
            }

            // Placed after the try block, so the saved instance is restored whether or not a check
            // threw.
            InstanceSpecification.i = i;
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Points InstanceSpecification.i at each instance in turn before running
        /// InstanceSpecificationChecker.Check on it, and leaves it on the last one; GuiEntry
        /// restores it afterwards. For each instance it draws the checked setup section and then
        /// placeholder headings for territory, relationships, resource zones and victory
        /// conditions. An empty list draws nothing.
        /// </summary>
        private void ShowInstanceSet(List<InstanceSpecification> Is)
        {
            foreach (InstanceSpecification instanceSpecification in Is)
            {
                InstanceSpecification.i = instanceSpecification;
                GUILayout.Label(
                    _locFile.Format("Label_DesignerInstances2", "[Designer Instances: {1}] {0}", ok,
                        instanceSpecification.Header.Name), SO.STYLE_ErrorTextH1);
                GUILayout.Label(
                    _locFile.Format("Label_InstanceSetup", "[Instance Setup, Faction Setup, Fleets, Forces] {0}", ok),
                    SO.STYLE_ErrorTextH2);
                var item = InstanceSpecificationChecker.Check(instanceSpecification);
                MapEditorGuiCommon.DisplayErrorMessagesAndFixes(item);
                GUILayout.Label(_locFile.Format("Label_Territory", "[Territory] {0}", noChecksExist),
                    SO.STYLE_ErrorTextH2);
                GUILayout.Label(_locFile.Format("Label_Relationships", "[Relationships] {0}", noChecksExist),
                    SO.STYLE_ErrorTextH2);
                GUILayout.Label(_locFile.Format("Label_ResourceZones", "[Resource Zones] {0}", noChecksExist),
                    SO.STYLE_ErrorTextH2);
                GUILayout.Label(_locFile.Format("Label_VictoryConditions", "[Victory Conditions] {0}", noChecksExist),
                    SO.STYLE_ErrorTextH2);
            }
        }

        /// <summary>
        /// Shared by every instance of the panel and supplies all heading text.
        /// </summary>
        public static ILocFile _locFile =
            Loc.GetFile("Maps_MapEditor_SettingsErrorCheck");

        /// <summary>
        /// Scroll offset kept between GUI passes.
        /// </summary>
        private Vector2 _scroll = new(0f, 0f);
    }
}
