/*
 * Keeps the construct's thruster set updated each fixed update and supplies wing lift to the
 * inherited balancing logic.
 */
using UnityEngine;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Modules;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Modding;



[ConstructModule(typeof(IJetBalancing), typeof(IJetBalancingRestricted))]
public class VehicleThrusterManager : CommonVehicleThrusterManager<MainConstruct, Block, BlockPart>
{
    private IWings _wings;

    public VehicleThrusterManager(MainConstruct construct) : base(construct)
    {
    }

    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
        _wings = _construct.Wings;
        // Registered here and unregistered in CleanUp's Start phase, so fixed updates stop before
        // _wings is cleared in the End phase.
        _construct.Scheduler.RegisterForFixedUpdate(UpdateThrusterSet);
    }

    protected override void CleanUp(CleanUpPhase phase)
    {
        base.CleanUp(phase);
        switch (phase)
        {
            case CleanUpPhase.Start:
                _construct.Scheduler.UnregisterForFixedUpdate(UpdateThrusterSet);
                break;
            case CleanUpPhase.End:
                _wings = null;
                break;
        }
    }

    protected override void GetWingForce(out Vector3 liftPointRelativeToCom, out Vector3 liftForce)
    {
        // Only the first entry of the lift arrays is used: lift is measured relative to the centre
        // of mass and points along world up.
        liftPointRelativeToCom = _wings.GlobalLiftCom[0] - _construct.CentreOfMass;
        liftForce = _wings.CurrentLiftSum[0] * Vector3.up;
    }

}
