/*
 * RepairEntity variant that always reports itself as existing and as the faster option, while
 * disallowing the faster option.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
    public class RepairEntitySkill : RepairEntity
    {
        public override bool StillExists()
        {
            return true;
        }
        public override bool AllowFasterOption()
        {
            return false;
        }
        public override bool IsFasterOption()
        {
            return true;
        }
    }
}
