/*
 * Static helpers that reach a faction's TeamResourceStore through the instance's faction list. The
 * overloads without a team act on every faction (SetResourcesInfinite) or on the local player's
 * team (GetResourceStore).
 */
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Planets;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
    public class ResourceManager
    {
        public static void SetResourcesInfinite(ObjectId team)
        {
            var faction = InstanceSpecification.i.Factions.GetFaction(team);

            // A team with no faction is ignored.
            faction?.ResourceStore.SetResourcesInfinite();
        }

        public static void SetResourcesInfinite()
        {
            foreach (var faction in InstanceSpecification.i.Factions.Factions)
                faction.ResourceStore.SetResourcesInfinite();
        }

        public static TeamResourceStore GetResourceStore(ObjectId team)
        {
            return InstanceSpecification.i.Factions.GetFactionResourceStore(team);
        }

        public static TeamResourceStore GetResourceStore()
        {
            return InstanceSpecification.i.Factions.GetFactionResourceStore(GAME_STATE.MyTeam);
        }
    }
}
