/*
 * A ship's wheel control station that drives a vehicle in the simple water control mode and spins
 * a carried wheel model to show steering. Input handling stores the yaw result, and the carried
 * object's callback reads its sign. LateClear zeroes yaw, so the wheel stops once input ceases.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
public class ShipsWheel : ConstructableController
{
    public static ILocFile _locFile = Loc.GetFile("Control_ShipsWheel");
    private float _yaw = 0f;
    public override void BlockStart()
    {
        base.BlockStart();
        // Carried object 0 is the wheel model, and UpdateShowWheel is set as its update callback.
        ICarriedObjectReference iCarriedObjectReference = base.CarryThisWithUs(0, LevelOfDetail.High);
        iCarriedObjectReference.SetLocalRotation(Quaternion.identity);
        iCarriedObjectReference.Callback = new CarriedObjectReference.DCarriedObjectUpdateCallback(this.UpdateShowWheel);
        base.Data.Type.AlterDefault(enumConstructableControllerModes.waterSimple);
    }

    public override bool InterpretTheseInputs(KeySet k)
    {
        // The yaw from water-mode handling is kept for the display callback.
        this._yaw = base.WaterSimpleStuff(k);
        return k.SomethingDone;
    }

    protected override void LateClear()
    {
        this._yaw = 0f;
    }

    private void UpdateShowWheel(ICarriedObjectReference wheel, ITimeStep dt)
    {
        // Only the sign of yaw matters: positive yaw turns the wheel by -DeltaTime, negative by
        // +DeltaTime, and zero leaves it still.
        if (this._yaw > 0f)
        {
            wheel.RotateAroundLocalAxis(Vector3.forward, -dt.DeltaTime);
        }
        if (this._yaw < 0f)
        {
            wheel.RotateAroundLocalAxis(Vector3.forward, dt.DeltaTime);
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(ShipsWheel._locFile.Get("TechInfo_VehicleController", "The same as the Vehicle Controller in 'Water Mode'.", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(ShipsWheel._locFile.Get("SpecialName", "Ship's Wheel Control Station", true), ShipsWheel._locFile.Get("SpecialDescription", "Allows control over a ship when the player is near by. See the icons in the upper left of the screen for key mapping info.", true));
    }
}
