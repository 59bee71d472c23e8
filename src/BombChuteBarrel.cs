/*
 * Describes a bomb chute barrel attachment. When its modifiers are applied, it adds three to the
 * node's motor barrel count, sets the muzzle flash value and flags the node as having a bomb
 * chute. It reports a recoil multiplier of zero and exposes constants for a fixed shell speed and
 * wide aim angles. Its tech info, connection instructions and tooltip text come from a
 * localisation file that the static constructor loads once.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ui.Tips;

public class BombChuteBarrel : CannonBarrelCommon
{
    public static ILocFile _locFile;

    public const float FixedShellSpeed = 40f;              //The speed of all bombs from the bombchute
    public const float MaxAngles = 80f;                    //Large angles are required for the bomb to have any chance of following the firecontrol's target

    protected override float RecoilMultiplier => 0f;       //Bombchutes do not generate any recoil

    static BombChuteBarrel()
    {
        // The file is loaded once per type, before any member uses _locFile.
        _locFile = Loc.GetFile("CRAM_BombChuteBarrel");
    }

    protected override void ApplySpecialModifiers()
    {
        // The count is added to, so the result depends on the count the node already holds.
        Node.Stats.MotorBarrels += 3;
        Node.Stats.FlashEffect = 0.2f;
        Node.BombChuteAttached = true;                  //This node has a bombchute attached
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo()
            .AddStatement(_locFile.Get("TechInfo_SetsAccuracy", "Sets accuracy to perfect"))
            .AddStatement(_locFile.Get("TechInfo_RemovesAllRecoil", "Removes all recoil"))
            .AddStatement(_locFile.Get("TechInfo_MuzzleFlash", "Small muzzle flash and sound"))
            .AddStatement(_locFile.Get("TechInfo_BarrelMoveSpeeds", "Increases elevation and azimuth fields of fire and barrel move speeds"))
            .AddStatement(_locFile.Format("TechInfo_HugelyReduces", "Fixes projectile speed at {0} m/s", FixedShellSpeed));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect directly to the CRAM firing piece");
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        // The governing block's id suffix is appended only when the barrel is attached to a node;
        // a detached barrel shows just the bare name.
        string specialName = _locFile.Get("SpecialName", "Bomb Chute") + (Node == null ? "" : Node.GoverningBlock.GetIdForName());
        tip.SetSpecial_Name(specialName, _locFile.Get("SpecialDescription", "Allows the dropping of an accurate but slow CRAM bomb"));
    }
}
