/*
 * Controller block that keeps its construct in fortress mode and turns fortress key inputs into
 * move and spin calls on the main construct. Each key is tested independently, so one input set
 * can issue several moves and a spin in the same call.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class FortressController : ConstructableController
{
    public   static    ILocFile _locFile;

    /// <summary>
    /// Scales every translation step; spins do not use it.
    /// </summary>
    private float _speed = 3;
    static FortressController()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Control_FortressController");
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Makes fortress the default controller mode as soon as the block starts.
        Data.Type.AlterDefault(enumConstructableControllerModes.fortress);
    }


    public override bool InterpretTheseInputs(KeySet k)
    {
        // Water handling runs on every input set, before any fortress key is checked.
        WaterSimpleStuff(k);

        if (k.Is(KeyInputsForVehicles.FortressForwards))
        {
            // Directions come from the construct's SafeForward, SafeRight and SafeUp vectors;
            // negating a vector gives the opposite move.
            MainConstruct.MoveFortress(((IAllConstructBlock)MainConstruct).SafeForward*_speed);
        }
        if (k.Is(KeyInputsForVehicles.FortressBackwards))
        {
            MainConstruct.MoveFortress(-((IAllConstructBlock)MainConstruct).SafeForward*_speed);
        }
        if (k.Is(KeyInputsForVehicles.FortressMoveLeft))
        {
            MainConstruct.MoveFortress(-((IAllConstructBlock)MainConstruct).SafeRight*_speed);
        }
        if (k.Is(KeyInputsForVehicles.FortressMoveRight))
        {
            MainConstruct.MoveFortress(((IAllConstructBlock)MainConstruct).SafeRight*_speed);
        }
        if (k.Is(KeyInputsForVehicles.FortressLeft))
        {
            // Spins use a fixed step of -1 or 1, independent of _speed.
            MainConstruct.SpinFortress(-1);
        }
        if (k.Is(KeyInputsForVehicles.FortressRight))
        {
            MainConstruct.SpinFortress(1);
        }
        if (k.Is(KeyInputsForVehicles.FortressUp))
        {
            MainConstruct.MoveFortress(((IAllConstructBlock)MainConstruct).SafeUp*_speed);
        }
        if (k.Is(KeyInputsForVehicles.FortressDown))
        {
            MainConstruct.MoveFortress(-((IAllConstructBlock)MainConstruct).SafeUp*_speed);
        }
        // The result comes from the KeySet's own record of whether any input acted, not from these
        // branches.
        return k.SomethingDone;
    }

    /// <summary>
    /// Ignores the requested mode and always sets fortress, so this controller cannot be switched
    /// to another mode.
    /// </summary>
    public override void ChangeToMode(enumConstructableControllerModes mode)
    {
        Data.Type.Us = enumConstructableControllerModes.fortress;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Fortress controller", true), _locFile.Get("SpecialDescription", "Allows the player to control the fortress", true));
    }
}
