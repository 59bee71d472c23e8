/*
 * Collects and sorts the grid-cast hits along one ray and adds two helpers: one that appends
 * balloon hits, and one that works out the armour stacking bonus a hit gets from the structural
 * block right behind it.
 */
using UnityEngine;

namespace SeltaVel.GridCasts
{
    public class GridCastReturn : HitCollection<GridCastHit>
    {

        public GridCastReturn(Vector3 p, Vector3 d, float r, int surfacesToHit, bool countStartingPoint = true) : base(p, d, r, surfacesToHit, countStartingPoint)
        {
        }


        public GridCastReturn(){}

        /// <summary>Adds the hits on balloons along the ray (ObjectCasting.Balloons on this).</summary>
        public void Balloons()
        {
            ObjectCasting.Balloons(this);
        }
        
        /// <summary>
        /// The bonus is 0 unless this hit is on a structural block with Into other than None, a
        /// next hit exists, and that next hit is structural too.
        /// </summary>
        public float GetArmorStackingBonusForIndex(int index)
        {
            if (!(SortedHits[index].StructuralComponent && SortedHits[index].Into != BarrierCondition.None) || SortedHits.Count < index + 2)
			{
				return 0f;
			}
			GridCastHit gridCastHit = SortedHits[index + 1];
			if (!gridCastHit.StructuralComponent)
			{
				return 0f;
			}
			// Example: next ArmourClass 40 with 0.5 m penetration gives 40 × 0.5 × 0.2 = 4, but
			// when its Into is not None the depth is raised to 1, giving 8.
			float penetration = (float)gridCastHit.PenetrationLengthIntoBlock.Meters;
			if (penetration < 0.99f && gridCastHit.Into != BarrierCondition.None)
			{
				penetration = 1f;
			}
			return gridCastHit.ArmourClass * Mathf.Clamp01(penetration) * 0.2f;
        }
    }
}
