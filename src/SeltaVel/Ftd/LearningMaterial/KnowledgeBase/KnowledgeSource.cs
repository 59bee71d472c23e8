/*
 * Where a piece of knowledge comes from, such as guides, manual pages, tutorials or missions.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public enum KnowledgeSource
    {
        Building_Guide,
        In_Game_Manual_Page,
        Interactive_Tutorial_Scene,
        External_Guide,
        Mission,
        Test_Range
    }

}
