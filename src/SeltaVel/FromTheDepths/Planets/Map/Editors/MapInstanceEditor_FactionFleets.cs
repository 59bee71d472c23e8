/*
 * Map-editor tab for placing and editing each faction's fleets, their forces, movement orders,
 * multiplayer spawn constraints and HQ build lists within the current instance. GUIEntry draws
 * nested panels driven by a chain of selections (faction, then fleet, then force, order or
 * constraint, and for HQ fleets a thing to build), and the property setters clear the lower
 * selections whenever a higher one changes. RegularUpdateEntry draws every fleet and force symbol
 * with click callbacks that feed the same selection chain, then lets the mouse reposition the
 * selected item; when no faction is selected it can also shift all fleets and resource zones
 * together or set the instance reference frame. Dropdown menus for fixed enum choices are built
 * once in the constructor, while the design, corporation and special-fleet menus are rebuilt from
 * the selected faction whenever that faction changes or the tab becomes active.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    /// <summary>
    /// Overrides GUIEntry, RegularUpdateEntry, OnGuiActive and NotInUse of MapEditorSubGUI. All
    /// editing state (selections, scroll positions, move modes) is held in instance fields, so one
    /// instance keeps its selection between calls until OnGuiActive resets fleet, force and order.
    /// </summary>
    public class MapInstanceEditor_FactionFleets : MapEditorSubGUI
    {
        /// <summary>
        /// Static, so every editor instance shares one localisation file; each Get or Format call
        /// below passes a key together with English text for that key.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Runs once before first use of the type, so _locFile is ready for the constructor's
        /// dropdown labels.
        /// </summary>
        static MapInstanceEditor_FactionFleets()
        {
            _locFile = Loc.GetFile("Maps_MapInstanceEditor_FactionFleets");
        }

        /// <summary>
        /// DropDownMenu items carry a SelectFn that writes into the object passed to List and an
        /// IsSelectedFunction that reads it back. The DropDownMenuAlt fields instead take a
        /// selection predicate and a setter at each List call, because their target is a property
        /// of a selected object rather than the object itself.
        /// </summary>
        private DropDownMenu<WorldStateForce> DDM_AiModeOverride;
        private DropDownMenu<WorldStateFleet> DDM_SpecialFleets;
        private DropDownMenu<WorldStateForce> DDM_Design;
        private DropDownMenuAlt<FactionObjectId> DDM_DesignAlt;
        private DropDownMenu<WorldStateForce> DDM_ForceState;
        private DropDownMenu<WorldStateForce> DDM_Mandate;
        private DropDownMenu<SpawnPointConstraint> DDM_SpawnConstraintType;
        private DropDownMenu<SpawnPointConstraint> DDM_SpawnConstraintReverseType;
        private DropDownMenu<SpawnPointConstraint> DDM_SpawnConstraintAngleReverseType;
        private DropDownMenu<WorldStateForce> DDM_ReplacementOptions;
        private DropDownMenu<WorldStateForce> DDM_SpawnSpecialInstructions;
        private DropDownMenuAlt<ThingToBuildType> DDM_ThingToBuildType;
        private DropDownMenuAlt<FactionObjectId> DDM_Corporation;
        private DropDownMenuAlt<ControlLimitations> DDM_ControlLimitations;

        /// <summary>
        /// Collects fleet and force markers, arrows and lines each update; it is given delegates
        /// for converting universe positions to frame positions and game positions to on-map
        /// positions and scale.
        /// </summary>
        private SymbolDrawer _symbol = new SymbolDrawer(PlanetList.MainFrame.UniversalPositionToFramePosition,
            MapToWorld.GameToGameOnMap, MapToWorld.ScaleGameToGameOnMap);

        /// <summary>
        /// Turns mouse input on the map into a position plus rotation for orders, fleets, forces
        /// and the move-all operation; the cross drawn in world space is 10 units wide.
        /// </summary>
        private FrameOrderDrawer _orderDrawer = new FrameOrderDrawer(new MapReferenceFrame())
        {
            CrossSizeInWorld = 10f
        };

        /// <summary>
        /// Used only for spawn constraints, where a two-point drag defines the constraint area.
        /// </summary>
        private MapLineDrawer _lineDrawer = new MapLineDrawer()
        {
            CrossSizeInWorld = 10f
        };

        /// <summary>
        /// Loaded in the constructor; supplies the panel rectangles (R_...) used by every GUI panel
        /// here.
        /// </summary>
        private SO_MapEditorFleets _s;
        /// <summary>
        /// Loaded in the constructor; only its name and description text styles are used here.
        /// </summary>
        private SO_MapEditorFactionSetup _ss;

        /// <summary>
        /// Move-all mode for fleets and resource zones; the buttons keep it and
        /// _movingReferenceFrame from being set together.
        /// </summary>
        private bool _movingObjects;
        /// <summary>
        /// One-shot mode: the next left click on the map away from any GUI element becomes the
        /// reference frame and clears this flag.
        /// </summary>
        private bool _movingReferenceFrame;

        /// <summary>
        /// Builds every dropdown whose items don't depend on the selected faction. The
        /// special-fleet and design menus are created empty here and filled by
        /// CreateSpecialFleetDropDownMenu and CreateDesignDropDownMenu once a faction is known.
        /// </summary>
        public MapInstanceEditor_FactionFleets(SO_MapEditor SO)
        {
            this.SO = SO;
            // Both lazy loads must complete before any GUI method runs, since every panel reads
            // its rectangle from _s.
            _s = LazyLoader.MapEditor_Fleets.Get();
            _ss = LazyLoader.MapEditor_FactionSetup.Get();

            // Created empty; selecting a non-null faction fills it.
            DDM_SpecialFleets = new DropDownMenu<WorldStateFleet>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);

            DDM_Design = new DropDownMenu<WorldStateForce>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
            // Only listed in the force editor for single-player missions; each item maps straight
            // to a ControlLimitations value.
            DDM_ControlLimitations = new DropDownMenuAlt<ControlLimitations>(TextAnchor.MiddleCenter);
            DDM_ControlLimitations.SetItems(new DropDownMenuAltItem<ControlLimitations>()
                {
                    Name = _locFile.Get("DropDown_NoLimitations","No limitations"),
                    ToolTip = _locFile.Get("DropDown_NoLimitations_Tip","No limitations when controlled by the player"),
                    ObjectForAction = ControlLimitations.None
                },new DropDownMenuAltItem<ControlLimitations>()
                {
                    Name = _locFile.Get("DropDown_NoAccess","No access to its materials "),
                    ToolTip = _locFile.Get("DropDown_NoAccess_Tip","You cannot trade materials with it, and you cannot scrap it"),
                    ObjectForAction = ControlLimitations.ResourceIsSeparate
                });

            // Two-item toggle over WorldStateForce.State; exactly one item matches any force,
            // because the state is compared against InPlay and OutOfPlay.
            DDM_ForceState = new DropDownMenu<WorldStateForce>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
            DDM_ForceState.SetItems(
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_InPlay",
                        "In Play"),
                    ToolTip = _locFile.Get("DropDown_InPlay_Tip",
                        "Spawn this force in play. This is useful for player starting equipment. In Story missions and multiplayer maps all forces should be in play once spawned."),
                    SelectFn = f => f.State = enumForceState.InPlay,
                    IsSelectedFunction = T => T.State == enumForceState.InPlay
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_OfPlay",
                        "Out Of Play"),
                    ToolTip = _locFile.Get("DropDown_OfPlay_Tip",
                        "Spawn this force out of play. This is the appropriate state for non player forces distance from the start location."),
                    SelectFn = T => T.State = enumForceState.OutOfPlay,
                    IsSelectedFunction = T => T.State == enumForceState.OutOfPlay
                }
            );

            // Mandate decides how far a player can change the force; when it is prescribed the
            // force editor hides the replacement options menu.
            DDM_Mandate = new DropDownMenu<WorldStateForce>();
            DDM_Mandate.SetItems(
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_Prescribed",
                        "Prescribed (no choice)"),
                    ToolTip = _locFile.Get("DropDown_Prescribed_Tip",
                        "The force is prescribed to the player and the blueprint cannot be changed."),
                    SelectFn = t => t.Mandate = enumForceMandate.prescribed,
                    IsSelectedFunction = t => t.Mandate == enumForceMandate.prescribed
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_Similar",
                        "Similar (same type of constructable)"),
                    ToolTip = _locFile.Get("DropDown_Similar_Tip",
                        "The force can be changed but the player choice must be of the same type (vehicle, structure, fortress) as the original choice."),
                    SelectFn = t => t.Mandate = enumForceMandate.similar,
                    IsSelectedFunction = t => t.Mandate == enumForceMandate.similar
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_Optional",
                        "Optional (remove or swap)"),
                    ToolTip = _locFile.Get("DropDown_Optional_Tip",
                        "The force can be removed from play completely or swapped for any other blueprint"),
                    SelectFn = t => t.Mandate = enumForceMandate.optional,
                    IsSelectedFunction = t => t.Mandate == enumForceMandate.optional
                }
            );

            // CONSTRAINTS

            DDM_SpawnConstraintType = new DropDownMenu<SpawnPointConstraint>();
            // Chooses how the constraint's area is read: Cartesian shows a rectangle rotation
            // field in the constraint editor, Polar shows the clockwise or anticlockwise angle
            // menu instead.
            DDM_SpawnConstraintType.SetItems(
                new DropDownMenuItem<SpawnPointConstraint>()
                {
                    Name = _locFile.Get("DropDown_Cartesian",
                        "Cartesian [Relative to Instance Reference Frame]"),
                    ToolTip = _locFile.Get("DropDown_Cartesian_Tip",
                        "Specify a spawning rectangle in North, East, and Vertical axis, then optionally apply a rotation to it"),
                    IsSelectedFunction = t => t.ReferenceFrame == SpawnConstraintReferenceFrame.OriginCartesian,
                    SelectFn = t => t.ReferenceFrame = SpawnConstraintReferenceFrame.OriginCartesian
                },
                new DropDownMenuItem<SpawnPointConstraint>()
                {
                    Name = _locFile.Get("DropDown_Polar",
                        "Polar [Relative to Instance Reference Frame]"),
                    ToolTip = _locFile.Get("DropDown_Polar_Tip",
                        "Specify a spawning slice relative to the center of the instance origin."),
                    IsSelectedFunction = t => t.ReferenceFrame == SpawnConstraintReferenceFrame.OriginPolar,
                    SelectFn = t => t.ReferenceFrame = SpawnConstraintReferenceFrame.OriginPolar
                }
            );
            // Maps onto SpawnPointConstraint.Reversed: false is an allowed zone, true a forbidden
            // one.
            DDM_SpawnConstraintReverseType = new DropDownMenu<SpawnPointConstraint>();
            DDM_SpawnConstraintReverseType.SetItems(
                new DropDownMenuItem<SpawnPointConstraint>()
                {
                    Name = _locFile.Get("DropDown_YouCanSpawnHere",
                        "You CAN spawn here"),
                    ToolTip = _locFile.Get("DropDown_YouCanSpawnHere_Tip",
                        "This zone will be marked in green can be spawned within"),
                    SelectFn = T => T.Reversed = false,
                    IsSelectedFunction = t => t.Reversed == false
                },
                new DropDownMenuItem<SpawnPointConstraint>()
                {
                    Name = _locFile.Get("DropDown_YouCannotSpawnHere",
                        "You CANNOT spawn here"),
                    ToolTip = _locFile.Get("DropDown_YouCannotSpawnHere_Tip",
                        "This zone will be marked in red can not be spawned within. This will have precedence over a green zone."),
                    SelectFn = T => T.Reversed = true,
                    IsSelectedFunction = t => t.Reversed
                }
            );
            // Only listed when the constraint uses the polar frame; maps onto PolarAnglesReversed.
            DDM_SpawnConstraintAngleReverseType = new DropDownMenu<SpawnPointConstraint>();
            DDM_SpawnConstraintAngleReverseType.SetItems(
                new DropDownMenuItem<SpawnPointConstraint>()
                {
                    Name = _locFile.Get("DropDown_AppliedClockwise",
                        "Applied Clockwise"),
                    ToolTip = _locFile.Get("DropDown_AppliedClockwise_Tip",
                        "Applied from Start Angle clockwise to End Angle"),
                    SelectFn = T => T.PolarAnglesReversed = false,
                    IsSelectedFunction = t => t.PolarAnglesReversed == false
                },
                new DropDownMenuItem<SpawnPointConstraint>()
                {
                    Name = _locFile.Get("DropDown_AppliedAnticlockwise",
                        "Applied Anticlockwise"),
                    ToolTip = _locFile.Get("DropDown_AppliedAnticlockwise_Tip",
                        "Applied from Start Angle anticlockwise to End Angle"),
                    SelectFn = T => T.PolarAnglesReversed = true,
                    IsSelectedFunction = t => t.PolarAnglesReversed
                }
            );

            // Five replacement sources, each mapped to one enumForceReplacementOptions value; the
            // menu is shown only when the mandate is not prescribed.
            DDM_ReplacementOptions = new DropDownMenu<WorldStateForce>();
            DDM_ReplacementOptions.SetItems(
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_UserCreated",
                        "User created and all factions"),
                    ToolTip = _locFile.Get("DropDown_UserCreated_Tip",
                        "Replacements can be picked from user created designs and all faction designs"),
                    IsSelectedFunction = t => t.ReplacementOptions == enumForceReplacementOptions.User_AllFactions,
                    SelectFn = t => t.ReplacementOptions = enumForceReplacementOptions.User_AllFactions
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_UserCreatedSameFaction",
                        "User created and same faction"),
                    ToolTip = _locFile.Get("DropDown_UserCreatedSameFaction_Tip",
                        "Replacements can be picked from user created designs and designs of this faction"),
                    IsSelectedFunction = t => t.ReplacementOptions == enumForceReplacementOptions.User_OwnFaction,
                    SelectFn = t => t.ReplacementOptions = enumForceReplacementOptions.User_OwnFaction
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_SameFaction",
                        "Same faction"),
                    ToolTip = _locFile.Get("DropDown_SameFaction_Tip",
                        "Replacements can be picked from designs of this faction"),
                    IsSelectedFunction = t => t.ReplacementOptions == enumForceReplacementOptions.OwnFaction,
                    SelectFn = t => t.ReplacementOptions = enumForceReplacementOptions.OwnFaction
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_AllFactions",
                        "All factions"),
                    ToolTip = _locFile.Get("DropDown_AllFactions_Tip",
                        "Replacements can be picked from designs from all factions"),
                    IsSelectedFunction = t => t.ReplacementOptions == enumForceReplacementOptions.AllFactions,
                    SelectFn = t => t.ReplacementOptions = enumForceReplacementOptions.AllFactions
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_UserCreated2",
                        "User created"),
                    ToolTip = _locFile.Get("DropDown_UserCreated2_Tip",
                        "Replacements can be picked from user created designs"),
                    IsSelectedFunction = t => t.ReplacementOptions == enumForceReplacementOptions.User,
                    SelectFn = t => t.ReplacementOptions = enumForceReplacementOptions.User
                }
            );

            // Per-force spawn instruction: default, or spawning with raw resource containers
            // emptied.
            DDM_SpawnSpecialInstructions = new DropDownMenu<WorldStateForce>();
            DDM_SpawnSpecialInstructions.SetItems(
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_NoSpecialInstructions",
                        "No Special Instructions"),
                    ToolTip = _locFile.Get("DropDown_NoSpecialInstructions_Tip",
                        "No special instructions for this force on spawning"),
                    IsSelectedFunction = t =>
                        t.SpawnSpecialInstructions == enumForceSpawnSpecialInstructions.Default,
                    SelectFn = t => t.SpawnSpecialInstructions = enumForceSpawnSpecialInstructions.Default
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_NoRawResources",
                        "Spawn with no raw resources"),
                    ToolTip = _locFile.Get("DropDown_NoRawResources_Tip",
                        "Empty all raw resource containers on spawning"),
                    IsSelectedFunction = t =>
                        t.SpawnSpecialInstructions == enumForceSpawnSpecialInstructions.NoRawResource,
                    SelectFn = t => t.SpawnSpecialInstructions = enumForceSpawnSpecialInstructions.NoRawResource
                }
            );

            // Per-force AI mode override applied when the force spawns.
            DDM_AiModeOverride = new DropDownMenu<WorldStateForce>();
            DDM_AiModeOverride.SetItems(
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_NoAiModeOverride",
                        "No AI mode override on spawn"),
                    ToolTip = _locFile.Get("DropDown_NoAiModeOverride_Tip",
                        "Let nature take it's course and design will probably end up in combat mode."),
                    IsSelectedFunction = t => t.AiModeOverride == WorldStateForceAiModeOverride.None,
                    SelectFn = t => t.AiModeOverride = WorldStateForceAiModeOverride.None
                },
                new DropDownMenuItem<WorldStateForce>()
                {
                    Name = _locFile.Get("DropDown_FleetMoveMode",
                        "Force into Fleet Move Mode."),
                    ToolTip = _locFile.Get("DropDown_FleetMoveMode_Tip",
                        "Force into Fleet Move mode so that in play designs can be given waypoints in the editor which they will follow on spawning. Useful for missions."),
                    IsSelectedFunction = t => t.AiModeOverride == WorldStateForceAiModeOverride.FleetMove,
                    SelectFn = t => t.AiModeOverride = WorldStateForceAiModeOverride.FleetMove
                }
            );

            // Selects whether an HQ ThingToBuild refers to a design or a corporation;
            // Gui_ThingToBuildEdit then shows the matching menu for the Thing value.
            DDM_ThingToBuildType = new DropDownMenuAlt<ThingToBuildType>(TextAnchor.MiddleCenter);
            DDM_ThingToBuildType.SetItems(
                new DropDownMenuAltItem<ThingToBuildType>()
                {
                    Name = _locFile.Get("DropDown_Design","Design"),
                    ToolTip = _locFile.Get("DropDown_Design_Tip","Select a design that we can build"),
                    ObjectForAction = ThingToBuildType.Design
                },new DropDownMenuAltItem<ThingToBuildType>()
                {
                    Name = _locFile.Get("DropDown_Corporation","Corporation"),
                    ToolTip = _locFile.Get("DropDown_Corporation_Tip","Select a corporation that we can build"),
                    ObjectForAction = ThingToBuildType.Corporation
                }
            );
        }

        /// <summary>
        /// Forwards the tab's deactivation to the symbol drawer so its map markers can be released.
        /// </summary>
        public override void NotInUse()
        {
            _symbol.NotInUse();
        }

        /// <summary>
        /// Rebuilds the design menu for forces, the design menu for HQ build entries and the
        /// corporation menu from the currently selected faction. Called from the _selectedFaction
        /// setter and OnGuiActive; returns without touching the existing menus when no faction is
        /// selected.
        /// </summary>
        private void CreateDesignDropDownMenu()
        {
            if (!FactionSelected)
            {
                return;
            }

            // One slot more than the faction's design count, because index 0 is the None entry; a
            // faction with 3 designs yields 4 items.
            var designsOfThisfaction =
                new DropDownMenuItem<WorldStateForce>[_selectedFaction.Designs.DesignCount + 1];
            // The None entry writes FactionObjectId.NoLinkage into DesignId; Gui_ForceEdit
            // replaces a null DesignId with NoLinkage before listing, so this comparison and the
            // FactionId reads of the other items have a value to work with.
            designsOfThisfaction[0] = new DropDownMenuItem<WorldStateForce>()
            {
                Name = _locFile.Get("DropDown_None",
                    "None (only useful for MP map)"),
                ToolTip = _locFile.Get("DropDown_None_Tip",
                    "For multiplayer maps removing default spawns can be useful"),
                IsSelectedFunction = T => T.DesignId == FactionObjectId.NoLinkage,
                SelectFn = T => T.DesignId = FactionObjectId.NoLinkage
            };

            // Design i goes into slot i + 1, keeping slot 0 for None.
            for (var i = 0; i < _selectedFaction.Designs.DesignCount; i++)
            {
                // Declared inside the loop body, so each item's lambdas capture their own design
                // rather than the last one.
                var design = _selectedFaction.Designs.Designs[i];
                designsOfThisfaction[i + 1] = new DropDownMenuItem<WorldStateForce>()
                {
                    Name = design.Name,
                    ToolTip = design.Description.ToString(),
                    SelectFn = T =>
                    {
                        // Goes through ChangeDesignId with the faction specifications instead of
                        // assigning DesignId directly, so whatever that method updates alongside
                        // the id is kept consistent.
                        T.ChangeDesignId(FactionSpecifications.i, design.Id);
                    },
                    IsSelectedFunction = T =>
                    {
                        // A design matches when both faction id and object id match, so two
                        // factions' designs with the same object id are not confused.
                        return T.DesignId.FactionId == design.Id.FactionId &&
                               T.DesignId.ObjectId == design.Id.ObjectId;
                    }
                };
            }

            DDM_Design.SetItems(designsOfThisfaction);

            // Separate menu for HQ ThingToBuild entries, built by CommonDropDownMenus from the
            // same design list.
            DDM_DesignAlt = CommonDropDownMenus.FactionDesigns(_selectedFaction.Designs);

            // Corporations have no None entry, so an empty faction gives an empty menu.
            DDM_Corporation = new DropDownMenuAlt<FactionObjectId>(TextAnchor.MiddleCenter);

            // One item per corporation, with the corporation's Id as the value written into
            // ThingToBuild.Thing.
            var corporationItems = new DropDownMenuAltItem<FactionObjectId>[
                _selectedFaction.Corporations.CorporationCount];
            for (var i = 0; i < corporationItems.Length; i++)
            {
                corporationItems[i] =
                    new DropDownMenuAltItem<FactionObjectId>()
                    {
                        Name = _selectedFaction.Corporations.Corporations[i].Name.ToString(),
                        ToolTip = _selectedFaction.Corporations.Corporations[i].Description.ToString(),
                        ObjectForAction = _selectedFaction.Corporations.Corporations[i].Id
                    };
            }

            DDM_Corporation.SetItems(corporationItems);
        }

        /// <summary>
        /// Rebuilds the special-fleet menu from the selected faction; a null faction leaves the old
        /// menu untouched.
        /// </summary>
        private void CreateSpecialFleetDropDownMenu()
        {
            if (_selectedFaction == null)
            {
                return;
            }

            // Slot 0 is the No Special Fleet entry, so the array is FleetCount + 1 long.
            var specialFleetItems =
                new DropDownMenuItem<WorldStateFleet>[_selectedFaction.SpecialFleets.FleetCount + 1];
            // A fleet whose SpecialFleetId is null or NoLinkage counts as generic, so this entry
            // shows as selected in both cases; choosing it writes NoLinkage and leaves the
            // existing forces as they are.
            specialFleetItems[0] = new DropDownMenuItem<WorldStateFleet>()
            {
                Name = _locFile.Get("DropDown_NoSpecialFleet",
                    "No Special Fleet"),
                ToolTip = _locFile.Get("GenericFleet",
                    "A generic (not special) fleet can be customised as you please"),
                IsSelectedFunction = T => T.SpecialFleetId == null || T.SpecialFleetId == FactionObjectId.NoLinkage,
                SelectFn = T => T.SpecialFleetId = FactionObjectId.NoLinkage
            };

            for (var i = 0; i < _selectedFaction.SpecialFleets.FleetCount; i++)
            {
                // Captured per iteration so each item refers to its own special fleet.
                var F = _selectedFaction.SpecialFleets.SpecialFleets[i];
                specialFleetItems[i + 1] = new DropDownMenuItem<WorldStateFleet>()
                {
                    Name = F.Name.ToString(),
                    ToolTip = F.Description.ToString(),
                    IsSelectedFunction = T => T.SpecialFleetId == F.Id,
                    SelectFn = T =>
                    {
                        // The id must be set before SpecialFleetChoiceMade, which reads it to look
                        // up the special fleet and regenerates the forces from it.
                        T.SpecialFleetId = F.Id;
                        // Choosing a special fleet immediately replaces all existing forces with
                        // the special fleet's blueprints in its formation.
                        SpecialFleetChoiceMade(T);
                    }
                };
            }

            DDM_SpecialFleets.SetItems(specialFleetItems);
        }

        /// <summary>
        /// Per-update work: redraw every marker, let the mouse move whatever is selected, then
        /// apply the move-all or set-reference-frame mode, and finally draw the selected fleet's
        /// spawn constraints.
        /// </summary>
        public override void RegularUpdateEntry()
        {
            // Drawing comes first so the markers carry this update's click callbacks before
            // positions are edited.
            DrawFleetsAndForces();
            HandlePositionAndMoveOrders();

            // Only reachable while no faction is selected, because GUIEntry clears both move flags
            // every time a faction is selected.
            if (_movingObjects)
            {
                // Pivot for the move: the reference frame if the instance has one, else the first
                // resource zone, else the first fleet, else the zero vector.
                var center = Vector3d.Zero;
                var rza = InstanceSpecification.i.ResourceZones.Zones;
                var faction = InstanceSpecification.i.Factions.AllFleets();

                if (InstanceSpecification.i.Header.CommonSettings.HasReferenceFrame)
                {
                    center = InstanceSpecification.i.Header.CommonSettings.ReferenceFrame;
                }
                else if (rza.Count > 0)
                {
                    center = InstanceSpecification.i.ResourceZones.Zones[0].WorldPosition;
                }
                else if (faction.Count > 0)
                {
                    center = faction[0].Position;
                }


                // A completed order gesture from the order drawer supplies both a new position and
                // a rotation about the pivot.
                var f = _orderDrawer.CheckForOrder(new MapReferenceFrame(), 0,
                    PlanetList.MainFrame.UniversalPositionToFramePosition(center), false);

                var position = Vector3d.Zero;
                var rotation = Quaternion.identity;

                var okay = false;
                // An order result takes precedence over a plain left click; a plain click moves
                // without rotating.
                if (f != null)
                {
                    position = f.UniversePosition;
                    rotation = f.Rotation;
                    okay = true;
                }
                else if (GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.HoveringOverGuiElement &&
                         Input.GetMouseButton(0))
                {
                    // Plain left click on the map, ignored while the mouse hovers a GUI panel so
                    // button clicks don't also move everything.
                    position = PlanetList.MainFrame.FramePositionToUniversalPosition(
                        MapCameraControl.GetGameWorldMousePosition());
                    rotation = Quaternion.identity;
                    okay = true;
                }

                // Nothing moves unless one of the two inputs produced a target this update.
                if (okay)
                {
                    foreach (var resourceZone in rza)
                    {
                        // Each item is rotated about the pivot and then shifted by (position -
                        // center). With center (100,0,0), target (150,0,0) and no rotation, a zone
                        // at (110,0,0) ends at (160,0,0).
                        var pos = Angles.RotateAroundPoint(center, rotation, resourceZone.WorldPosition);
                        // After the shift the pivot item itself sits at the target, so the next
                        // update's pivot equals position and, with no rotation, holding the mouse
                        // still moves nothing further.
                        pos = pos + position - center;
                        resourceZone.SetViaUniversePosition(pos);
                    }

                    foreach (var fleet in faction)
                    {
                        var pos = Angles.RotateAroundPoint(center, rotation, fleet.Position);
                        pos = pos + position - center;
                        fleet.Position = pos;
                        // Fleet headings are turned by the same rotation, so the whole layout
                        // rotates rigidly.
                        fleet.Rotation = rotation * fleet.Rotation;
                    }

                    // The reference frame is the pivot when present, so it is moved to the target
                    // to stay the pivot.
                    if (InstanceSpecification.i.Header.CommonSettings.HasReferenceFrame)
                    {
                        InstanceSpecification.i.Header.CommonSettings.ReferenceFrame = position;
                    }
                }
            }
            else if (_movingReferenceFrame)
            {
                // Waits for a left click on the map that is not over a GUI element; other updates
                // leave the mode active.
                var pos = Vector3d.Zero;
                if (GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.HoveringOverGuiElement &&
                    Input.GetMouseButton(0))
                {
                    pos = PlanetList.MainFrame.FramePositionToUniversalPosition(
                        MapCameraControl.GetGameWorldMousePosition());
                    // The clicked map point, converted to universe coordinates, becomes the
                    // instance reference frame.
                    InstanceSpecification.i.Header.CommonSettings.ReferenceFrame = pos;

                    // One click only: the mode ends as soon as the frame is placed.
                    _movingReferenceFrame = false;
                }
            }

            // Constraints are drawn every update relative to the current reference frame, whether
            // or not one is selected in the editor.
            if (FleetSelected)
            {
                if (_selectedFleet.SpawnConstaints != null)
                {
                    // SpawnConstaints may be null for fleets that never had one added, hence the
                    // check above.
                    foreach (var spawnPointConstraint in _selectedFleet.SpawnConstaints.Constraints)
                    {
                        spawnPointConstraint.ViewConstraint(VectorLines.i.Current,
                            InstanceSpecification.i.Header.CommonSettings.ReferenceFrame);
                    }
                }
            }
        }

        /// <summary>
        /// Backing field; all writes go through _selectedFaction so dependent selections and menus
        /// stay in step.
        /// </summary>
        private FactionSpecificationFaction __selectedFaction;

        FactionSpecificationFaction _selectedFaction
        {
            get => __selectedFaction;
            // Setting a different faction clears fleet, force and thing-to-build and rebuilds the
            // faction-dependent menus; assigning the same faction again does nothing.
            set
            {
                if (__selectedFaction != value)
                {
                    __selectedFaction = value;
                    // Goes through the _selectedFleet setter, which also clears the order and
                    // constraint selections.
                    _selectedFleet = null;
                    _selectedForce = null;
                    _selectedThingToBuild = null;

                    // For a null faction this returns early and the old menus remain, but no panel
                    // lists them without a faction.
                    CreateDesignDropDownMenu();
                    CreateSpecialFleetDropDownMenu();
                }
            }
        }

        /// <summary>
        /// Backing field for _selectedFleet. _selectedForce is a plain field, so assigning it
        /// clears nothing else.
        /// </summary>
        private WorldStateFleet __selectedFleet;
        private WorldStateForce _selectedForce;

        bool FactionSelected => _selectedFaction != null;

        /// <summary>
        /// Changing the fleet drops the order, force, constraint and thing-to-build selections,
        /// since each belongs to one fleet; reassigning the same fleet keeps them.
        /// </summary>
        WorldStateFleet _selectedFleet
        {
            get => __selectedFleet;
            set
            {
                if (value != __selectedFleet)
                {
                    // Cleared before the new fleet is stored so no stale selection from the
                    // previous fleet survives.
                    _selectedOrder = null;
                    _selectedForce = null;
                    _constraint = null;
                    __selectedFleet = value;
                    _selectedThingToBuild = null;
                }
            }
        }

        /// <summary>
        /// These flags drive which editor panels GUIEntry shows and which branch
        /// HandlePositionAndMoveOrders takes.
        /// </summary>
        bool FleetSelected => _selectedFleet != null;
        bool ForceSelected => _selectedForce != null;

        /// <summary>
        /// Panel shown only while no faction is selected. It toggles move-all and
        /// set-reference-frame modes, each button clearing the other mode so at most one is active.
        /// </summary>
        void Gui_MoveFrameOfReferencePanel()
        {
            GUILayout.BeginArea(_s.R_MoveRefFramePanel.Unscale()
                , _locFile.Get("Area_ReferenceFrameAdjustment",
                    "Reference frame adjustment"), SO.STYLE_Panel);

            // The first button switches between starting a move-all and cancelling it.
            if (!_movingObjects)
            {
                if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_MoveAllFleetsAndZones",
                        "Move all fleets & resource zones"), new ToolTip(_locFile.Get("Button_MoveAllFleetsAndZones_Tip",
                        "Move all of the fleets and resource zones to a new position. Left click to move position, Right click and hold to also adjust rotation."),
                    200)))
                {
                    _movingObjects = true;
                    _movingReferenceFrame = false;
                }
            }
            else
            {
                if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_CancelMove",
                        "Cancel move"), new ToolTip(_locFile.Get("Button_CancelMove_Tip", "Click to cancel"), 200)))
                {
                    _movingObjects = false;
                    _movingReferenceFrame = false;
                }
            }

            // While waiting for the reference frame click, only the cancel button is shown.
            if (!_movingReferenceFrame)
            {
                // Actual placement happens in RegularUpdateEntry on the next left click away from
                // the GUI.
                if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_SetReferenceFrame",
                        "Set Reference Frame"), new ToolTip(_locFile.Get("Button_SetReferenceFrame_Tip",
                        "Click to allow setting of the reference frame (performed with a left click on the map afterwards). Giving a scenario a reference frame allows easy movement of all fleets and forces and also displays the instance on some of the map editor tabs to help avoid changes to heightmaps breaking missions. "),
                    200)))
                {
                    _movingReferenceFrame = true;
                    _movingObjects = false;
                }

                // Remove is offered only when the instance already has a reference frame.
                if (InstanceSpecification.i.Header.CommonSettings.HasReferenceFrame)
                {
                    if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_RemoveReferenceFrame",
                            "Remove Reference Frame"), new ToolTip(_locFile.Get("Button_RemoveReferenceFrame_Tip",
                            "Removing the reference frame may be desirable if you have a campaign that large parts of the game world."),
                        200)))
                    {
                        _movingReferenceFrame = false;
                        _movingObjects = false;

                        // Removal writes the vector (-1,-1,-1) into ReferenceFrame; no separate
                        // flag is changed here.
                        InstanceSpecification.i.Header.CommonSettings.ReferenceFrame = new Vector3d(-1, -1, -1);
                    }
                }
            }
            else
            {
                if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_CancelSetReferenceFrame",
                        "Cancel set reference frame"), new ToolTip(_locFile.Get("Button_CancelSetReferenceFrame_Tip",
                        "Click to stop the reference frame setting."), 200)))
                {
                    _movingReferenceFrame = false;
                    _movingObjects = false;
                }
            }

            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws the editor for this frame. Panels nest by selection: faction list always, then
        /// either fleet list or the reference-frame and error panels, then fleet, force, order and
        /// constraint editors as each selection exists.
        /// </summary>
        public override void GUIEntry()
        {
            // Runs first because a click here can change the faction and clear every lower
            // selection before the later panels are drawn.
            Gui_FactionSelector();
            // With a faction selected, move-all and reference-frame modes are cancelled each
            // frame, so those modes only work from the no-faction view.
            if (FactionSelected)
            {
                Gui_FleetSelector();
                _movingObjects = false;
                _movingReferenceFrame = false;
            }
            else
            {
                // The reference-frame panel and the error list for all factions share the space
                // the fleet list would use.
                Gui_MoveFrameOfReferencePanel();
                Gui_CommonErrorPanel();
            }

            if (FleetSelected)
            {
                Gui_FleetEdit();
            }

            // The force editor reads _selectedFleet too; a force is only assigned together with
            // its fleet.
            if (ForceSelected)
            {
                Gui_ForceEdit();
            }

            if (OrderSelected)
            {
                Gui_OrderEditor();
            }

            if (ConstraintSelected)
            {
                Gui_ConstraintEditor();
            }

            // Draws the text for any order gesture in progress, including the one used by
            // move-all.
            _orderDrawer.GUI_DrawOrderText();

            // Fleet and force symbols are hidden while a move-all or reference-frame placement is
            // pending.
            if (!_movingObjects && !_movingReferenceFrame)
            {
                _symbol.GUIEntry();
            }

            // Shows other instances that have reference frames, and the map teleporter icon.
            RefFrameDisplay.DisplayInstancesWithReferenceFramesOnMap();
            MapTeleporter.Instance.DisplayIcon(_s.R_TeleportIconPosition.Unscale());

            HelpButtons.HelpButton(_s.R_Help.Unscale(),
                _locFile.Get("Button_Wsf&",
                    "WSF&F"), EditorHelpTabs.InstanceFleets,
                new ToolTip(_locFile.Get("Button_Wsf&_Tip", "Learn about placing fleets and forces."),
                    200));
            // Last, so the status panel reflects the mode set by HandlePositionAndMoveOrders
            // during this update.
            Gui_DisplayNowOrdering();
        }

        /// <summary>
        /// Hint panel telling the user what a right click on the map will do, based on
        /// _nowOrdering.
        /// </summary>
        void Gui_DisplayNowOrdering()
        {
            // None means nothing is selected that the mouse can move, and no panel is drawn.
            if (_nowOrdering != NowOrdering.None)
            {
                GUILayout.BeginArea(_s.R_NowOrdering.Unscale(),
                    new GUIContent(_locFile.Get("Area_CurrentlyControlling",
                            "Currently controlling..."),
                        "nowordering"),
                    SO.STYLE_Panel);

                var tex = "";

                // Each case matches a branch of HandlePositionAndMoveOrders; an unlisted value
                // would show an empty box.
                switch (_nowOrdering)
                {
                    case NowOrdering.Order:
                        tex = _locFile.Get("String_Order",
                            "Right click to move the movement order for the fleet");
                        break;
                    case NowOrdering.Fleet:
                        tex = _locFile.Get("String_Fleet",
                            "Right click to move the fleet");
                        break;
                    case NowOrdering.Force:
                        tex = _locFile.Get("String_Force",
                            "Right click to move the force");
                        break;
                    case NowOrdering.ForceCannotBecauseSpecial:
                        tex = _locFile.Get("String_ForceCannotBecauseSpecial",
                            "Cannot move forces in a special fleet");
                        break;

                    case NowOrdering.ForceMoveFleetBecauseFlagship:
                        tex = _locFile.Get("String_ForceMoveFleetBecauseFlagship",
                            "Right click to move the flagship force, which will move the fleet too");
                        break;
                    case NowOrdering.FleetConstraint:
                        tex = _locFile.Get("String_FleetConstraint",
                            "Right click and drag to set fleet placement constraints");
                        break;
                }

                // tex starts empty, so a mode without text still draws a blank box rather than
                // failing.
                GUILayout.Box(tex);

                GUILayout.EndArea();
            }
        }

        /// <summary>
        /// Lists validation errors for every faction in the instance; a fresh holder per faction
        /// keeps each faction's messages under its own name.
        /// </summary>
        void Gui_CommonErrorPanel()
        {
            GUILayout.BeginArea(_s.R_CommonErrorPanel.Unscale()
                , new GUIContent(_locFile.Get("Area_Errors",
                    "Errors"), "Errors"), SO.STYLE_Panel);

            _commonErrorScroll = GUILayout.BeginScrollView(_commonErrorScroll);
            // Iterates the instance's factions rather than the faction specifications, so factions
            // absent from the instance are not listed.
            foreach (var faction in InstanceSpecification.i.Factions.Factions)
            {
                var holder = new ErrorReturnHolder();
                GUILayout.Label(faction.FactionSpec.Name);
                // Each fleet's Check result is merged into the faction's holder before it is
                // displayed with any offered fixes.
                faction.Fleets.Fleets.ForEach(f => holder.Combine(f.Check()));
                holder.DisplayErrorMessagesAndFixes();
            }

            GUILayout.EndScrollView();


            GUILayout.EndArea();
        }

        /// <summary>
        /// Scroll positions are kept across frames because GUILayout returns the new position from
        /// each BeginScrollView.
        /// </summary>
        private Vector2 _commonErrorScroll;

        private Vector2 _forceEditScroll;

        /// <summary>
        /// Edits the selected force. Called only when ForceSelected; it also reads _selectedFleet,
        /// which is always set with the force.
        /// </summary>
        void Gui_ForceEdit()
        {
            GUILayout.BeginArea(_s.R_ForceEditPanel.Unscale()
                , _locFile.Get("Area_ForceEditor",
                    "Force Editor"), SO.STYLE_Panel);
            _forceEditScroll = GUILayout.BeginScrollView(_forceEditScroll, SO.STYLE_ScrollView);

            // Text fields write back every frame; immediate-mode GUI returns the current text even
            // when unchanged.
            _selectedForce.Name = GUILayout.TextField(_selectedForce.Name, _ss.STYLE_NameBox);

            MapEditorGuiCommon.DisplayHeader(_selectedForce.ConstructableType.ToString().ToUpper(),
                new ToolTip(_locFile.Get("Display_TypeOfConstructable_Tip",
                    "The type of constructable")));

            _selectedForce.Description = GUILayout.TextArea(_selectedForce.Description, _ss.STYLE_DescriptionBox);

            // The false argument is passed to every DropDownMenu.List call here.
            DDM_ForceState.List(_selectedForce, false);

            // Control limitations only apply to single-player missions, so other instance types
            // hide the menu.
            if (InstanceSpecification.i.Header.IsSinglePlayerMission)
            {
                DDM_ControlLimitations.List(I => _selectedForce.ControlLimitation == I,
                    I => _selectedForce.ControlLimitation = I);
            }

            // Forces of a special fleet get their design from the special fleet, so the design
            // can't be picked by hand.
            if (!_selectedFleet.IsSpecial)
            {
                // A null DesignId becomes NoLinkage before listing; the design items read
                // DesignId.FactionId, and the None item compares against NoLinkage.
                _selectedForce.DesignId = _selectedForce.DesignId ?? FactionObjectId.NoLinkage;
                DDM_Design.List(_selectedForce, false);
            }

            DDM_Mandate.List(_selectedForce, false);

            // A prescribed force can't be swapped, so replacement sources would have no effect and
            // are hidden.
            if (_selectedForce.Mandate != enumForceMandate.prescribed)
            {
                DDM_ReplacementOptions.List(_selectedForce, false);
            }

            _selectedForce.Tag = MapEditorGuiCommon.StringEditor(
                _locFile.Get("Input_Tag",
                    "Tag"),
                _selectedForce.Tag,
                new ToolTip(_locFile.Get("Input_Tag_Tip",
                        "In story missions, forces in subsequent missions that share the same tag will share the same player designs automatically. So if you win one mission using blueprint A and the next mission has a vehicle with the same tag it will automatically try and assign blueprint A to the mission"),
                    200f));

            DDM_SpawnSpecialInstructions.List(_selectedForce, false);
            DDM_AiModeOverride.List(_selectedForce, false);

            // Shown for reference only; the value is not editable here.
            MapEditorGuiCommon.DisplayObjectId(
                _locFile.Get("Display_UniqueId",
                    "Unique Id"),
                _selectedForce.Id.Id,
                new ToolTip(_locFile.Get("Display_UniqueId_Tip",
                        "The unique Id should never be the same for two forces and you should not consider changing it at any point"),
                    200));

            // One button toggles flagship status depending on the current state.
            if (_selectedForce.IsFlagship)
            {
                if (MapEditorGuiCommon.StandardButton(
                    _locFile.Get("Button_RemoveFlagship",
                        "Remove flagship"),
                    new ToolTip(_locFile.Get("Button_RemoveFlagship_Tip",
                            "Leave this force without a flagship"),
                        200)))
                {
                    _selectedForce.IsFlagship = false;
                }
            }
            else
            {
                if (MapEditorGuiCommon.StandardButton(
                    _locFile.Get("Button_MakeFlagship",
                        "Make flagship"),
                    new ToolTip(_locFile.Get("Button_MakeFlagship_Tip",
                            "Make this force the flagship"),
                        200)))
                {
                    // Only one flagship per fleet: every other force is cleared first.
                    foreach (var force in _selectedFleet.Forces)
                    {
                        force.IsFlagship = false;
                    }

                    _selectedForce.IsFlagship = true;
                    // The fleet origin moves onto the new flagship and takes on its heading, then
                    // the flagship is zeroed locally. With the fleet at (0,0,0) unrotated and the
                    // force at local (10,0,0), the fleet moves to (10,0,0) and the force stays
                    // where it was, while other forces, whose local offsets are unchanged, shift
                    // by 10.
                    _selectedFleet.Position = Transforms.LocalToGlobal(_selectedForce.PositionInFleet,
                        _selectedFleet.Position, _selectedFleet.Rotation);
                    // Rotation is combined before the local yaw is zeroed so the flagship keeps
                    // its world heading.
                    _selectedFleet.Rotation = _selectedForce.RotationInFleet * _selectedFleet.Rotation;
                    _selectedForce.YawRotationInFleet = 0;
                    _selectedForce.PositionInFleet = Vector3.zero;
                }
            }

            // Minimum fractional RP cost changes in steps of 0.02 and is clamped to 0..1; the
            // parse lambda falls back to 0 via ReturnIfSuccess.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MinimumFractionalRpCost",
                    "Minimum Fractional RP Cost"), _selectedForce.MinimumRPFractionalCost, 2, t => t - 0.02f,
                t => t + 0.02f,
                s => s.ReturnIfSuccess(0), t => Mathf.Clamp(t, 0, 1), t => _selectedForce.MinimumRPFractionalCost = t,
                new ToolTip(_locFile.Get("Option_MinimumFractionalRpCost_Tip",
                        "The minimum RP cost that this force can have. Used in multiplayer games to ensure roughly even spends across a fleet. Set to 0 to ignore this value."),
                    200f), false);
            // The distance readout is only meaningful when positions are measured from an instance
            // origin.
            if (InstanceSpecification.i.Header.CommonSettings.ReferenceFrameType ==
                ReferenceFrameMode.InstanceOrigin)
            {
                var refFrame = InstanceSpecification.i.Header.CommonSettings.ReferenceFrame;
                // The force's world position is its local fleet offset transformed by the fleet's
                // position and rotation, the same transform used for drawing and spawning.
                var forcePosition =
                    Transforms.LocalToGlobal(_selectedForce.PositionInFleet, _selectedFleet.Position,
                        _selectedFleet.Rotation);
                GUILayout.Box(_locFile.Format("Box_Origin",
                    "{0}m from origin",
                    (refFrame - forcePosition).magnitude.ToLargeReadable()));
            }

            // May be null when the fleet is generic or its special fleet can't be found.
            var ssFleet = WorldSpecificationFactionSpecialFleets.GetSpecialFleetOfFaction(_selectedFleet.SpecialFleetId);
            // Deletion is allowed for generic fleets, or for special fleets that are found and
            // don't fix their force count; a special fleet that can't be found offers no delete
            // button.
            if (!_selectedFleet.IsSpecial || (ssFleet != null && !ssFleet.ExactNumberOfForces))
            {
                if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisForce",
                        "Delete this force"),
                    new ToolTip(_locFile.Get("Button_DeleteThisForce_Tip",
                            "Permanently remove this force from the fleet. You can only do this if the fleet is not special or has an unspecified number of forces"),
                        200)))
                {
                    // Deletion happens later in the popup callback, not in this frame.
                    GuiPopUp.Instance.Add(new PopupConfirmation(
                        _locFile.Format("Popup_Delete",
                            "Delete {0}?",
                            _selectedForce.Name),
                        _locFile.Format("Popup_Delete_Desc",
                            "Are you sure you want to delete {0}?",
                            _selectedForce.Name),
                        b =>
                        {
                            // Only a confirmed popup removes the force; the selection is cleared
                            // so the force editor closes.
                            if (b)
                            {
                                _selectedFleet.Forces.Remove(_selectedForce);
                                _selectedForce = null;
                            }
                        }));
                }
            }

            if (MapEditorGuiCommon.StandardButton(
                _locFile.Get("Button_FocusOnThisForce",
                    "Focus on this force"),
                new ToolTip(_locFile.Get("Button_FocusOnThisForce_Tip",
                        "Move the camera to view this force"),
                    200)))
            {
                // Centres the camera on the force's world position, computed from its fleet
                // offset.
                iCamera.CentreOnUniversePosition(Transforms.LocalToGlobal(_selectedForce.PositionInFleet,
                    _selectedFleet.Position, _selectedFleet.Rotation));
            }

            if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_OpenDesignInfo",
                    "Open Design info for this force"),
                new ToolTip(_locFile.Get("Button_OpenDesignInfo_Tip",
                        "Swaps back to Faction Specification tab and opens this design"),
                    200)))
            {
                // Shows the design by id in the faction specification view.
                WorldMap.Instance.ShowDesign(_selectedForce.DesignId);
            }


            if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_SpawnThisForce",
                    "Spawn this force [30s]"),
                new ToolTip(_locFile.Get("Button_SpawnThisForce_Tip",
                        "Spawn the force for 30 seconds to see what it's placement looks like."),
                    200)))
            {
                // The button label and the lifetime passed here are both 30 seconds.
                SpawnForce(_selectedFleet, _selectedForce, 30);
            }
            // Re-checked because the popup callback can clear the selection.
            if (ForceSelected) _selectedForce.Check().DisplayErrorMessagesAndFixes();
            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Spawns a temporary copy of force f at its place in fleet F, for t seconds. Does nothing
        /// when the force's design can't be resolved.
        /// </summary>
        void SpawnForce(WorldStateFleet F, WorldStateForce f, float t)
        {
            var blueprint =
                WorldSpecificationFactionDesigns.GetDesignOfFaction(f.DesignId);
            // A missing design means nothing to load, so no object is spawned.
            if (blueprint != null)
            {
                // Position and rotation come from the force's local offset and local rotation,
                // transformed by the fleet's frame.
                var pos = Transforms.LocalToGlobal(f.PositionInFleet, F.Position,
                    F.Rotation);
                var rot = Transforms.LocalRotationToGlobalRotation(f.RotationInFleet, F.Rotation);
                // The blueprint file is loaded and built with IgnoreDamage and Creative spawn
                // flags, names the force, and belongs to the force's faction.
                var main = new BlueprintInitialisation().Run(
                    new BlueprintPositioning(pos, rot),
                    new Blueprint2Construct(
                        blueprint.GetBlueprintFile(true).Load(true),
                        SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
                    {
                        AssignNameToForce = true,
                    },
                    f.FactionId);

                // The spawned construct removes itself after t seconds.
                main.BeginDestructionTimer(t);
            }
        }

        private Vector2 _factionListScroll;

        /// <summary>
        /// Lists every faction from the specifications that also exists in the instance; clicking a
        /// row toggles it as the selected faction.
        /// </summary>
        void Gui_FactionSelector()
        {
            GUILayout.BeginArea(_s.R_FactionSelectPanel.Unscale()
                , _locFile.Get("Area_FactionSelection",
                    "Faction Selection"), SO.STYLE_Panel);
            _factionListScroll = GUILayout.BeginScrollView(_factionListScroll, SO.STYLE_ScrollView);

            // Faction specifications supply the order and the names; the instance supplies the
            // fleet count.
            foreach (var faction in FactionSpecifications.i.Factions)
            {
                // Factions not present in this instance are skipped.
                var fInstance = InstanceSpecification.i.Factions.GetFaction(faction.Id);
                if (fInstance == null)
                {
                    continue;
                }

                // Reference comparison, so a faction object replaced in the specifications no
                // longer matches the selection.
                var selected = faction == _selectedFaction;

                if (MapEditorGuiCommon.ObjectForSelection(
                    _locFile.Format("Object_Fleet",
                        "<color=cyan>[{0}]</color>{1}",
                        fInstance.Fleets.FleetCount,
                        faction.Name), new ToolTip(faction.Description.ToString(), 200), selected))
                {
                    // Clicking the selected faction deselects it; clicking another selects it
                    // through the setter, which clears lower selections.
                    _selectedFaction = !selected ? faction : null;
                    // The setter rebuilds this menu only when the faction changed, so it is
                    // rebuilt here again on every selecting click.
                    if (_selectedFaction != null)
                        CreateSpecialFleetDropDownMenu();
                }
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        private Vector2 _fleetListScroll;

        /// <summary>
        /// Lists the selected faction's fleets in this instance and offers adding a new fleet.
        /// Called only when a faction is selected.
        /// </summary>
        void Gui_FleetSelector()
        {
            GUILayout.BeginArea(_s.R_FleetSelectPanel.Unscale()
                , _locFile.Get("Area_FleetSelection",
                    "Fleet Selection"), SO.STYLE_Panel);
            _fleetListScroll = GUILayout.BeginScrollView(_fleetListScroll, SO.STYLE_ScrollView);

            foreach (var fleet in _selectedFaction.InstanceFleets.Fleets)
            {
                var selected = _selectedFleet == fleet;

                // A fleet is marked in play when any of its forces is in play; with no forces it
                // is not.
                var inPlay = false;
                if (fleet.Forces.Any(t => t.State == enumForceState.InPlay))
                {
                    inPlay = true;
                }

                if (MapEditorGuiCommon.ObjectForSelection(
                    _locFile.Format("Object_InPlay",
                        "{0} + {1}",
                        fleet.Name,
                        inPlay ? "<color=cyan>[in play]</color>" : ""),
                    new ToolTip(""), selected))
                {
                    // Clicking the selected fleet deselects it; the setter clears the fleet's
                    // lower selections either way.
                    _selectedFleet = !selected ? fleet : null;
                }
            }

            if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_AddNewFleet",
                    "Add new fleet"),
                new ToolTip(_locFile.Format("Button_AddNewFleet_Tip",
                        "Add a new fleet for {0}",
                        _selectedFaction.Name),
                    200)))
            {
                // The new fleet is added through AddFleetEditor, whose returned fleet becomes the
                // selection; its name source is set to custom.
                _selectedFleet = _selectedFaction.InstanceFleets.AddFleetEditor(new WorldStateFleet()
                {
                    Name = _locFile.Get("String_NewFleet",
                        "New fleet"),
                    eNameSource = enumNameSource.custom
                });
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        private Vector2 _fleetEditScroll = Vector2.zero;

        private SpawnPointConstraint __constraint;

        /// <summary>
        /// Setting a non-null constraint clears the order and force selections so the constraint
        /// owns the mouse; setting null clears only the constraint.
        /// </summary>
        SpawnPointConstraint _constraint
        {
            get => __constraint;
            set
            {
                // Clearing the order and force also keeps HandlePositionAndMoveOrders in its
                // constraint branch, since that branch is checked after orders.
                if (value != null)
                {
                    __constraint = value;
                    _selectedOrder = null;
                    _selectedForce = null;
                }
                else
                {
                    __constraint = null;
                }
            }
        }

        bool ConstraintSelected => _constraint != null;

        /// <summary>
        /// Edits the selected fleet: name, special-fleet link, force list, movement orders, spawn
        /// time, HQ flag, multiplayer spawn constraints, focus and delete. Opens the fortress
        /// editor afterwards for HQ fleets.
        /// </summary>
        void Gui_FleetEdit()
        {
            GUILayout.BeginArea(_s.R_FleetEditPanel.Unscale()
                , _locFile.Get("Area_FleetEditor",
                    "Fleet Editor"), SO.STYLE_Panel);
            _fleetEditScroll = GUILayout.BeginScrollView(_fleetEditScroll, SO.STYLE_ScrollView);

            _selectedFleet.Name = GUILayout.TextField(_selectedFleet.Name, _ss.STYLE_NameBox);

            // The faction name is read null-safely in case the fleet's faction id has no
            // specification.
            MapEditorGuiCommon.DisplayFactionObjectId(_selectedFleet.Id.FactionId.Id, _selectedFleet.Id.ObjectId.Id,
                _selectedFleet.Id.FactionSpec()?.Name);

            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_SpecialFleet",
                    "Special Fleet?"), new ToolTip(_locFile.Get("Display_SpecialFleet_Tip",
                    "Registering as a special fleet defines what forces are in the fleet. If the special fleet has no defined number of forces you'll be able to add forces to the fleet. If you don't register as a special fleet you can select any combination of forces that you like for the fleet."),
                200));
            // Choosing a special fleet here regenerates the fleet's forces at once through
            // SpecialFleetChoiceMade.
            DDM_SpecialFleets.List(_selectedFleet, false);


            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Forces",
                    "Forces"), new ToolTip(_locFile.Get("Display_Forces_Tip",
                    "Below you'll find the list of forces in the fleet, and buttons for adding new forces (if appropriate). Select a force to open the force editor panel, and to control the position of the force (right click on the map)"),
                200));
            // Force rows show a cyan marker for the flagship and use the design name, or a
            // fallback text, as the tooltip.
            for (var i = 0; i < _selectedFleet.ForceCount; i++)
            {
                var force = _selectedFleet.Forces[i];
                var selected = force == _selectedForce;

                // Looked up per row just for the tooltip; null means the force's design id doesn't
                // resolve.
                var des =
                    WorldSpecificationFactionDesigns.GetDesignOfFaction(force.DesignId);

                if (MapEditorGuiCommon.ObjectForSelection(
                    (force.IsFlagship ? _locFile.Get("Object_Flagship",
                        "<color=cyan>[F]</color>") : "") + force.Name,
                    new ToolTip(des != null ? des.Name : _locFile.Get("Tip_NoValidDesign",
                        "No valid design")), selected))
                {
                    // Assigns the plain field, so the order and constraint selections are left as
                    // they are.
                    _selectedForce = !selected ? force : null;
                }
            }


            // Generic fleets can always add forces; special fleets only when their force count
            // isn't fixed.
            if (!_selectedFleet.IsSpecial)
            {
                if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_AddForce",
                        "Add force"),
                    new ToolTip(_locFile.Get("Button_AddForce_Tip",
                            "Add a force to the fleet. This is only possible for \"Generic\" fleets"),
                        200)))
                {
                    _selectedForce = AddGenericForceToFleet(_selectedFleet);
                }
            }
            else
            {
                // Looked up through the faction named in the special fleet id, not the fleet's own
                // faction.
                var ssFleet = FactionSpecifications.i.GetFaction(_selectedFleet.SpecialFleetId.FactionId).SpecialFleets
                    .GetFleet(_selectedFleet.SpecialFleetId.ObjectId);
                if (ssFleet != null)
                {
                    // With an exact count the special fleet defines every force, so no add button
                    // is shown.
                    if (!ssFleet.ExactNumberOfForces)
                    {
                        if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_AddForceToSpecialFleet",
                                "Add force to special fleet"),
                            new ToolTip(_locFile.Get("Button_AddForceToSpecialFleet_Tip",
                                    "Add a force to the fleet. This is only possible when \"Exact Number Of Forces\" is set false for the special fleet."),
                                200)))
                        {
                            // A generic force is added first so ForceCount grows by one;
                            // SpecialFleetChoiceMade then rebuilds every force from the special
                            // fleet using that new count.
                            _selectedForce = AddGenericForceToFleet(_selectedFleet);

                            SpecialFleetChoiceMade(_selectedFleet);
                        }
                    }
                }
                else
                {
                    // A dangling special-fleet link is removed on the spot and logged, turning the
                    // fleet back into a generic one.
                    _selectedFleet.SpecialFleetId = FactionObjectId.NoLinkage;
                    AdvLogger.LogWarning(_locFile.Format("Popup_SpecialFleetNotFound_Desc",
                        "Fleet ({0}) had a special fleet linkage but it did not point to a valid special fleet. The linkage has been removed.",
                        _selectedFleet.Name));
                }
            }

            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_MovementOrders",
                    "Movement orders"), new ToolTip(_locFile.Get("Display_MovementOrders_Tip",
                    "Add movement orders to the fleet."),
                200));

            // Orders are labelled by list index, so deleting one renumbers those after it.
            for (var i = 0; i < _selectedFleet.OrderCount; i++)
            {
                var order = _selectedFleet.Orders[i];
                var selected = _selectedOrder == order;

                if (MapEditorGuiCommon.ObjectForSelection(_locFile.Format("Object_Order",
                            "Order: {0}",
                            i),
                        new ToolTip(_locFile.Get("Object_Order_Tip",
                            "Select this order to allow you to change it")),
                        selected))
                {
                    // Selecting an order makes HandlePositionAndMoveOrders move that order rather
                    // than the fleet.
                    _selectedOrder = !selected ? order : null;
                }
            }

            if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewOrder",
                    "Add a new order"),
                new ToolTip(_locFile.Get("Button_NewOrder_Tip",
                        "Add an order for this fleet. You can specify the location and the objective of the order"),
                    200)))
            {
                // A new order starts at the fleet's current position as a point reference with no
                // speed limit, and becomes the selected order.
                _selectedOrder = _selectedFleet.AddOrder(new WorldStateFleetOrder()
                {
                    OrderReferenceType = enumFleetIdealPositionReferenceType.point,
                    OrderPosition = _selectedFleet.Position,
                    SpeedLimit = float.PositiveInfinity
                });
            }


            // Spawn time changes in steps of 10 and is clamped to 0..3600000; the parse lambda
            // falls back to 0.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SpawnTime",
                    "Spawn time"), _selectedFleet.SpawnTime, 0,
                t => t - 10, t => t + 10, s => s.ReturnIfSuccess(0),
                t => Mathf.Clamp(t, 0, 3600000f), t => _selectedFleet.SpawnTime = t,
                new ToolTip(_locFile.Get("Option_SpawnTime_Tip",
                        "The spawn time of the fleet sets when this fleet will enter the world. Useful for story missions or campaigns. You cannot assign a spawn point to a force that does not spawn at time 0."),
                    200), false);

            // Toggling HQ on opens the fortress editor below on the same frame.
            _selectedFleet.IsHq = GUILayout.Toggle(_selectedFleet.IsHq,
                _locFile.Get("Toggle_FactionHq",
                    "Faction HQ?"));

            // Spawn constraints are only edited for multiplayer instances.
            if (InstanceSpecification.i.Header.Type == InstanceType.Multiplayer)
            {
                if (_selectedFleet.SpawnConstaints != null)
                {
                    foreach (var spawnConstraint in _selectedFleet.SpawnConstaints.Constraints)
                    {
                        var selected = spawnConstraint == _constraint;

                        if (MapEditorGuiCommon.ObjectForSelection(spawnConstraint.Name,
                            new ToolTip(spawnConstraint.SummaryDescription),
                            selected))
                        {
                            // Goes through the _constraint setter, which clears the order and
                            // force selections when a constraint is chosen.
                            _constraint = !selected ? spawnConstraint : null;
                        }
                    }
                }


                if (MapEditorGuiCommon.NewButton(
                    _locFile.Get("Button_SpawningConstraint",
                        "Create a spawning constraint"),
                    new ToolTip(_locFile.Get("Button_SpawningConstraint_Tip",
                            "Spawning constraints are used in Multiplayer games to allow the players to change the spawn positions of their fleets before the battle starts."),
                        200)))
                {
                    // The newly added constraint becomes the selection and can be shaped by
                    // dragging on the map.
                    _constraint = _selectedFleet.AddSpawnConstraint(new SpawnPointConstraint());
                }
            }

            if (MapEditorGuiCommon.StandardButton(
                _locFile.Get("Button_FocusOnThisFleet",
                    "Focus on this fleet"),
                new ToolTip(_locFile.Get("Button_FocusOnThisFleet_Tip",
                        "Move the camera to view this fleet"),
                    200)))
            {
                // Centres on the fleet origin, which for a fleet with a flagship is the flagship's
                // position.
                iCamera.CentreOnUniversePosition(_selectedFleet.Position);
            }

            if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisFleet",
                    "Delete this fleet"),
                new ToolTip(_locFile.Get("Button_DeleteThisFleet_Tip",
                        "Permanently delete this fleet"),
                    200)))
            {
                GuiPopUp.Instance.Add(new PopupConfirmation(
                    _locFile.Format("Popup_Delete2",
                        "Delete {0}?",
                        _selectedFleet.Name),
                    _locFile.Format("Popup_Delete2_Desc",
                        "Are you sure you want to delete {0}?",
                        _selectedFleet.Name),
                    b =>
                    {
                        // Confirmed deletion removes the fleet from the faction's instance fleets;
                        // clearing the selection through the setter also drops its force, order
                        // and constraint.
                        if (b)
                        {
                            _selectedFaction.InstanceFleets.Fleets.Remove(_selectedFleet);
                            _selectedFleet = null;
                        }
                    }));
            }

            // Checked again because the popup callback can clear the selection.
            if (FleetSelected) _selectedFleet.Check().DisplayErrorMessagesAndFixes();

            GUILayout.EndScrollView();

            GUILayout.EndArea();

            // Drawn after EndArea so the fortress panel is a separate area rather than nested
            // inside the fleet editor.
            if (_selectedFleet.IsHq)
            {
                Gui_FortressEdit();
            }
        }

        private Vector2 _fortressEditScroll;

        /// <summary>
        /// Edits the HQ settings of the selected fleet and its list of things to build; called only
        /// for fleets with IsHq set.
        /// </summary>
        void Gui_FortressEdit()
        {
            GUILayout.BeginArea(_s.R_FortressEdit.Unscale()
                , _locFile.Get("Area_FortressEditor",
                    "Fortress Editor"), SO.STYLE_Panel);
            _fortressEditScroll = GUILayout.BeginScrollView(_fortressEditScroll);

            // Starting fleet creation points change in steps of 5 and are clamped to 0..500.
            MapEditorGuiCommon.EditAttributePlusMinus(
                _locFile.Get("Option_HqStartingFleetCreationPoints",
                    "Hq Starting Fleet Creation Points"), _selectedFleet.HqFleetInfo.Strength, 0, t => t - 5,
                t => t + 5, s => s.ReturnIfSuccess(0), t => Mathf.Clamp(t, 0, 500),
                t => _selectedFleet.HqFleetInfo.Strength = t,
                new ToolTip(_locFile.Get("Option_HqStartingFleetCreationPoints_Tip",
                        "Set this to 0 if you want a delay before the HQ creates a fleet. Setting it very high can mean many fleets are spawned when the game starts."),
                    200f), false);

            // Growth changes in steps of 0.1 and is clamped to 0..5.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_HqFleetCreationGrowth",
                    "Hq Fleet Creation Growth"), _selectedFleet.HqFleetInfo.Growth, 1, t => t - 0.1f,
                t => t + 0.1f, s => s.ReturnIfSuccess(0), t => Mathf.Clamp(t, 0, 5),
                t => _selectedFleet.HqFleetInfo.Growth = t,
                new ToolTip(_locFile.Get("Option_HqFleetCreationGrowth_Tip",
                        "1 is standard growth rate. Growth rate depends on the number of resource zones the faction owns."),
                    200f), false);

            // Created fleet strength changes in steps of 5 and is clamped to 10..500, so it can
            // never drop below 10.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_StrengthOfFleetsCreated",
                    "Strength of fleets created"), _selectedFleet.HqFleetInfo.FleetCreationStrength, 0, t => t - 5,
                t => t + 5, s => s.ReturnIfSuccess(0), t => Mathf.Clamp(t, 10, 500),
                t => _selectedFleet.HqFleetInfo.FleetCreationStrength = t,
                new ToolTip(_locFile.Get("Option_StrengthOfFleetsCreated_Tip",
                        "About 40 is enough for a reasonable fleet."),
                    200f), false);

            // Each HQ fleet carries its own primary flag; nothing here stops two HQs of one team
            // from both being primary.
            _selectedFleet.HqFleetInfo.IsPrimaryHq = MapEditorGuiCommon.BoolEditor(
                _locFile.Get("Toggle_IsPrimaryHq",
                    "Is primary HQ?"),
                _selectedFleet.HqFleetInfo.IsPrimaryHq,
                _locFile.Get("Toggle_IsPrimaryHq_Desc",
                    "Select one primary HQ per team- this will help the strategic AI figure things out."));

            // Clicking an entry toggles it as the selected thing to build, which opens its editor
            // below.
            foreach (var thing in _selectedFleet.HqFleetInfo.ThingsToBuild)
            {
                var selected = thing == _selectedThingToBuild;
                if (MapEditorGuiCommon.ObjectForSelection(thing.GetName(), thing.GetToolTip(), selected))
                {
                    _selectedThingToBuild = !selected ? thing : null;
                }
            }

            if (MapEditorGuiCommon.NewButton(
                _locFile.Get("Button_AddNewCategoryOfThing",
                    "Add new category of thing to build"),
                new ToolTip(_locFile.Get("Button_AddNewCategoryOfThing_Tip",
                        "Without a category the fortress will build all sorts of things (special fleets, generic fleets). You can specify a categoy and that will force it to only build things from that category."),
                    200)))
            {
                // A new entry is created, selected and appended to the fleet's list.
                _selectedThingToBuild = new ThingToBuild();
                _selectedFleet.HqFleetInfo.ThingsToBuild.Add(_selectedThingToBuild);
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();


            // Returns early when no entry is selected, so only the fortress panel shows.
            Gui_ThingToBuildEdit();
        }

        private Vector2 _thingToBuildEditScroll;
        private ThingToBuild _selectedThingToBuild;

        /// <summary>
        /// Edits the selected thing to build: its type, then either a design or a corporation as
        /// Thing, plus deletion.
        /// </summary>
        void Gui_ThingToBuildEdit()
        {
            if (_selectedThingToBuild == null)
            {
                return;
            }

            GUILayout.BeginArea(_s.R_ThingToBuildEdit.Unscale()
                , _locFile.Get("Area_BuildEditor",
                    "Thing To Build Editor"), SO.STYLE_Panel);
            _thingToBuildEditScroll = GUILayout.BeginScrollView(_thingToBuildEditScroll);

            // Changing the type leaves Thing as it was, so a design id can stay stored after
            // switching to Corporation until a new value is picked.
            DDM_ThingToBuildType.List(T => _selectedThingToBuild.ThingType == T,
                T => _selectedThingToBuild.ThingType = T);

            // The design menu comes from CommonDropDownMenus and the corporation menu from the
            // faction's corporations, both built in CreateDesignDropDownMenu.
            if (_selectedThingToBuild.ThingType == ThingToBuildType.Design)
            {
                DDM_DesignAlt.List(t => _selectedThingToBuild.Thing == t,
                    t => _selectedThingToBuild.Thing = t);
            }
            else if (_selectedThingToBuild.ThingType == ThingToBuildType.Corporation)
            {
                DDM_Corporation.List(t => _selectedThingToBuild.Thing == t,
                    t => _selectedThingToBuild.Thing = t);
            }

            // Deletes immediately, without a confirmation popup.
            if (MapEditorGuiCommon.DeleteButton(
                _locFile.Get("Button_DeleteThisThing",
                    "Delete this thing to build"),
                new ToolTip(_locFile.Get("Button_DeleteThisThing_Tip",
                        "Permanently delete this category of thing to build"),
                    200)))
            {
                _selectedFleet.HqFleetInfo.ThingsToBuild.Remove(_selectedThingToBuild);
                _selectedThingToBuild = null;
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        private WorldStateFleetOrder _selectedOrder;

        bool OrderSelected => _selectedOrder != null;

        /// <summary>
        /// Panel for the selected movement order. Its position is edited on the map by
        /// HandlePositionAndMoveOrders, so only deletion lives here.
        /// </summary>
        void Gui_OrderEditor()
        {
            if (!OrderSelected)
            {
                return;
            }

            GUILayout.BeginArea(_s.R_OrderEditPanel.Unscale()
                , _locFile.Get("Area_OrderEditor",
                    "Order Editor"), SO.STYLE_Panel);

            // Deletion is immediate, and the selection is cleared so the panel closes.
            if (MapEditorGuiCommon.DeleteButton(
                _locFile.Get("Button_DeleteThisOrder",
                    "Delete this order"),
                new ToolTip(_locFile.Get("Button_DeleteThisOrder_Tip",
                        "Permanently delete this order"),
                    200)))
            {
                _selectedFleet.Orders.Remove(_selectedOrder);
                _selectedOrder = null;
            }

            GUILayout.EndArea();
        }

        private Vector2 _constraintScroll = Vector2.zero;

        /// <summary>
        /// Edits the selected spawn constraint. It shares the force editor's rectangle; choosing a
        /// constraint clears the selected force.
        /// </summary>
        void Gui_ConstraintEditor()
        {
            GUILayout.BeginArea(_s.R_ForceEditPanel.Unscale()
                , _locFile.Get("Area_SpawnConstraintEditor",
                    "Spawn Constraint Editor"), SO.STYLE_Panel);
            _constraintScroll = GUILayout.BeginScrollView(_constraintScroll, SO.STYLE_ScrollView);

            _constraint.Name = GUILayout.TextField(_constraint.Name, _ss.STYLE_NameBox);

            // Frame type and allowed/forbidden choice come first, since they decide which fields
            // follow.
            DDM_SpawnConstraintType.List(_constraint, false);
            DDM_SpawnConstraintReverseType.List(_constraint, false);

            // Minimum altitude changes in steps of 10, clamped to the board's sensible altitude
            // range.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MinimumAltitude",
                    "Minimum Altitude"), _constraint.MinAlt, 0, t => t = t - 10, t => t = t + 10,
                s => s.ReturnIfSuccess(0),
                t => Mathf.Clamp(t,
                    WorldSpecification.i.BoardLayout.SensibleMinimumAltitude,
                    WorldSpecification.i.BoardLayout.SensibleMaximumAltitude),
                t =>
                {
                    // Raising the minimum above the maximum drags the maximum up: MinAlt 200 with
                    // MaxAlt 150 leaves both at 200.
                    _constraint.MinAlt = t;
                    _constraint.MaxAlt = Mathf.Max(_constraint.MaxAlt, t);
                },
                new ToolTip(_locFile.Get("Option_MinimumAltitude_Tip",
                        "Set the minimum altitude that this fleet can be spawned at"),
                    200), false);
            // Maximum altitude uses the same steps and clamp as the minimum.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MaximumAltitude",
                    "Maximum Altitude"), _constraint.MaxAlt, 0, t => t = t - 10, t => t = t + 10,
                s => s.ReturnIfSuccess(0),
                t => Mathf.Clamp(t,
                    WorldSpecification.i.BoardLayout.SensibleMinimumAltitude,
                    WorldSpecification.i.BoardLayout.SensibleMaximumAltitude),
                t =>
                {
                    // Lowering the maximum below the minimum drags the minimum down, so MinAlt
                    // never exceeds MaxAlt.
                    _constraint.MaxAlt = t;
                    _constraint.MinAlt = Mathf.Min(_constraint.MinAlt, t);
                },
                new ToolTip(_locFile.Get("Option_MaximumAltitude_Tip",
                        "Set the maximum altitude that this fleet can be spawned at"),
                    200), false);

            // Cartesian constraints get a rectangle rotation, in steps of 5 and clamped to
            // -180..180; polar constraints get the angle direction menu.
            if (_constraint.ReferenceFrame == SpawnConstraintReferenceFrame.OriginCartesian)
            {
                MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_RectangleRotation",
                        "Rectangle Rotation"), _constraint.CartesianAngle, 0, t => t = t - 5, t => t = t + 5,
                    s => s.ReturnIfSuccess(0), t => Mathf.Clamp(t, -180, 180),
                    t => _constraint.CartesianAngle = t,
                    new ToolTip(_locFile.Get("Option_RectangleRotation_Tip",
                            "Set the rotation of the rectangle (-180 to 180)"),
                        200), false);
            }
            else if (_constraint.ReferenceFrame == SpawnConstraintReferenceFrame.OriginPolar)
            {
                DDM_SpawnConstraintAngleReverseType.List(_constraint, false);
            }

            if (MapEditorGuiCommon.StandardButton(
                _locFile.Get("Button_Copy",
                    "Copy"),
                new ToolTip(_locFile.Get("Button_Copy_Tip",
                        "Copy this constraint to allow pasting it elsewhere"),
                    200)))
            {
                // Stored as a deep copy on a static field, so the clipboard stays unchanged by
                // later edits and remains available in other fleets.
                SpawnPointConstraint.Copy = _constraint.DeepCopy();
            }

            // Paste is only offered once something has been copied.
            if (SpawnPointConstraint.Copy != null)
            {
                if (MapEditorGuiCommon.StandardButton(
                    _locFile.Get("Button_Paste",
                        "Paste"),
                    new ToolTip(_locFile.Get("Button_Paste_Tip",
                            "Paste the previously copied constrain over this one"),
                        200)))
                {
                    // Paste replaces the current constraint: it is removed and a fresh deep copy
                    // of the clipboard is added and selected, so repeated pastes never share one
                    // object.
                    _selectedFleet.SpawnConstaints.Constraints.Remove(_constraint);
                    _constraint = _selectedFleet.SpawnConstaints.Add(SpawnPointConstraint.Copy.DeepCopy());
                }
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Called when the tab becomes active. Rebuilds the faction-dependent menus, re-resolves
        /// the selected faction by id against the current specifications, and clears fleet, force
        /// and order selections.
        /// </summary>
        public override void OnGuiActive()
        {
            // Rebuilt before the faction is refreshed, because the faction's designs or special
            // fleets may have changed while another tab was open.
            CreateSpecialFleetDropDownMenu();
            CreateDesignDropDownMenu();
            if (_selectedFaction != null)
            {
                // If the lookup returns a different object the setter rebuilds the menus again; a
                // null result deselects the faction and is logged.
                _selectedFaction = FactionSpecifications.i.GetFaction(_selectedFaction.Id);
                if (_selectedFaction == null)
                {
                    AdvLogger.LogError("Removed faction selection as it is now invalid");
                }
            }

            // Fleet, force and order may point into data edited elsewhere, so they are always
            // cleared on activation.
            _selectedFleet = null;
            _selectedForce = null;
            _selectedOrder = null;
        }

        /// <summary>
        /// Regenerates all forces of a special fleet from its specification: the forces are cleared
        /// and rebuilt in the special fleet's formation. Generic fleets are left unchanged.
        /// </summary>
        public static void SpecialFleetChoiceMade(WorldStateFleet F)
        {
            if (F.IsSpecial)
            {
                // Resolved through the faction and object ids held in SpecialFleetId.
                var ssFleet = FactionSpecifications.i.GetFaction(F.SpecialFleetId.FactionId).SpecialFleets.GetFleet(
                    F.SpecialFleetId.ObjectId);

                // With an exact count the special fleet's blueprint count is used; otherwise the
                // fleet keeps its current number of forces, so adding one force and calling this
                // yields one more.
                var count = ssFleet.BlueprintCount;
                if (!ssFleet.ExactNumberOfForces)
                {
                    count = F.ForceCount;
                }

                // Formation slots are computed for the full count, using the special fleet's
                // formation type and its three arguments.
                var arr = Formations.GetFormation(ssFleet.eFormation, count, ssFleet.FormationFirstArg,
                    ssFleet.FormationSecondArg, ssFleet.FormationThirdArg);
                // All previous forces, with their ids, names and any edits, are discarded.
                F.Forces.Clear();
                for (var i = 0; i < count; i++)
                {
                    // Slot i asks the special fleet for its blueprint id for that index.
                    var specid = ssFleet.GetBlueprintModIfNeccessary(i);

                    var specdes =
                        WorldSpecificationFactionDesigns.GetDesignOfFaction(specid);
                    // Slots whose design can't be resolved are skipped, leaving that formation
                    // position empty rather than shifting later forces into it.
                    if (specdes != null)
                    {
                        // Each force gets its design through ChangeDesignId, a new ObjectId and
                        // the design's name.
                        var f = F.AddForce(new WorldStateForce());
                        f.ChangeDesignId(FactionSpecifications.i, specdes.Id);
                        f.ExpectedSource = ForceSource.FactionDesign;
                        f.Id = new ObjectId(true);
                        f.Name = specdes.Name;
                       

                        // The local offset comes from formation slot i; when the special fleet
                        // overrides altitude, only the y value is replaced.
                        var gg = arr.GetLocalPosition(i);
                        if (ssFleet.IsAltitudeOverriden)
                             gg.y = ssFleet.AltitudeOverride;

                        f.PositionInFleet = gg;
                        // Only the yaw of the formation slot's rotation is kept.
                        f.YawRotationInFleet = arr.GetRotation(i).eulerAngles.y;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a force with a new id to fleet F and gives it the first design of F's own faction;
        /// with no designs, the force keeps its initial DesignId.
        /// </summary>
        public static WorldStateForce AddGenericForceToFleet(WorldStateFleet F)
        {
            var f = F.AddForce(new WorldStateForce()  { Id = new ObjectId(true)});
            // FirstOrDefault returns null for a faction with no designs, which the check below
            // handles.
            var des = FactionSpecifications.i.GetFaction(F.Id.FactionId).Designs.Designs.FirstOrDefault();
            f.ExpectedSource = ForceSource.FactionDesign;
            if (des != null)
                f.ChangeDesignId(FactionSpecifications.i, des.Id);

            return f;
        }

        /// <summary>
        /// Which kind of map edit the mouse currently controls, shown as a hint in
        /// Gui_DisplayNowOrdering.
        /// </summary>
        enum NowOrdering
        {
            None,
            Order,
            Force,
            ForceCannotBecauseSpecial,
            ForceMoveFleetBecauseFlagship,
            Fleet,
            FleetConstraint
        }

        /// <summary>
        /// Reset to None at the start of each HandlePositionAndMoveOrders and then set by the
        /// branch taken.
        /// </summary>
        private NowOrdering _nowOrdering = NowOrdering.None;


        /// <summary>
        /// Clears and rebuilds every fleet and force marker each update, then renders them.
        /// </summary>
        public void DrawFleetsAndForces()
        {
            _symbol.ClearLines();
            // Walks all faction specifications and their instance fleets.
            foreach (var faction in FactionSpecifications.i.Factions)
            {
                for (var j = 0; j < faction.InstanceFleets.FleetCount; j++)
                {
                    DrawFleet(faction.InstanceFleets.Fleets[j], faction);
                }
            }

            // Render runs once after all markers are added, so a frame shows either all or none.
            _symbol.Render();
        }

        /// <summary>
        /// Adds one fleet's forces, its own marker and the arrows along its movement orders; the
        /// selected fleet gets a target marking and thicker lines.
        /// </summary>
        void DrawFleet(WorldStateFleet F, FactionSpecificationFaction faction)
        {
            // Fleets failing the on-GUI test are skipped along with their forces and order arrows,
            // so they get no click callbacks this update.
            if (!MapToWorld.IsGamePositionOnGui(PlanetList.MainFrame.UniversalPositionToFramePosition(F.Position), 400))
            {
                return;
            }

            var extraMarkings = SymbolDrawerExtraMarkings.None;
            var lineSize = 2f;

            var chosenColor = faction.Color;
            if (F == _selectedFleet)
            {
                extraMarkings = SymbolDrawerExtraMarkings.Target;
            }


            if (_selectedFleet == F)
            {
                lineSize = 3f;
            }

            // Forces are added before the fleet marker.
            foreach (var f in F.Forces)
            {
                DrawForceInFleet(f, F, faction);
            }

            // Each marker gets hover and click callbacks: hovering shows the fleet tooltip and
            // clicking selects this fleet and faction.
            var sr = _symbol.AddFleetMarker(F.Position, F.Rotation, chosenColor, 3, extraMarkings, lineSize);
            sr.OnGUICallback = () => { MouseIsOverFleet(F); };
            sr.ButtonPressedCallback = () => { ButtonPressedOnFleet(F, faction); };
            sr.ToolTipStringToUse = "F" + F.Id;

            // Orders are drawn as a chain: the first arrow joins the fleet position and the first
            // order, each later arrow joins the previous order to the next.
            var lastPos = F.Position;


            foreach (var order in F.Orders)
            {
                var pos = order.OrderPosition;
                _symbol.AddArrow(pos, lastPos, chosenColor);
                lastPos = pos;
            }
        }


        /// <summary>
        /// Hover callback for force markers: shows the force's own tooltip.
        /// </summary>
        public void MouseIsOverForce(WorldStateForce f)
        {
            TipDisplayer.Instance.SetTip(f.GetToolTip());
        }

        /// <summary>
        /// Click on a force marker selects faction, fleet and force in that order. The order
        /// matters, because the faction setter clears the fleet and force and the fleet setter
        /// clears the force.
        /// </summary>
        public void ButtonPressedOnForce(WorldStateForce f, WorldStateFleet F, FactionSpecificationFaction faction)
        {
            _selectedFaction = faction;
            _selectedFleet = F;
            _selectedForce = f;

            GUISoundManager.GetSingleton().PlayBeep();
        }

        /// <summary>
        /// Click on a fleet marker: selects the fleet and faction, then beeps.
        /// </summary>
        public void ButtonPressedOnFleet(WorldStateFleet F, FactionSpecificationFaction faction)
        {
            _selectedFleet = F;
            _selectedFaction = faction;
            GUISoundManager.GetSingleton().PlayBeep();
        }

        /// <summary>
        /// Hover callback for fleet markers.
        /// </summary>
        public void MouseIsOverFleet(WorldStateFleet F)
        {
            TipDisplayer.Instance.SetTip(F.GetToolTip());
        }

        /// <summary>
        /// Adds one force's marker at its world position, plus a vertical stand and a gray line
        /// back to the fleet origin. Forces whose design can't be resolved are not drawn.
        /// </summary>
        void DrawForceInFleet(WorldStateForce f, WorldStateFleet F, FactionSpecificationFaction faction)
        {
            var des =
                WorldSpecificationFactionDesigns.GetDesignOfFaction(f.DesignId);
            if (des == null)
                return;


            // With MaxAltitude 50 and IsFlagship set, the final marker is FlagshipAndElevated;
            // with MaxAltitude 20 and no flagship, it stays NoExtraInformation.
            var markerType = ForceMarkerType.NoExtraInformation;

            // Designs whose MaxAltitude is above 30 get the elevated marker. Flagships then get
            // the flagship variant of whichever marker applies.
            if (des.ZENLELIX.MaxAltitude > 30)
            {
                markerType = ForceMarkerType.Elevated;
            }

            if (f.IsFlagship)
            {
                if (markerType == ForceMarkerType.NoExtraInformation)
                {
                    markerType = ForceMarkerType.IndicatesFlagship;
                }
                else if (markerType == ForceMarkerType.Elevated)
                {
                    markerType = ForceMarkerType.FlagshipAndElevated;
                }
            }

            var extraMarkings = SymbolDrawerExtraMarkings.None;
            var lineSize = 2f;

            var chosenColor =  faction.Color;
            // The selected force gets a target marking and a thicker line.
            if (f == _selectedForce)
            {
                lineSize = 3f;
                extraMarkings = SymbolDrawerExtraMarkings.Target;
            }

            // Local offset and yaw are turned into world position and rotation with the fleet's
            // frame; only yaw is stored per force.
            var realPos =
                Transforms.LocalToGlobal(f.PositionInFleet, F.Position, F.Rotation);

            var realRot = Transforms.LocalRotationToGlobalRotation(Quaternion.Euler(0, f.YawRotationInFleet, 0),
                F.Rotation);

            // Marker size is the design's extent, maximum dimensions minus minimum dimensions.
            var sr = _symbol.AddForceMarker(realPos, realRot, markerType, chosenColor,
                des.MaximumDimensions - des.MinimumDimensions, extraMarkings, lineSize);
            sr.OnGUICallback = () => { MouseIsOverForce(f); };
            sr.ButtonPressedCallback = () => { ButtonPressedOnForce(f, F, faction); };
            sr.ToolTipStringToUse = "f" + f.Id;

            // The stand and the gray line to the fleet origin show height and fleet membership.
            sr = _symbol.AddVerticalStand(realPos, chosenColor, 1);
            _symbol.AddLine(realPos, F.Position, Color.gray);
        }

        /// <summary>
        /// Applies mouse map input to the most specific selection, checking in priority order:
        /// order, then constraint, then force, then fleet. Each branch also sets _nowOrdering for
        /// the hint panel.
        /// </summary>
        void HandlePositionAndMoveOrders()
        {
            // Reset each call, so with nothing selected the hint panel disappears.
            _nowOrdering = NowOrdering.None;
            if (OrderSelected)
            {
                // Starts high and takes the lowest MaxAltitude among the fleet's resolvable
                // designs, so designs at 30 and 500 give 30; with none resolvable the limit stays
                // at 1000000.
                var minAlt = 1000000f;
                foreach (var force in _selectedFleet.Forces)
                {
                    var des = WorldSpecificationFactionDesigns.GetDesignOfFaction(force.DesignId);
                    if (des != null)
                        minAlt = Mathf.Min(minAlt, des.ZENLELIX.MaxAltitude);
                }

                // The gesture is anchored at the fleet position and limited to that altitude.
                var f = _orderDrawer.CheckForOrder(new MapReferenceFrame(), minAlt,
                    PlanetList.MainFrame.UniversalPositionToFramePosition(_selectedFleet.Position), false);
                // Null means no completed gesture this update, so the order keeps its place.
                if (f != null)
                {
                    _selectedOrder.OrderPosition = f.UniversePosition;
                    _selectedOrder.OrderRotation = f.Rotation;
                }

                _nowOrdering = NowOrdering.Order;
            }
            else if (ConstraintSelected)
            {
                // A completed drag returns two map points, converted to universe coordinates and
                // applied relative to the reference frame.
                var n = _lineDrawer.CheckForOrder(MapCameraControl.GetGameWorldMousePosition());

                if (n != null)
                {
                    _constraint.SetUsingTwoPosition(PlanetList.MainFrame.FramePositionToUniversalPosition(n.position1),
                        PlanetList.MainFrame.FramePositionToUniversalPosition(n.position2),
                        InstanceSpecification.i.Header.CommonSettings.ReferenceFrame);
                }

                _nowOrdering = NowOrdering.FleetConstraint;
            }
            else if (ForceSelected)
            {
                // Forces in special fleets are placed by the formation, so they can't be moved by
                // hand.
                if (!_selectedFleet.IsSpecial)
                {
                    var des =
                        WorldSpecificationFactionDesigns.GetDesignOfFaction(_selectedForce
                            .DesignId);

                    // The altitude limit is the design's MaxAltitude, or the board's sensible
                    // maximum when the design is missing.
                    OrderPositionAndRotation f = null;
                    if (des != null)
                    {
                        f = _orderDrawer.CheckForOrder(new MapReferenceFrame(), des.ZENLELIX.MaxAltitude,
                            PlanetList.MainFrame.UniversalPositionToFramePosition(
                                Transforms.LocalToGlobal(_selectedForce.PositionInFleet, _selectedFleet.Position,
                                    _selectedFleet.Rotation)), false);
                    }
                    else
                    {
                        f = _orderDrawer.CheckForOrder(new MapReferenceFrame(),
                            WorldSpecification.i.BoardLayout.SensibleMaximumAltitude,
                            PlanetList.MainFrame.UniversalPositionToFramePosition(
                                Transforms.LocalToGlobal(_selectedForce.PositionInFleet, _selectedFleet.Position,
                                    _selectedFleet.Rotation)), false);
                    }

                    if (f != null)
                    {
                        // The chosen point is raised to at least one unit above the terrain.
                        var pos = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(
                            f.UniversePosition, 1);

                        // A normal force stores the point as a local offset and yaw relative to
                        // the fleet.
                        if (!_selectedForce.IsFlagship)
                        {
                            _selectedForce.PositionInFleet = Transforms.GlobalToLocal(pos, _selectedFleet.Position,
                                _selectedFleet.Rotation);
                            _selectedForce.YawRotationInFleet = Transforms
                                .GlobalRotationToLocalRotation(f.Rotation, _selectedFleet.Rotation).eulerAngles.y;
                        }
                        else
                        {
                            // Moving the flagship moves the whole fleet: the fleet takes the
                            // position and rotation, and the flagship stays at the local origin.
                            _selectedFleet.Position = pos;
                            _selectedFleet.Rotation = f.Rotation;
                            _selectedForce.PositionInFleet = Vector3.zero;
                            _selectedForce.YawRotationInFleet = 0;
                        }
                    }

                    // The hint distinguishes moving just this force from moving the fleet through
                    // its flagship.
                    if (!_selectedForce.IsFlagship)
                    {
                        _nowOrdering = NowOrdering.Force;
                    }
                    else
                    {
                        _nowOrdering = NowOrdering.ForceMoveFleetBecauseFlagship;
                    }
                }
                else
                {
                    _nowOrdering = NowOrdering.ForceCannotBecauseSpecial;
                }
            }
            else if (FleetSelected)
            {
                // The fleet's maximum altitude limits the fleet gesture.
                var knownZmax = _selectedFleet.GetMaxAltitude();

                var f = _orderDrawer.CheckForOrder(new MapReferenceFrame(), knownZmax,
                    PlanetList.MainFrame.UniversalPositionToFramePosition(_selectedFleet.Position), false);
                if (f != null)
                {
                    _selectedFleet.Position = f.UniversePosition;
                    _selectedFleet.Rotation = f.Rotation;
                }

                // Reached only when no order, constraint or force is selected, so the fleet itself
                // is what moves.
                _nowOrdering = NowOrdering.Fleet;
            }
        }
    }
}
