/*
 * Reduces the travel restrictions of fleets or forces to a single value by flattening fleets into
 * forces and forces into their TravelRestrictions. Priority runs Land, AllTerrain, Water, then
 * Air, and an empty list gives Land.
 */
using System.Collections.Generic;
using System.Linq;

public static class ForceHelper
{
    public static ForceTravelRestrictions SelectOneRestriction(List<Fleet> restrictions)
    {
        return SelectOneRestriction(restrictions.SelectMany(t => t.forces).ToList());
    }
    public static ForceTravelRestrictions SelectOneRestriction(List<Force> restrictions)
    {
        return SelectOneRestriction(restrictions.Select(t => t.TravelRestrictions).ToList());
    }
    public static ForceTravelRestrictions SelectOneRestriction(List<ForceTravelRestrictions> restrictions)
    {
        // The first restriction present in priority order wins. For example, Air plus Water gives
        // Water.
        if (restrictions.Any(t => t == ForceTravelRestrictions.Land)) return ForceTravelRestrictions.Land;
        if (restrictions.Any(t => t == ForceTravelRestrictions.AllTerrain)) return ForceTravelRestrictions.AllTerrain;
        if (restrictions.Any(t => t == ForceTravelRestrictions.Water)) return ForceTravelRestrictions.Water;
        if (restrictions.Any(t => t == ForceTravelRestrictions.Air)) return ForceTravelRestrictions.Air;
        return ForceTravelRestrictions.Land;
    }
}
