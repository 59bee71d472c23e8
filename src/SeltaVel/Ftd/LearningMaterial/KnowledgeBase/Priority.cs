/*
 * Knowledge priority levels. Optional_Main is an alias that shares MainList's value.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public enum Priority
    {
        Misc,
        MainList,
        Essential,
        Optional_Main = MainList
    }
}
