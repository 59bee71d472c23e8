/*
 * Assigns targets round-robin: with two targets, units get first, second, first, and so on.
 */
namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public class TargetSelectorSimple : TargetSelectorAbstract
    {
        public override void Run(PositioningData data)
        {
            int  count = 0;

            foreach (var friendly in data.OurUnits)
            {
                friendly.Target = data.GetTargetByIndexWithLoop(count++);
            }
        }
    }
}
