/*
 * Holds one shared FleetForceData for fleet and force selection. The static constructor arranges
 * for it to be reset at final teardown and for its mouse-over entries to be wiped at each
 * LateUpdate. GetFleetsAndForcesInRange and LoadUpBattleForces rebuild its fleet and force lists,
 * then drop any selected entries that are no longer in them.
 */
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Game.Battle;

public class FFSelection
{
    public static FleetForceData data = new FleetForceData();

    static FFSelection()
    {
        // Self register with the teartdown framework
        TestTearDown.RegisterForStaticReset(TeardownPhase.FinalTeardown1, TearDown);
        
        // At end of frame clear the cached mouse over things
        GameEvents.LateUpdate.RegWithEvent(ClearMouseOver, true);
    }
    
    private static void TearDown()
    {
        // Replaced with a new instance rather than cleared.
        data = new FleetForceData();
    }

    private static void ClearMouseOver()
    {
        data.WipeMouseOvers();
    }

    public static void GetFleetsAndForcesInRange(float range)
    {
        data.AllFleets = FleetManager.Instance.GetClientFleetsInRange(range);
        data.AllForces.Clear();

        foreach (var C in data.AllFleets)
        {
            foreach (var F in C.forces)
            {
                data.AllForces.Add(F);
            }
        }

        // Runs after the lists are rebuilt, so that selected items outside the new lists are
        // removed.
        data.RemoveAnyFromSelectedThatAreNotInAll();
    }

    public static void LoadUpBattleForces()
    { 
        data.AllFleets.Clear();
        data.AllForces.Clear();
        
        // Withdrawn battle forces are skipped, and the fleet list stays empty on this path.
        foreach (var force in BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.OrderedForces)
           if (force.BattleInfo.Withdrawn == false)
             data.AllForces.Add(force as Force);
        
        data.RemoveAnyFromSelectedThatAreNotInAll();
    }
}
