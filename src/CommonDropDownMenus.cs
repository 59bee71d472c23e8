/*
 * Static builders for reusable drop-down menus. Each call creates a new DropDownMenuAlt and fills
 * it through a single SetItems call. Fixed menus for particle types, blueprint types and blueprint
 * usages take their labels and tooltips from one shared localisation file. The faction and design
 * menus are built by looping over a live specification list, so their items follow whatever that
 * list holds at the moment of the call. No menu is cached, so calling a builder twice gives two
 * independent menus.
 */
using UnityEngine;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using SeltaVel.Ftd.Planets.Factions.Designs;

public class CommonDropDownMenus
{
    /// <summary>
    /// Fetched once when the class is initialised and shared by every builder here; each Get call
    /// pairs a key with English text and passes true.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("LastCompilation_CommonDropDownMenus");

    /// <summary>
    /// Builds four items in this order: Impact, EMP, Piercing and then Explosive. The last is
    /// labelled "Explosive Shock" but carries ParticleType.Explosive as its value.
    /// </summary>
    public static DropDownMenuAlt<ParticleType> ParticleTypes()
    {
        DropDownMenuAlt<ParticleType> menu = new DropDownMenuAlt<ParticleType>();
        menu.SetItems(

        new DropDownMenuAltItem<ParticleType>()
        {
            Name = _locFile.Get("DropDown_Impact", "Impact", true),
            ToolTip = _locFile.Get("DropDown_Impact_Tip", "These particles thump their way into the enemy and create huge impact damage on the first surface they hit", true),
            ObjectForAction = ParticleType.Impact
        },
        new DropDownMenuAltItem<ParticleType>()
        {
            Name = _locFile.Get("DropDown_Emp", "EMP", true),
            ToolTip = _locFile.Get("DropDown_Emp_Tip", "Ionised particles impart huge electric charges into the target and fry delicate components with EMP damage", true),
            ObjectForAction = ParticleType.Emp
        },
        new DropDownMenuAltItem<ParticleType>()
        {
            Name = _locFile.Get("DropDown_Piercing", "Piercing", true),
            ToolTip = _locFile.Get("DropDown_Piercing_Tip", "This bolt of pure energy can pass through pretty much anything", true),
            ObjectForAction = ParticleType.Piercing
        },
        new DropDownMenuAltItem<ParticleType>()
        {
            Name = _locFile.Get("DropDown_ExplosiveShock", "Explosive Shock", true),
            ToolTip = _locFile.Get("DropDown_ExplosiveShock_Tip", "These particles explode on contact with the first surface they hit", true),
            ObjectForAction = ParticleType.Explosive
        });

        return menu;

    }

    /// <summary>
    /// Makes one item per faction, taking the name, the Faction Id as the value and, only when
    /// displayDescription is true, the description as the tooltip; otherwise the tooltip is an
    /// empty string.
    /// </summary>
    public static DropDownMenuAlt<ObjectId> FactionDropDown(bool displayDescription = false)
    {
        DropDownMenuAlt<ObjectId> menu = new DropDownMenuAlt<ObjectId>();
        // Sized from FactionCount, and the loop reads Factions by the same index, so Factions must
        // hold at least FactionCount entries. With zero factions the menu gets an empty array.
        DropDownMenuAltItem<ObjectId>[] dd = new DropDownMenuAltItem<ObjectId>[FactionSpecifications.i.FactionCount];
        for (int i = 0; i < FactionSpecifications.i.FactionCount; i++)
        {
            FactionSpecificationFaction faction = FactionSpecifications.i.Factions[i];
            dd[i] = new DropDownMenuAltItem<ObjectId>()
            {
                Name = faction.Name,
                ToolTip = displayDescription ? faction.Description.ToString() : "",
                ObjectForAction = faction.Id
            };
        }
        menu.SetItems(dd);

        return menu;
    }

