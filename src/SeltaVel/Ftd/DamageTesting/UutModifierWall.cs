/*
 * Test modifier that adds a rectangular wall of blocks to a construct: Length1 steps along Dir1 by
 * Length2 steps along Dir2, starting from Position. It then returns the same construct.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.DamageTesting
{
    public class UutModifierWall : AbstractUutModifier
    {
        public Vector3i Position { get; }
        public Vector3i Dir1 { get; }
        public Vector3i Dir2 { get; }
        public int Length1 { get; }
        public int Length2 { get; }

        public UutModifierWall(Vector3i position, Vector3i dir1, Vector3i dir2, int length1, int length2)
        {
            Position = position;
            Dir1 = dir1;
            Dir2 = dir2;
            Length1 = length1;
            Length2 = length2;
        }
        
        public override AllConstruct Run(AllConstruct c)
        {
            for (int i = 0; i < Length1; i++)
            {
                for (int j = 0; j < Length2; j++)
                {
                    // For example, i = 2 and j = 3 place a block at Position + 2·Dir1 + 3·Dir2.
                    // Lengths of 10 and 10 give 100 blocks, each facing Dir1 with Dir2 as up.
                    Vector3i location = Position + Dir1 * i + Dir2 * j;
                    c.AddBlock(null, location, Quaternion.LookRotation(Dir1, Dir2), 0);
                }
            }

            return c;
        }
    }
}
