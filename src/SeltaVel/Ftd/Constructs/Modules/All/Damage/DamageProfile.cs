/*
 * Tracks which blocks are marked endangered from one round to the next, and registers two
 * profiling entries under a Damage group. A round is BeforeWeStart, then FlagThis for each block
 * found, then Done. Done clears the endangered mark on blocks that were flagged last round but not
 * this one, and keeps only this round's set. The two sets are shared state across rounds, so the
 * calls must come in that order. DamageProfile creates its profiles when the module is added to a
 * profile collection.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Constructs.Modules.All.Damage
{
    public class FlagFlagger
    {
        /// <summary>
        /// Holds the blocks flagged in the last completed round, while
        /// _flaggedAsUnsafeConnectionThisTimeRound collects the current round.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Block> _flaggedAsUnsafeConnection = new System.Collections.Generic.HashSet<Block>();
        private readonly System.Collections.Generic.HashSet<Block> _flaggedAsUnsafeConnectionThisTimeRound = new System.Collections.Generic.HashSet<Block>();

        /// <summary>
        /// Uses the last completed round's set, not blocks flagged since BeforeWeStart, plus the
        /// externally set broken count.
        /// </summary>
        public int EndangeredBlocks => _flaggedAsUnsafeConnection.Count + SubobjectBrokenBlocks;

        public int SubobjectBrokenBlocks { get; set; }

        public void BeforeWeStart()
        {
            _flaggedAsUnsafeConnectionThisTimeRound.Clear();
        }

        public void Clear()
        {
            _flaggedAsUnsafeConnection.Clear();
            _flaggedAsUnsafeConnectionThisTimeRound.Clear();
        }

        /// <summary>
        /// Removing this round's blocks first leaves only blocks that dropped out. For example,
        /// previous {A,B} and this round {B,C} leave {A}; A is unmarked, the set becomes {B,C}, and
        /// Done returns 2.
        /// </summary>
        public int Done()
        {
            foreach (Block block in _flaggedAsUnsafeConnectionThisTimeRound)
            {
                _flaggedAsUnsafeConnection.Remove(block);
            }

            foreach (Block block in _flaggedAsUnsafeConnection)
            {
                // Deleted blocks are not unmarked, but they are still dropped from the set below.
                if (block.IsNotDeleted)
                {
                    block.IdSet.Endangered.Us = false;
                }
            }

            _flaggedAsUnsafeConnection.Clear();

            foreach (Block block in _flaggedAsUnsafeConnectionThisTimeRound)
            {
                _flaggedAsUnsafeConnection.Add(block);
            }

            return _flaggedAsUnsafeConnection.Count;
        }
        
        public void FlagThis(Block block)
        {
            block.IdSet.Endangered.Us = true;
            _flaggedAsUnsafeConnectionThisTimeRound.Add(block);
        }
    }

    public class DamageProfile : AbstractModule<DamageProfile>
    {
        public IProfile FloodFill { get; private set; }

        public IProfile Separation { get; private set; }

        public override void OnAdd(IProfileCollection collection)
        {
            Grouping group = new Grouping(collection, "Damage");

            FloodFill = new BasicProfileInDefault(collection, group, "Disconnection flood fills");
            Separation = new BasicProfileInDefault(collection, group, "Separation of disconnected components");
        }
    }
}
