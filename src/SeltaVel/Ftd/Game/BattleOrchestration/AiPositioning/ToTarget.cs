
/*
 * An enemy object identified by id, with nothing beyond BaseObject.
 */
namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public class ToTarget : BaseObject
    {
        public ToTarget(int id) : base(id)
        {
        }
    }
}
