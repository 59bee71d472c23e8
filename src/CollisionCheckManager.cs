/*
 * Every half-second game event, a lazily created singleton runs a collision check over all
 * registered constructables and reports into one shared warning collection.
 */
using System.Linq;
using SeltaVel.Core.Handy.Collisions;
using SeltaVel.Core.Timing;

public class CollisionCheckManager
{
    public static CollisionCheckManager Instance
    {
        get { return _instance ?? (_instance = new CollisionCheckManager()); }
    }

    public CollisionWarningCollection WarningManager = new CollisionWarningCollection();

    private static CollisionCheckManager _instance = null;

    private CollisionCheckManager()
    {
        GameEvents.Half_Second.RegWithEvent(FixedUpdate);
    }

    void FixedUpdate(ITimeStep dt)
    {   
        // A new checker is built each tick, but it always writes to the same WarningManager.
        var checker = new CollisionChecker(WarningManager);
        checker.CheckAll(StaticConstructablesManager.constructables.Cast<IMovingAabb>().ToList());
    }
}
