/*
 * A do-nothing IRepairEntity: it keeps no block, reports none assigned, and reports that it no
 * longer exists, while allowing the faster option without being one.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Avatar.Repair
{
    public class MockRepairEntity : IRepairEntity
    {
        public void AssignBlock(Block B)
        {
                
        }

        public bool IsBlockAssigned(Block B)
        {
            return false;
        }

        public bool StillExists()
        {
            return false;
        }

        public bool AllowFasterOption()
        {
            return true;
        }

        public bool IsFasterOption()
        {
            return false;
        }
    }
}