    /// <summary>
    /// Same faction list as FactionDropDown, but with a leading "No faction preference" entry, and
    /// every faction tooltip always shows its description.
    /// </summary>
    public static DropDownMenuAlt<ObjectId> FactionDropDownIncNone() {
        DropDownMenuAlt<ObjectId> menu = new DropDownMenuAlt<ObjectId>();
        // One slot larger than the faction count so index 0 can hold the no-preference entry; with
        // 3 factions the array has length 4.
        DropDownMenuAltItem<ObjectId>[] dd     = new DropDownMenuAltItem<ObjectId>[FactionSpecifications.i.FactionCount+1];
        // The no-preference choice maps to ObjectId.NoLinkage, so a caller reading the selection
        // gets that id rather than a real faction id.
        dd[0] = new DropDownMenuAltItem<ObjectId>() {
                Name = _locFile.Get("DropDown_NoFactionPreference", "No faction preference", true),
                ToolTip = _locFile.Get("DropDown_NoFactionPreference_Tip", "Event will trigger with any faction", true),
                ObjectForAction = ObjectId.NoLinkage
            };
        for(int i = 0;i < FactionSpecifications.i.FactionCount;i++) {
            FactionSpecificationFaction faction = FactionSpecifications.i.Factions[i];
            // Factions are shifted up by one: faction 0 lands in slot 1, and with 3 factions the
            // last one lands in slot 3, the final index.
            dd[i+1] = new DropDownMenuAltItem<ObjectId>() {
                Name = faction.Name,
                ToolTip = faction.Description.ToString(),
                ObjectForAction = faction.Id
            };
        }
        menu.SetItems(dd);

        return menu;
    }

    /// <summary>
    /// Builds thirteen fixed items, Ship first and Misc last, each labelled and tooltipped from the
    /// localisation file and mapped to the enumBlueprintType member of the same name. The Drone /
    /// Target label maps to enumBlueprintType.Drone.
    /// </summary>
    public static DropDownMenuAlt<enumBlueprintType> BlueprintTypes()
    {
        DropDownMenuAlt<enumBlueprintType> menu = new DropDownMenuAlt<enumBlueprintType>();
        menu.SetItems(

        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Ship", "Ship", true),
            ToolTip = _locFile.Get("DropDown_Ship_Tip", "Assign this design to be a ship", true),
            ObjectForAction = enumBlueprintType.Ship
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Plane", "Plane", true),
            ToolTip = _locFile.Get("DropDown_Plane_Tip", "Assign this design to be a plane", true),
            ObjectForAction = enumBlueprintType.Plane
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Ballooncraft", "Ballooncraft", true),
            ToolTip = _locFile.Get("DropDown_Ballooncraft_Tip", "Assign this design to be a ballooncraft", true),
            ObjectForAction = enumBlueprintType.Ballooncraft
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Thrustercraft", "Thrustercraft", true),
            ToolTip = _locFile.Get("DropDown_Thrustercraft_Tip", "Assign this design to be a thrustercraft", true),
            ObjectForAction = enumBlueprintType.Thrustercraft
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Helicopter", "Helicopter", true),
            ToolTip = _locFile.Get("DropDown_Helicopter_Tip", "Assign this design to be a helicopter", true),
            ObjectForAction = enumBlueprintType.Helicopter
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Spacecraft", "Spacecraft", true),
            ToolTip = _locFile.Get("DropDown_Spacecraft_Tip", "Assign this design to be a spacecraft", true),
            ObjectForAction = enumBlueprintType.Spacecraft
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Submarine", "Submarine", true),
            ToolTip = _locFile.Get("DropDown_Submarine_Tip", "Assign this design to be a submarine", true),
            ObjectForAction = enumBlueprintType.Submarine
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Installation", "Installation", true),
            ToolTip = _locFile.Get("DropDown_Installation_Tip", "Assign this design to be an installation (structure, fortress)", true),
            ObjectForAction = enumBlueprintType.Installation
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Drone/Target", "Drone / Target", true),
            ToolTip = _locFile.Get("DropDown_Drone/Target_Tip", "For target drones", true),
            ObjectForAction = enumBlueprintType.Drone
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Building", "Building", true),
            ToolTip = _locFile.Get("DropDown_Building_Tip", "For structures / scenary", true),
            ObjectForAction = enumBlueprintType.Building
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Tank", "Tank", true),
            ToolTip = _locFile.Get("DropDown_Tank_Tip", "For land vehicles", true),
            ObjectForAction = enumBlueprintType.Tank
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Experiment", "Experiment", true),
            ToolTip = _locFile.Get("DropDown_Experiment_Tip", "Test platforms etc.", true),
            ObjectForAction = enumBlueprintType.Experiment
        },
        new DropDownMenuAltItem<enumBlueprintType>()
        {
            Name = _locFile.Get("DropDown_Misc", "Misc.", true),
            ToolTip = _locFile.Get("DropDown_Misc_Tip", "Uncategorised", true),
            ObjectForAction = enumBlueprintType.Misc
        });

