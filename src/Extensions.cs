using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Blocks;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Corporations;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.GenericFleets;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Areas;

// ReSharper disable once CheckNamespace
public static class Extensions
{
    /// <summary>
    /// Applies one block state change to every item in things. If change is neither available nor
    /// lost, the list is left as it is. An empty things array also leaves it unchanged.
    /// </summary>
    public static void AddRemove<T>(this List<T> thisObj,IBlockStateChange change, params T[] things)
    {
        foreach (var thing in things)
        {
            // Availability is checked first, so a change that reports both flags adds the items
            // and never removes them.
            if (change.IsAvailableToConstruct)
            {
                // Add does not check for duplicates. Applying the same available change twice
                // lists each item twice.
                thisObj.Add(thing);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                // List.Remove drops only the first equal item and returns false when there is
                // none. One loss undoes one earlier add, and an item that was never added is
                // ignored.
                thisObj.Remove(thing);
            }
        }
    }
    
    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction() since this is only looking in one place.
    /// </summary>
    public static FactionSpecificationFaction FactionSpec(this ObjectId obj)
    {
        return FactionSpecifications.i.GetFaction(obj);
    }

    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction() since this is only looking in one place.
    /// </summary>
    public static InstanceFaction FactionInst(this ObjectId obj)
    {
        // This reads from InstanceSpecification.i rather than FactionSpecifications.i. The result
        // is the faction's live instance state, not its setup.
        return InstanceSpecification.i.Factions.GetFaction(obj);
    }

    /// <summary>
    ///     Faster version of objectId.GetOwner().AsArea() since this is only looking in one place.
    /// </summary>
    public static MapArea Area(this ObjectId obj)
    {
        return WorldSpecification.i.Areas.GetArea(obj);
    }

    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction().GetDesign() since this is only looking in one place.
    ///     You should not try and access the design if the faction is not active. This should be used only if
    ///     you need thte saved data of a faction (before or after the first time its loaded).
    /// </summary>
    public static WorldSpecificationFactionDesign Design(this FactionObjectId obj)
    {
        return WorldSpecificationFactionDesigns.GetDesignOfFaction(obj);
    }

    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction().GetCorporation() since this is only looking in one place.
    ///     You should not try and access the design if the faction is not active. This should be used only if
    ///     you need thte saved data of a faction (before or after the first time its loaded).
    /// </summary>
    public static WorldSpecificationFactionCorporation Corporation(this FactionObjectId obj)
    {
        return WorldSpecificationFactionCorporations.GetCorporationOfFaction(obj);
    }

    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction().GetSpecialFleet() since this is only looking in one place.
    ///     You should not try and access the design if the faction is not active. This should be used only if
    ///     you need thte saved data of a faction (before or after the first time its loaded).
    /// </summary>
    public static WorldSpecificationSpecialFleet SpecialFleet(this FactionObjectId obj)
    {
        return WorldSpecificationFactionSpecialFleets.GetSpecialFleetOfFaction(obj);
    }

    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction().GetGenericFleet() since this is only looking in one place.
    ///     You should not try and access the design if the faction is not active. This should be used only if
    ///     you need thte saved data of a faction (before or after the first time its loaded).
    /// </summary>
    public static WorldSpecificationFactionGenericFleet GenericFleet(this FactionObjectId obj)
    {
        return WorldSpecificationFactionGenericFleets.GetGenericFleetForFaction(obj);
    }
    
    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction() since this is only looking in one place.
    /// </summary>
    public static FactionSpecificationFaction FactionSpec(this FactionObjectId obj)
    {
        // Forwards FactionId to the ObjectId overload, so both key types always resolve through
        // the same FactionSpecifications lookup.
        return FactionSpec(obj.FactionId);
    }

    
    /// <summary>
    ///     Faster version of objectId.GetOwner().AsFaction() since this is only looking in one place.
    /// </summary>
    public static InstanceFaction FactionInst(this FactionObjectId obj)
    {
        // Forwards FactionId to the ObjectId overload, so both key types always read the same
        // InstanceSpecification faction list.
        return FactionInst(obj.FactionId);
    }
}
