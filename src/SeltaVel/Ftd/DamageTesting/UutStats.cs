/*
 * Snapshots a construct's block health. It gathers the construct and the constructs below it, then
 * sums current health over their AliveAndDead blocks, separately for structural and non-structural
 * blocks.
 */
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Ftd.DamageTesting
{
    public class UutStats
    {
        public float StructuralHealth { get; set; }

        public float NonstructuralHealth { get; set; }
        
        public UutStats(MainConstruct c)
        {
            List<AllConstruct> allConstructsBelowUsAndIncludingUs = new List<AllConstruct>();
            c.AllBasics.GetAllConstructsBelowUsAndIncludingUs(allConstructsBelowUsAndIncludingUs);
            // blocks is a lazy query, so each Sum below walks every construct's blocks again.
            IEnumerable<Block> blocks = allConstructsBelowUsAndIncludingUs.SelectMany(t => t.AllBasics.AliveAndDead.Blocks);
            StructuralHealth = blocks.Sum(t => t.item.ExtraSettings.StructuralComponent ? t.GetCurrentHealth() : 0);
            NonstructuralHealth = blocks.Sum(t => t.item.ExtraSettings.StructuralComponent ? 0 : t.GetCurrentHealth());
        }
    }
}
