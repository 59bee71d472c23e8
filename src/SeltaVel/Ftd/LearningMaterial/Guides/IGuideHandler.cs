
/*
 * Steps through guide stages forward and back, reports the current name, description and note, and
 * exposes the guide construct, with FixedRun and DestroyNow calls.
 */
namespace SeltaVel.Ftd.LearningMaterial.Guides
{
  public interface IGuideHandler
  {
    bool IsMakingState();

    bool IsNextStage();
    
    void NextStage();

    bool IsPreviousStage();
    
    void PreviousStage();

    string GetCurrentName();
    
    string GetCurrentDescription();

    string GetCurrentNote();

    void DestroyNow();

    Block CheckMouseOverComponent();

    bool HasGuide();
    
    MainConstruct GuideConstruct { get; }

    void FixedRun();
  }
}
