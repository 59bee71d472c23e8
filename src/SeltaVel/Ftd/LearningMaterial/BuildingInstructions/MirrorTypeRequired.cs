/*
 * Whether a build step needs mirroring off or set to central.
 */
namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public enum MirrorTypeRequired
    {
        Off,
        Central
    }
}
