/*
 * Picks an aim point on its construct. It first selects from the registered aim points using each
 * one's Priority, and falls back to a random living block. Both paths return null while the module
 * is inactive.
 */
using System.Linq;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding;


[ConstructModule(typeof(IAimPoints), typeof(IAimPointsRestricted))]
public class MainConstructAimPoints : MainConstructModule, IAimPoints {
    public RandomSelection<AimPoint> AimPoints { get; private set; } = new RandomSelection<AimPoint>();


    public MainConstructAimPoints( MainConstruct C ) : base(C) {}

    protected override void CleanUp( SeltaVel.Common.Modules.CleanUpPhase phase ) {
        if ( phase != SeltaVel.Common.Modules.CleanUpPhase.Destruction ) return;

        // Each aim point is cleaned before the list is cleared and the property nulled.
        foreach ( AimPoint aimPoint in AimPoints.Things )
            aimPoint.CleanUp();
        AimPoints.Things.Clear();
        AimPoints = null;
    }

    public AimPoint GetAimPointBasedOnPriority( AIAimPointSelection aimPointCard ) {
        // When Select yields null, the card is passed on to the random-block fallback.
        return Active ? AimPoints.Select( FnPriority ) ?? GetRandomAimPoint( aimPointCard ) : null;
    }

    private float FnPriority( AimPoint t ) { return t.Priority; }

    public AimPoint GetRandomAimPoint( AIAimPointSelection aimPointCard ) {
        // A destroyed construct yields no random aim point.
        if ( !Active || _construct.Destroyed ) return null;

        // The filter asks for living blocks, and the result is still tested before use, since the
        // call may return no block.
        Block        randomBlock = _construct.AllBasicsRestricted.AliveAndDead.GetRandomBlock( t => t.IsAlive );
        // The block is wrapped as a position source and given its block name as the label.
        AimPoint aimPoint   = randomBlock && randomBlock.IsAlive ? new AimPoint( new PositionReturnBlock( randomBlock ), 1, randomBlock.Name ) : null;
        return aimPoint;
    }
}