        return menu;
    }

    /// <summary>
    /// Builds six fixed items, from None to Gathering. Only the names are localised; every tooltip
    /// is an empty string.
    /// </summary>
    public static DropDownMenuAlt<enumBlueprintUsage> BlueprintUsage()
    {
        DropDownMenuAlt<enumBlueprintUsage> menu = new DropDownMenuAlt<enumBlueprintUsage>();
        menu.SetItems(
                new DropDownMenuAltItem<enumBlueprintUsage>()
                {
                    Name = _locFile.Get("DropDown_None", "None", true),
                    ToolTip = "",
                    ObjectForAction = enumBlueprintUsage.None
                },
                new DropDownMenuAltItem<enumBlueprintUsage>()
                {
                    Name = _locFile.Get("DropDown_Attack", "Attack", true),
                    ToolTip = "",
                    ObjectForAction = enumBlueprintUsage.Attack
                },
                new DropDownMenuAltItem<enumBlueprintUsage>()
                {
                    Name = _locFile.Get("DropDown_Defend", "Defend", true),
                    ToolTip = "",
                    ObjectForAction = enumBlueprintUsage.Defend
                },
                new DropDownMenuAltItem<enumBlueprintUsage>()
                {
                    Name = _locFile.Get("DropDown_Supply", "Supply", true),
                    ToolTip = "",
                    ObjectForAction = enumBlueprintUsage.Supply
                },
                new DropDownMenuAltItem<enumBlueprintUsage>()
                {
                    Name = _locFile.Get("DropDown_Support", "Support", true),
                    ToolTip = "",
                    ObjectForAction = enumBlueprintUsage.Support
                },
                new DropDownMenuAltItem<enumBlueprintUsage>()
                {
                    Name = _locFile.Get("DropDown_Gathering", "Gathering", true),
                    ToolTip = "",
                    ObjectForAction = enumBlueprintUsage.Gathering
                }
            );
        return menu;
    }

    /// <summary>
    /// Lists each design in designs with its description as the tooltip and its FactionObjectId as
    /// the value. designs is dereferenced at once, so a null argument throws, and Designs must hold
    /// at least DesignCount entries.
    /// </summary>
    public static DropDownMenuAlt<FactionObjectId> FactionDesigns(WorldSpecificationFactionDesigns designs)
    {
        DropDownMenuAlt<FactionObjectId> menu = new DropDownMenuAlt<FactionObjectId>();
        DropDownMenuAltItem<FactionObjectId>[] dd = new DropDownMenuAltItem<FactionObjectId>[designs.DesignCount];
        for (int i = 0; i < designs.DesignCount; i++)
        {
            WorldSpecificationFactionDesign des = designs.Designs[i];
            dd[i] = new DropDownMenuAltItem<FactionObjectId>()
            {
                Name = des.Name,
                ToolTip = des.Description.ToString(),
                ObjectForAction = des.Id
            };
        }
        menu.SetItems(dd);


        return menu;
    }
}
