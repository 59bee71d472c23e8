/*
 * Holds one pending block-damage job: the construct, the kinetic damage description and the block
 * where the damage spread begins. CollisionDamageRoutine queues and consumes these.
 */
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Ftd.Constructs.Modules.All.Collisions
{
    /// <summary>
    /// Contains the data necessary for a collision to be processed
    /// </summary>
    public class CollisionDamageData
    {
        public KineticDamageDescription DamageDescription { get; }
        public AllConstruct Construct { get; }
        public Block StartingBlock { get; }

        public CollisionDamageData(AllConstruct construct, IDamageDescription damageDescription, Block startingBlock)
        {
            // The cast throws InvalidCastException for a non-kinetic description, so callers must
            // pass a KineticDamageDescription.
            DamageDescription = (KineticDamageDescription)damageDescription;
            Construct = construct;
            StartingBlock = startingBlock;
        }
    }
}
