/*
 * Holds one repair arm's state for bRepair. This covers whether it is idle or active, its target
 * block, how far it is extended, and the last distance from its tip to the block. It also holds
 * the transforms, mesh and laser that show the arm; non-visual arms leave these null.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Repair
{
    public class RepairArmStuff : IRepairEntity
    {
        public enumRepairArmState state = enumRepairArmState.idle;
        public Block target = null;
        public float length = 0.1f;

        public float distanceFromBlock = 0;

        public Transform[] arms = null;

        public Transform attachment = null;

        public SkinnedMeshRenderer mesh = null;

        public RepairArmLaser laser = null;

        /// <summary>
        /// StillExists is true exactly while this is non-null; a destroyed Unity object also
        /// compares equal to null.
        /// </summary>
        public Transform deadIfNull = null;

        public void AssignBlock(Block B)
        {
            target = B;
        }

        public bool IsBlockAssigned(Block B)
        {
            return target == B;
        }

        public bool StillExists()
        {
            if (deadIfNull != null)
            {
                return true;
            }

            return false;
        }

        public bool AllowFasterOption()
        {
            return false;
        }

        public bool IsFasterOption()
        {
            return true;
        }
    }
}
