/*
 * Checks a still-to-do item and draws the building instructions.
 */
namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public interface IBuildInstructor
    {
        bool Check( StillToDo toDo );

        void Draw();
    }
}
