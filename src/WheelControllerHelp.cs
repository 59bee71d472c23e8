using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Unity;
using UnityEngine;

/// <summary>
/// <para>Supplies utility functions surrounding the wheel.</para>
/// <para>This will be used to support sub objects.</para>
/// </summary>
public static class WheelControllerHelp
{
    // Assigns relevant physics variables based on the mass of the vehicle.
    public static void Configure(DriveWheel TheWheel, float vehicleMass, float wheelCount)
    {
        // Spring and damper forces scale with vehicle mass and are shared across all wheels, so a
        // 20000 mass vehicle on 4 wheels with a spring factor of 2 gets 10000 per wheel. A
        // wheelCount of zero divides by zero and yields infinity or NaN.
        TheWheel.Controller.springWheelCount = wheelCount;
        TheWheel.Controller.springMaximumForce = TheWheel.TheWheelData.SpringMaximumForce * vehicleMass / (float)wheelCount;
        TheWheel.Controller.damperUnitReboundForce = TheWheel.TheWheelData.DamperUnitReboundForce * vehicleMass / (float)wheelCount;
        TheWheel.Controller.damperUnitBumpForce = TheWheel.TheWheelData.DamperUnitBumpForce * vehicleMass / (float)wheelCount;
    }

    /// <summary>
    /// <para>Configures the basic initial variables of a wheel.</para>
    /// <para>Usually called from the Start method.</para>
    /// </summary>
    /// <param name="wheel">Wheel to initially configure.</param>
    public static void Initial(DriveWheel wheel)
    {
        wheel.Controller.ScanIgnoreLayers = LayerMasks.WheelCasting;
        wheel.Controller.tireRadius = wheel.Size.Radius;
        wheel.Controller.mass = wheel.Size.Mass;
        wheel.Controller.ForwardScanResolution = wheel.Size.ForwardScanResolution;
        // A resolution of exactly 1 switches the controller to a single ray; any other value scans
        // forward with multiple rays.
        wheel.Controller.singleRay = (wheel.Size.ForwardScanResolution == 1);
        // Steering speed is per second, so it is converted to a per-fixed-step amount using the
        // cached fixed delta time.
        wheel.Controller.SteeringPerFrame = wheel.Size.SteeringSpeed * GameTimer.Instance.FixedDeltaTimeCache;
        wheel.Controller.tireWidth = DriveWheel.Width;
        wheel.Controller.SideToSideScanResolution = DriveWheel.SideToSideScanResolution;
        wheel.Controller.sideFriction.slipCoefficient = 0.5f;
        wheel.Controller.springLength = 1f;

        // Gets the position of the subpart in case the wheel is part of a larger framing.
        wheel.Controller.wheel.rimOffset = ((wheel.item.SubObjects.SubObjects[0].LocalPosition.x + ((Var<float>)wheel.TheWheelData.AxelOffset).Us) * ((int)wheel.Controller.VehicleSide));
    }
}
