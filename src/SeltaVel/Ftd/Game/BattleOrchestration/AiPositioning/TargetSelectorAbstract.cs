/*
 * Base for selectors that assign targets within positioning data.
 */
namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public abstract class TargetSelectorAbstract : ITargetSelector
    {
        public abstract void Run(PositioningData data);
    }
}
