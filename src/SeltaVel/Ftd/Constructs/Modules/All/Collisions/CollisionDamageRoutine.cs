/*
 * Spreads kinetic collision damage through a construct by flood fill. Callers enqueue
 * CollisionDamageData, and each RunNextCollision call dequeues up to 50 entries. Each entry
 * damages its starting block and then visits face neighbours in breadth-first order through a
 * static block array. The spread stops when the description's damage potential drops below a tenth
 * of the minimum collision damage, when no listed blocks remain, or when the step limit is
 * reached. Visited blocks are marked by stamping a per-collision random number into
 * floodingHelper, and the shared array is wiped periodically.
 */
using System;
using System.Collections.Concurrent;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Ftd.Constructs.Modules.All.Collisions
{
    public class CollisionDamageRoutine
    {
        /// <summary>
        /// Concurrent, so collisions can be added while the pooled job is dequeuing them.
        /// </summary>
        public ConcurrentQueue<CollisionDamageData> CollisionsToRun = new ConcurrentQueue<CollisionDamageData>();

        /// <summary>
        /// Caps how many queued collisions one RunNextCollision call handles; the rest wait for the
        /// next call.
        /// </summary>
        private const int MaxToRunPerFrame = 50;
        /// <summary>
        /// Capacity of the flood list and the step limit for weapon-shot damage; crash damage uses
        /// MaxCrashSize steps instead.
        /// </summary>
        private const int BlockArraySize = 1000;
        private const int MaxCrashSize = 300;

        /// <summary>
        /// Static, so one buffer serves every routine instance; slot 0 holds the starting block and
        /// later slots hold discovered neighbours in visit order.
        /// </summary>
        private static readonly Block[] _blockArray = new Block[BlockArraySize];

        /// <summary>
        /// Frame of the last wipe of _blockArray; starts at 0.
        /// </summary>
        private ulong LastCleanupFrame;

        public void RunNextCollision()
        {
            // Breaks as soon as the queue is empty, so a call with nothing queued only does the
            // cleanup check.
            for (int i = 0; i < MaxToRunPerFrame; i++)
            {
                if (CollisionsToRun.TryDequeue(out CollisionDamageData toRun))
                {
                    RunThisCollision(toRun.Construct, toRun.DamageDescription, toRun.StartingBlock);
                }
                else
                {
                    break;
                }
            }

            BlockArrayCleanup();
        }

        public void AddCollision(CollisionDamageData collisionDamageData)
        {
            CollisionsToRun.Enqueue(collisionDamageData);
        }

        private void RunThisCollision(AllConstruct C, KineticDamageDescription DD, Block B)
        {
            // Non-weapon hits on blocks that refuse collision damage are dropped, and the
            // description's damage potential is set to 0.
            if (!(B.ShallIApplyCollisionDamage() || DD.FromWeaponShot))
            {
                DD.DamagePotential = 0f;
                return;
            }

            _blockArray[0] = B;

            // Weapon shots may take up to 1000 steps, crashes up to 300.
            int arr = DD.FromWeaponShot ? BlockArraySize : MaxCrashSize;
            int LastValidIndex = 1;

            // A fresh random stamp for each collision acts as the visited mark, so stamps left by
            // earlier floods need no reset; the value lies from 1 to Int32.MaxValue - 1.
            int index = Aux.Rnd.Next(1, Int32.MaxValue);
            B.floodingHelper = index;


            // i works through the list as a queue: entries before i are done, and entries from i
            // to LastValidIndex - 1 are waiting. Example: the start block is at 0 and
            // LastValidIndex is 1; if it finds 3 new neighbours, they fill slots 1 to 3 and
            // LastValidIndex becomes 4.
            for (int i = 0; i < arr; i++)
            {
                // With _minimumCollisionDamage at 1, spreading stops once the potential is below
                // 0.1.
                if (DD.DamagePotential < ConstructableCollision._minimumCollisionDamage * 0.1f)
                {
                    //we used all the dmg potential we could
                    return;
                }

                if (i >= LastValidIndex)
                {
                    //there is no more blocks we can use
                    return;
                }

                DamageAndFindMore(C, i, index, DD, ref LastValidIndex);
            }
        }

        /// <summary>
        /// Damages the block at index, then appends each unvisited alive neighbour in the six axis
        /// directions, advancing validIndex.
        /// </summary>
        private static void DamageAndFindMore(AllConstruct construct, int index, int floodingIndex, IDamageDescription DD, ref int validIndex)
        {
            Block block = _blockArray[index];

            // Empty slots and blocks that died after being listed are skipped, but they still use
            // up a step of the caller's loop.
            if ((block == null) || (!block.IsAlive))
                return;

            else
            {
                block.ApplyDamage(DD);

                Vector3i blockPos = block.LocalPosition;

                // The offsets reach one cell past the block's extent on each side, so multi-cell
                // blocks find neighbours beyond their own cells; rotation maps them into construct
                // axes. Example: SizePos (0,2,0) gives an upward offset of 3 before rotation.
                Vector3i dirBlockX = block.item.SizeInfo.SizePos + 1;
                Vector3i negBlockX = block.item.SizeInfo.SizeNeg + 1;

                dirBlockX = (Vector3i)(block.LocalRotation * dirBlockX);
                negBlockX = (Vector3i)(block.LocalRotation * negBlockX);


                // Each append is guarded at two short of the array size, so validIndex never
                // exceeds 998.
                if (validIndex >= (BlockArraySize - 2))
                    return;

                block = construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(blockPos.x + dirBlockX.x, blockPos.y, blockPos.z);

                // A block already carrying this collision's stamp is already listed and is not
                // added again.
                if ((block != null) && (block.floodingHelper != floodingIndex))
                {
                    _blockArray[validIndex++] = block;
                    block.floodingHelper = floodingIndex;
                }



                if (validIndex >= (BlockArraySize - 2))
                    return;

                block = construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(blockPos.x - negBlockX.x, blockPos.y, blockPos.z);

                if ((block != null) && (block.floodingHelper != floodingIndex))
                {
                    _blockArray[validIndex++] = block;
                    block.floodingHelper = floodingIndex;
                }



                if (validIndex >= (BlockArraySize - 2))
                    return;

                block = construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(blockPos.x, blockPos.y + dirBlockX.y, blockPos.z);

                if ((block != null) && (block.floodingHelper != floodingIndex))
                {
                    _blockArray[validIndex++] = block;
                    block.floodingHelper = floodingIndex;
                }



                if (validIndex >= (BlockArraySize - 2))
                    return;

                block = construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(blockPos.x, blockPos.y - negBlockX.y, blockPos.z);

                if ((block != null) && (block.floodingHelper != floodingIndex))
                {
                    _blockArray[validIndex++] = block;
                    block.floodingHelper = floodingIndex;
                }



                if (validIndex >= (BlockArraySize - 2))
                    return;

                block = construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(blockPos.x, blockPos.y, blockPos.z + dirBlockX.z);

                if ((block != null) && (block.floodingHelper != floodingIndex))
                {
                    _blockArray[validIndex++] = block;
                    block.floodingHelper = floodingIndex;
                }



                if (validIndex >= (BlockArraySize - 2))
                    return;

                block = construct.AllBasicsRestricted.GetAliveBlockViaLocalPosition(blockPos.x, blockPos.y, blockPos.z - negBlockX.z);

                if ((block != null) && (block.floodingHelper != floodingIndex))
                {
                    _blockArray[validIndex++] = block;
                    block.floodingHelper = floodingIndex;
                }
            }
        }

        /// <summary>
        /// Prevent the array from retaining elements for too long
        /// </summary>
        private void BlockArrayCleanup()
        {
            // Wipes the shared array once more than 1000 frames have passed since the last wipe;
            // the first wipe happens when FrameCounter exceeds 1000.
            if (LastCleanupFrame + BlockArraySize < GameTimer.Instance.FrameCounter)
            {
                Array.Clear(_blockArray, 0, BlockArraySize);
                LastCleanupFrame = GameTimer.Instance.FrameCounter;
            }
        }
    }
}
