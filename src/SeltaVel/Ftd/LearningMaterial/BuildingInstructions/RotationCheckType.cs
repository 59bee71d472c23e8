/*
 * How an instruction's rotation is checked. Uncalculated is zero, so a default value reads as not
 * yet calculated.
 */
namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public enum RotationCheckType
    {
        Uncalculated = 0,
        Off,
        Forward,
        Up,
        ForwardAndUp,
        Volume,
        Mesh,
        ConnectionsOkay,
    }
}
