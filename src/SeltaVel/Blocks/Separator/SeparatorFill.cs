/*
 * Holds the state for a fill over a construct's block storage: the shared visited grid, the blocks
 * and sub-constructs collected, and the iteration number used to mark cells. PrepInitial checks a
 * start point and marks it before filling begins.
 */
using System.Collections.Generic;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.Separator
{
    public class SeparatorFill : StackWithStackable<SeparatorFillOperation>
    {
        public SeparatorVisitedStorage SeparatorStorage { get; }

        public HashSet<Block> BlocksTouched { get; set; } = new HashSet<Block>();
        public HashSet<SubConstruct> SubConstructsTouched { get; set; } = new HashSet<SubConstruct>();

        public int Area = 0;

        public SeparatorFill(SeparatorVisitedStorage separatorStorage, BlockStorageDictionary3D<Block> blockArray, IAllBasicsRestricted basics, int fillIteration) : base(5000)
        {
            SeparatorStorage = separatorStorage;
            FillIteration = fillIteration;
            BlockArray = blockArray;
            Basics = basics;
        }

        public BlockStorageDictionary3D<Block> BlockArray { get; }
        public IAllBasicsRestricted Basics { get; }

        public int FillIteration { get; }

        /// <summary>
        /// Visited marks sit 10000 below the fill iteration, so for iteration 1 they are -9999 and
        /// never equal the iteration mark.
        /// </summary>
        public int VisitedIteration => FillIteration - 10000;

        public void PrepInitial(Vector3i point)
        {
            // A start cell that already carries the fill iteration mark is rejected with an
            // exception; otherwise it gets the visited mark.
            if (SeparatorStorage.Read(point) == FillIteration)
            {
                throw new System.Exception("Cannot start fill on a pipe");
            }
            SeparatorStorage.Write(point, VisitedIteration);
        }
    }
}
