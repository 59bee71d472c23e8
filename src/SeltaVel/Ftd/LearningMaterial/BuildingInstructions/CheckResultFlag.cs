/*
 * Result of checking one build instruction, running from unchecked through missing or wrong block
 * and wrong rotation to okay.
 */
namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public enum CheckResultFlag
    {
        Unchecked,
        NoBlock,
        WrongBlock,
        WrongRotation,
        Okay,
    }
}
