/*
 * Describes an elevation barrel attachment. When applied, it counts itself on the node and moves
 * AngleChange degrees of coverage from azimuth to elevation on the governing block, within the
 * limits set in CramConstants.
 */
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Ui.Tips;

public class ElevationBarrel : CannonBarrelCommon
{
    public static ILocFile _locFile;

    protected const float AngleChange = 10f;      //The amount by which we will reduce/increase azimuth/elevation

    static ElevationBarrel()
    {
        _locFile = Loc.GetFile("CRAM_ElevationBarrel");
    }

    protected override void ApplySpecialModifiers()
    {
        Node.Stats.ElevationBarrels ++;
        // This applies once per barrel: an azimuth of 35 becomes 25, and 12 would drop to the
        // floor of 5.
        Node.GoverningBlock.MaxAzimuth = Mathf.Max(CramConstants.MinAzimuth, Node.GoverningBlock.MaxAzimuth - AngleChange);
        // An elevation of 35 becomes 45, while 70 is capped at 75.
        Node.GoverningBlock.MaxElevation = Mathf.Min(CramConstants.MaxElevation, Node.GoverningBlock.MaxElevation + AngleChange);
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo()
            .AddStatement(_locFile.Format("TechInfo_ElevationFieldOfFire", "Increases the elevation field of fire but decreases the azimuth field of fire by {0}°", AngleChange));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        // The block id is appended only when the barrel is attached to a node.
        string input = _locFile.Get("SpecialName", "Elevation barrel") + (Node == null ? "" : Node.GoverningBlock.GetIdForName());
        tip.SetSpecial_Name(input, _locFile.Get("SpecialDescription", "Increases the elevation coverage of the barrel"));
    }
}
