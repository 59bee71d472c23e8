/*
 * Filters one faction's always-visible designs for an enemy spawner by difficulty flags and
 * blueprint type, sorts the result, and rebuilds a type drop-down whose entries show per-type
 * counts. The constructor counts designs once and then calls FilterDesigns, which reads
 * Spawner.EnemySpawnDifficulty, Spawner.DesignType and Spawner.SortMode. SetType, SetDifficulty
 * and ToggleDifficulty change that spawner state first and then run FilterDesigns again, so
 * FilteredList, the counters and the drop-down stay in step with it. FilterDesigns ends by asking
 * the attached FactionTab, if any, to redraw. GetTooltip builds a two-column hover tip of one
 * design's stats and does not touch the filter state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Modes.Designer
{
    /// <summary>
    /// One instance wraps one faction for one spawner. FilteredList and FilteredByDifficultyOnly
    /// are cleared and refilled in place on each FilterDesigns call, so any reference a caller
    /// keeps to them sees the new contents.
    /// </summary>
    public class EnemySpawnFaction
    {
        /// <summary>
        /// Static, so every instance shares one localisation file; each Get or Format call passes a
        /// key together with a default English text.
        /// </summary>
        public static readonly ILocFile _locFile = Loc.GetFile("Designer_EnemySpawnFaction");

        /// <summary>
        /// Field initializers run before this body, so FilteredList, FilteredByDifficultyOnly and
        /// the BlueprintType drop-down already exist when FilterDesigns is called at the end. Ui
        /// has not been assigned yet at that point, which the null-conditional redraw in
        /// FilterDesigns allows for.
        /// </summary>
        public EnemySpawnFaction(EnemySpawn spawner, Planets.Factions.FactionSpecificationFaction faction)
        {
            Spawner = spawner;
            Faction = faction;
            // Only designs marked AlwaysVisible take part. ToList takes this snapshot once, so
            // later changes to the faction's design list or to a design's visibility are not
            // picked up by this instance.
            Designs = faction.Designs.Designs.Where(t => t.Visibility == FactionDesignVisibility.AlwaysVisible).ToList();

            // The Total counts are taken once over all visible designs and ignore difficulty.
            // FilterDesigns never updates them, unlike the per-type counts it recomputes from the
            // difficulty-filtered list. VTOL designs are counted into TotalHelicopters and
            // Thruster designs into TotalThrustercraft.
            TotalShips = Designs.Count(t => t.BlueprintType == enumBlueprintType.Ship);
            TotalPlanes = Designs.Count(t => t.BlueprintType == enumBlueprintType.Plane);
            TotalSubmarines = Designs.Count(t => t.BlueprintType == enumBlueprintType.Submarine);
            TotalSpacecraft = Designs.Count(t => t.BlueprintType == enumBlueprintType.Spacecraft);
            TotalAirships = Designs.Count(t => t.BlueprintType == enumBlueprintType.Airship);
            TotalHelicopters = Designs.Count(t => t.BlueprintType == enumBlueprintType.VTOL);
            TotalThrustercraft = Designs.Count(t => t.BlueprintType == enumBlueprintType.Thruster);
            TotalInstallations = Designs.Count(t => t.BlueprintType == enumBlueprintType.Installation);
            TotalDrones = Designs.Count(t => t.BlueprintType == enumBlueprintType.Drone);
            TotalBuildigns = Designs.Count(t => t.BlueprintType == enumBlueprintType.Building);
            TotalTanks = Designs.Count(t => t.BlueprintType == enumBlueprintType.Tank);

            // Runs the first filter pass so the lists and the drop-down are populated as soon as
            // the object exists.
            FilterDesigns();
        }

        /// <summary>
        /// Works in stages: bucket by difficulty, narrow by type, sort, then recount types and
        /// replace the drop-down items. The order matters, because the type pass reads
        /// FilteredByDifficultyOnly and the drop-down counts must come from that same list.
        /// </summary>
        public void FilterDesigns()
        {
            // Resetting here lets the method be called repeatedly; without it, counters and lists
            // would accumulate across calls.
            Easy = 0;
            Medium = 0;
            Hard = 0;
            Godly = 0;
            FilteredList.Clear();
            FilteredByDifficultyOnly.Clear();

            // Easy, Medium, Hard and Godly count every visible design by its rated difficulty,
            // whatever flags are selected. A design joins FilteredByDifficultyOnly only if its
            // difficulty's flag is set in the spawner's flags value. DesignDifficulty.Regular maps
            // to the Medium flag and Expert maps to Hard.
            foreach (var d in Designs)
            {
                // Example: with flags Easy|Hard, an Easy ship and a Hard plane are kept, while a
                // Regular ship only raises Medium.
                switch (d.DifficultyFromFirepowerToMaterialRatio())
                {
                    case DesignDifficulty.Easy:
                        Easy++;
                        if (Spawner.EnemySpawnDifficulty.HasAFlagNoGarbage(EnemySpawnDifficulty.Easy)) FilteredByDifficultyOnly.Add(d);
                        break;
                    case DesignDifficulty.Regular:
                        Medium++;
                        if (Spawner.EnemySpawnDifficulty.HasAFlagNoGarbage(EnemySpawnDifficulty.Medium)) FilteredByDifficultyOnly.Add(d);
                        break;
                    case DesignDifficulty.Expert:
                        Hard++;
                        if (Spawner.EnemySpawnDifficulty.HasAFlagNoGarbage(EnemySpawnDifficulty.Hard)) FilteredByDifficultyOnly.Add(d);
                        break;
                    case DesignDifficulty.Godly:
                        Godly++;
                        if (Spawner.EnemySpawnDifficulty.HasAFlagNoGarbage(EnemySpawnDifficulty.Godly)) FilteredByDifficultyOnly.Add(d);
                        break;
                    default:
                        // A difficulty outside these four throws, leaving the counters and lists
                        // half rebuilt, with the drop-down and screen not refreshed.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Example: DesignType Ship keeps only ships from the difficulty-filtered list. With an
            // Easy ship, a Hard plane and a Hard installation passing the difficulty filter,
            // VehiclesAllForDesigner puts the ship and the plane into FilteredList.
            foreach (var d in FilteredByDifficultyOnly)
            {
                if (d.BlueprintType == Spawner.DesignType)
                {
                    FilteredList.Add(d);
                } else if (Spawner.DesignType == enumBlueprintType.VehiclesAllForDesigner)
                {
                    // Installations and structures are left out of the all-vehicles choice; they
                    // only appear when their own type is picked.
                    if (d.BlueprintType != enumBlueprintType.Installation && d.BlueprintType != enumBlueprintType.Building)
                    {
                        FilteredList.Add(d);
                    }
                }
            }

            // Every branch sorts ascending with List.Sort, which is not stable, so designs with
            // equal keys may come out in any relative order. The Name branch compares strings with
            // string.CompareTo, which is culture-sensitive.
            switch (Spawner.SortMode)
            {
                case SortDesignBy.Name:
                    FilteredList.Sort((x, y) => x.Name.ToString().CompareTo(y.Name.ToString())); break;
                case SortDesignBy.Volume:
                    FilteredList.Sort((x, y) => x.ZENLELIX.AliveVolume.CompareTo(y.ZENLELIX.AliveVolume)); break;
                case SortDesignBy.Materials:
                    FilteredList.Sort((x, y) => x.ResourceCost.Material.CompareTo(y.ResourceCost.Material)); break;
                case SortDesignBy.Firepower:
                    FilteredList.Sort((x, y) => x.TotalAdjustedFirepower.CompareTo(y.TotalAdjustedFirepower)); break;
                case SortDesignBy.FirepowerVsAir:
                    FilteredList.Sort((x, y) => x.TotalAdjustedFirepowerVsFastOrAir.CompareTo(y.TotalAdjustedFirepowerVsFastOrAir)); break;
                case SortDesignBy.FirepowerVsGround:
                    FilteredList.Sort((x, y) => x.TotalAdjustedFirepowerVsLowAndSlow.CompareTo(y.TotalAdjustedFirepowerVsLowAndSlow)); break;
                case SortDesignBy.Difficulty:
                    FilteredList.Sort((x, y) => x.Strength.CompareTo(y.Strength)); break;
                case SortDesignBy.TopSpeed:
                    FilteredList.Sort((x, y) => x.ZENLELIX.TopSpeed.CompareTo(y.ZENLELIX.TopSpeed)); break;
                case SortDesignBy.Adventure:
                    // AdventureScore is called for both sides of every comparison, so during one
                    // sort it runs many times per design rather than once.
                    FilteredList.Sort((x, y) => Spawner.AdventureScore(0,x).CompareTo(Spawner.AdventureScore(0,y))); break;
                default:
                    // An unknown sort mode throws after FilteredList is built but before the
                    // per-type counts and drop-down are refreshed.
                    throw new ArgumentOutOfRangeException();
            }

            // These counts come from FilteredByDifficultyOnly rather than FilteredList. Each
            // drop-down entry therefore shows how many designs of that type match the selected
            // difficulties, whichever type is currently chosen.
            Ships = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Ship);
            Planes = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Plane);
            Submarines = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Submarine);
            Spacecraft = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Spacecraft);
            Airships = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Airship);
            Helicopters = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.VTOL);
            Thrustercraft = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Thruster);
            Installations = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Installation);
            Drones = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Drone);
            Buildigns = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Building);
            Tanks = FilteredByDifficultyOnly.Count(t => t.BlueprintType == enumBlueprintType.Tank);

            // Items go in a fixed order: types with matches, each labelled with its count, then
            // the always-present all-vehicles entry, then greyed placeholders for types with no
            // match. Each of the eleven types lands in exactly one group, so the drop-down always
            // holds twelve items. For example, with 3 ships and 2 planes, Ships [3] and Planes [2]
            // come first, and nine greyed entries follow the all-vehicles entry.
            var pickList = new List<DropDownMenuAltItem<enumBlueprintType>>();

            if (Submarines > 0)
            {
                // The count fills the {0} slot of the label text.
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Submarines", "Submarines [{0}]", Submarines),
                    ToolTip = _locFile.Get("DropDown_Submarines_Tip", "View submarines only", true),
                    ObjectForAction = enumBlueprintType.Submarine
                });
            }

            if (Ships > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Ships", "Ships [{0}]", Ships),
                    ToolTip = _locFile.Get("DropDown_Ships_Tip", "View ships only", true),
                    ObjectForAction = enumBlueprintType.Ship
                });
            }

            if (Tanks > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Tanks", "Tanks [{0}]", Tanks),
                    ToolTip = _locFile.Get("DropDown_Tanks_Tip", "View tanks only", true),
                    ObjectForAction = enumBlueprintType.Tank
                });
            }

            if (Helicopters > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Helicopters", "Helicopters [{0}]", Helicopters),
                    ToolTip = _locFile.Get("DropDown_Helicopters_Tip", "View helicopters only", true),
                    ObjectForAction = enumBlueprintType.VTOL
                });
            }

            if (Airships > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Airships", "Airships [{0}]", Airships),
                    ToolTip = _locFile.Get("DropDown_Airships_Tip", "View airships only", true),
                    ObjectForAction = enumBlueprintType.Airship
                });
            }

            if (Planes > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Planes", "Planes [{0}]", Planes),
                    ToolTip = _locFile.Get("DropDown_Planes_Tip", "View planes only", true),
                    ObjectForAction = enumBlueprintType.Plane
                });
            }

            if (Thrustercraft > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Thrustercraft", "Thrustercraft [{0}]", Thrustercraft),
                    ToolTip = _locFile.Get("DropDown_Thrustercraft_Tip", "View thrustercraft only", true),
                    ObjectForAction = enumBlueprintType.Thruster
                });
            }

            if (Spacecraft > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Spacecraft","Spacecraft [{0}]", Spacecraft),
                    ToolTip = _locFile.Get("DropDown_Spacecraft_Tip", "View spacecraft only", true),
                    ObjectForAction = enumBlueprintType.Spacecraft
                });
            }

            if (Drones > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Drones", "Drones [{0}]", Drones),
                    ToolTip = _locFile.Get("DropDown_Drones_Tip", "View drones only", true),
                    ObjectForAction = enumBlueprintType.Drone
                });
            }

            if (Installations > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Installations","Installations [{0}]", Installations),
                    ToolTip = _locFile.Get("DropDown_Installations_Tip", "View Installations (fortresses, usually) only", true),
                    ObjectForAction = enumBlueprintType.Installation
                });
            }

            if (Buildigns > 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Format("DropDown_Structures", "Structures [{0}]", Buildigns),
                    ToolTip = _locFile.Get("DropDown_Structures_Tip", "View structures only", true),
                    ObjectForAction = enumBlueprintType.Building
                });
            }

            // Added unconditionally, so there is always an entry selecting VehiclesAllForDesigner,
            // the value the type pass treats as every type except installations and structures.
            pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
            {
                Name = _locFile.Format("DropDown_AllVehicleTypes","All vehicle types"),
                ToolTip = _locFile.Get("DropDown_AllVehicleTypes_Tip", "View all vehicle types (no installations or structures)", true),
                ObjectForAction = enumBlueprintType.VehiclesAllForDesigner
            });

            // One grey tint shared by all placeholder entries below.
            var m = UnityEngine.Color.grey;

            if (Submarines == 0)
            {
                // Placeholder entries still carry their real blueprint type in ObjectForAction;
                // only their text, tooltip and tint differ from an available entry.
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoSubmarines", "-No submarines-", true),
                    ToolTip = _locFile.Get("DropDown_NoSubmarines_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Submarine,
                    TextTint = m
                });
            }

            if (Ships == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoShips", "-No ships-", true),
                    ToolTip = _locFile.Get("DropDown_NoShips_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Ship,
                    TextTint = m
                });
            }

            if (Tanks == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoTanks", "-No tanks-", true),
                    ToolTip = _locFile.Get("DropDown_NoTanks_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Tank,
                    TextTint = m
                });
            }

            if (Helicopters == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoHelicopters", "-No helicopters-", true),
                    ToolTip = _locFile.Get("DropDown_NoHelicopters_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.VTOL,
                    TextTint = m
                });
            }
            if (Airships == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoAirships", "-No airships-", true),
                    ToolTip = _locFile.Get("DropDown_NoAirships_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Airship,
                    TextTint = m
                });
            }

            if (Planes == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoPlanes", "-No planes-", true),
                    ToolTip = _locFile.Get("DropDown_NoPlanes_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Plane,
                    TextTint = m
                });
            }
            if (Thrustercraft == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoThrustercraft", "-No thrustercraft-", true),
                    ToolTip = _locFile.Get("DropDown_NoThrustercraft_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Thruster,
                    TextTint = m
                });
            }
            if (Spacecraft == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoSpacecraft", "-No spacecraft-", true),
                    ToolTip = _locFile.Get("DropDown_NoSpacecraft_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Spacecraft,
                    TextTint = m
                });
            }
            if (Drones == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoDrones", "-No drones-", true),
                    ToolTip = _locFile.Get("DropDown_NoDrones_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Drone,
                    TextTint = m
                });
            }
            if (Installations == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoInstallations", "-No installations-", true),
                    ToolTip = _locFile.Get("DropDown_NoInstallations_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Installation,
                    TextTint = m
                });
            }
            if (Buildigns == 0)
            {
                pickList.Add(new DropDownMenuAltItem<enumBlueprintType>
                {
                    Name = _locFile.Get("DropDown_NoStructures", "-No structures-", true),
                    ToolTip = _locFile.Get("DropDown_NoStructures_Tip", "Pick a different nation or difficulty level", true),
                    ObjectForAction = enumBlueprintType.Building,
                    TextTint = m
                });
            }

            // The whole list is handed over as a new array on every pass.
            BlueprintType.SetItems(pickList.ToArray());

            // Ui is null until a caller assigns it, which includes the first pass run from the
            // constructor; in that case only the drop-down items are updated and no redraw is
            // requested.
            Ui?.RebuildScreenOnly();

        }

        /// <summary>
        /// Shared with the caller: the filter reads its difficulty flags, design type and sort
        /// mode, and the setter methods below write them.
        /// </summary>
        public EnemySpawn Spawner { get; }
        public Planets.Factions.FactionSpecificationFaction Faction { get; }

        /// <summary>
        /// Settable from outside; after each pass FilterDesigns calls RebuildScreenOnly on it when
        /// it is not null.
        /// </summary>
        public FactionTab Ui { get; set; }

        /// <summary>
        /// Typed as IReadOnlyCollection, so the visible-design snapshot cannot be changed through
        /// this field. The initializer's empty list is replaced in the constructor.
        /// </summary>
        private readonly IReadOnlyCollection<WorldSpecificationFactionDesign> Designs = new List<WorldSpecificationFactionDesign>();

        /// <summary>
        /// Its items are rebuilt by FilterDesigns, and each item's ObjectForAction is the blueprint
        /// type it stands for.
        /// </summary>
        public DropDownMenuAlt<enumBlueprintType> BlueprintType = new DropDownMenuAlt<enumBlueprintType>(UnityEngine.TextAnchor.MiddleCenter);

        /// <summary>
        /// Designs matching both the difficulty flags and Spawner.DesignType, in the current sort
        /// order.
        /// </summary>
        public List<WorldSpecificationFactionDesign> FilteredList = new List<WorldSpecificationFactionDesign>();
        /// <summary>
        /// Designs of any type that match the difficulty flags, in snapshot order; the per-type
        /// counts are taken from this list.
        /// </summary>
        public List<WorldSpecificationFactionDesign> FilteredByDifficultyOnly = new List<WorldSpecificationFactionDesign>();

        /// <summary>
        /// Counts over all visible designs, set once in the constructor.
        /// </summary>
        public int TotalShips;
        public int TotalPlanes;
        public int TotalSubmarines;
        public int TotalSpacecraft;
        public int TotalAirships;
        public int TotalHelicopters;
        public int TotalThrustercraft;
        public int TotalInstallations;
        public int TotalDrones;
        public int TotalBuildigns;
        public int TotalTanks;

        /// <summary>
        /// Counts over FilteredByDifficultyOnly, recomputed on each FilterDesigns call.
        /// </summary>
        public int Ships;
        public int Planes;
        public int Submarines;
        public int Spacecraft;
        public int Airships;
        public int Helicopters;
        public int Thrustercraft;
        public int Installations;
        public int Drones;
        public int Buildigns;
        public int Tanks;

        /// <summary>
        /// Counts of visible designs per rated difficulty, recomputed on each pass but independent
        /// of the selected flags.
        /// </summary>
        public int Easy;
        public int Medium;
        public int Hard;
        public int Godly;

        /// <summary>
        /// Each of these three setters writes spawner state first and then refilters; reversing the
        /// order would rebuild the lists from the old setting.
        /// </summary>
        public void SetType(enumBlueprintType type)
        {
            Spawner.DesignType = type;
            FilterDesigns();
        }

        public void SetDifficulty(EnemySpawnDifficulty enemySpawnDifficulty)
        {
            Spawner.SetDifficulty(enemySpawnDifficulty);
            FilterDesigns();
        }

        public void ToggleDifficulty(EnemySpawnDifficulty enemySpawnDifficulty)
        {
            Spawner.ToggleDifficulty(enemySpawnDifficulty);
            FilterDesigns();
        }

        /// <summary>
        /// Builds a two-column tip: the left column holds the description and intel picture, and
        /// the right column holds stat rows. Sizes scale with screen width, so the same design
        /// gives a wider tip on a wider screen.
        /// </summary>
        public IToolTip GetTooltip(WorldSpecificationFactionDesign FD)
        {
            // Integer division; for example, a 1920-pixel screen gives 480.
            var width = UnityEngine.Screen.width / 4;

            var ProTip = new ProTip();
            var proTipLeft = new ProTip();

            // An empty description adds no segment, so the picture moves to the top of the left
            // column.
            if (FD.Description.ToString().Length > 0)
            {
                proTipLeft.Add(new ProTipSegment_TextAdjustable(width, FD.Description.ToString()));
            }

            bool found;
            // found is set by this call; the texture is added either way, and only its size
            // changes.
            var intelTexture = ScreenshotTaker.Instance.GetFactionIntel(FD.Id, out found);
            // When found is set, the picture gets the full column width. Otherwise it is
            // limited to half, e.g. 240 of 480 pixels.
            if (found)
            {
                proTipLeft.Add(ProTipSegment_Texture.CreateWithMaxDimension(intelTexture, width));
            }
            else
            {
                proTipLeft.Add(ProTipSegment_Texture.CreateWithMaxDimension(intelTexture, width/2));
            }

            // width*2 is integer math, /3f makes it a float, and the cast truncates. For example,
            // 480 gives 960 / 3 = 320.
            var leftWidth = (int) (width *2/3f);
            // Passed as leftLabelFraction to every stat row, so all rows share one split.
            var leftLabelFraction = 0.3f;
            var proTipRight = new ProTip();
            // Each value goes through ToLargeReadable; speed and altitude then get their unit
            // appended directly to that text.
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_MaterialCostMats", "Material cost [mats]", true), FD.ResourceCost.Material.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_VolumeM3", "Volume [m³]", true), FD.ZENLELIX.AliveVolume.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_Firepower", "Firepower [-]", true), FD.TotalAdjustedFirepower.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_FirepowerVsSea", "Firepower (vs. sea) [-]", true), FD.TotalAdjustedFirepowerVsLowAndSlow.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_FirepowerVsAir", "Firepower (vs. air) [-]", true), FD.TotalAdjustedFirepowerVsFastOrAir.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_TopSpeed", "Top speed [m/s]", true), FD.ZENLELIX.TopSpeed.ToLargeReadable() + "m/s", adjustable: true, leftLabelFraction: leftLabelFraction));
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_MaxAltitude", "Max altitude [m]", true), FD.ZENLELIX.MaxAltitude.ToLargeReadable() + "m", adjustable: true, leftLabelFraction: leftLabelFraction));
            // Effective health is derived, not stored: health per material times material cost.
            // For example, 2.5 per mat on a 10,000-mat design gives 25,000 before formatting.
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_EffectiveHealth", "Effective health [-]", true), (FD.ZENLELIX.EffectiveHealthPerMaterial* FD.ResourceCost.Material).ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            // Strength is the same value the Difficulty sort mode orders by.
            proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_StrengthDifficulty", "Strength (difficulty) [-]", true), Rounding.R2(FD.Strength), adjustable: true, leftLabelFraction: leftLabelFraction));

            // Weapon-specific rows appear only when that power is above zero, so the right
            // column's height varies per design.
            if (FD.ZENLELIX.ApsPower > 0) proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_ApsFirepower", "APS firepower [-]", true), FD.ZENLELIX.ApsPower.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            if (FD.ZENLELIX.CramPower > 0) proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_CramFirepower", "CRAM firepower [-]", true), FD.ZENLELIX.CramPower.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            if (FD.ZENLELIX.MissilePower > 0) proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_MissileFirepower", "Missile firepower [-]", true), FD.ZENLELIX.MissilePower.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            if (FD.ZENLELIX.LaserPower > 0) proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_LaserFirepower", "Laser firepower [-]", true), FD.ZENLELIX.LaserPower.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));
            if (FD.ZENLELIX.PacPower > 0) proTipRight.Add(new ProTipSegment_TextWithValue(leftWidth, _locFile.Get("Tip_PacFirepower", "PAC firepower [-]", true), FD.ZENLELIX.PacPower.ToLargeReadable(), adjustable: true, leftLabelFraction: leftLabelFraction));


            // The left column is added with 50 and 0, and the right one with 50 + width + 20,
            // shifted by the left column's width plus 20 more; with width 480 that is 550.
            ProTip.AddThisEntireTipIn(proTipLeft, 50, 0);
            ProTip.AddThisEntireTipIn(proTipRight,50 + width +20, 0);

            // A new tip is built on every call; nothing is cached between calls.
            return ProTip;
        }

    }

}
