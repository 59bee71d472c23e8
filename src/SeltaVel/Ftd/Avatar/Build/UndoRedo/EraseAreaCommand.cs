/*
 * Erases every block whose origin lies in a cuboid between two corners, plus the mirror images
 * when the mirror is on. On the host it gathers the blocks into a set, builds the prefab through
 * SetPrefabFromBs and registers the command with the undo container. On a client it sends only the
 * far corner, since the near corner travels in the command header. Deserialize rebuilds the
 * command from that header position and the single vector in the data.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using UnityEngine;


namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class EraseAreaCommand : EraseCommand
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_EraseAreaCommand");

        public EraseAreaCommand(AllConstruct construct, Vector3i min, Vector3i max, MirrorInfo mirror)
        {
            this.construct = new SafeConstruct(construct);
            pos = min;
            // POS is the opposite corner. The corners may come in any order because InCuboid and
            // CuboidVolume use min/max and absolute differences.
            POS = max;
            this.mirror = mirror;
        }

        private Vector3i POS;

        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot,
            MirrorInfo mirror, int[] data)
        {
            EraseAreaCommand us = new EraseAreaCommand(C, pos, Conversions.IntsToVector3i(data)[0], mirror);
            return us;
        }

        protected override void ApplyHost()
        {
            if (!construct.TryGet(out var C)) return;

            var Bs = new HashSet<Block>();
            var blocks = C.AllBasicsRestricted.AliveAndDead.Blocks;
            // Walks whichever set is smaller. A 10×10×10 area (1000 cells) on a 200-block
            // construct scans the blocks, while a 2×2×2 area scans its 8 cells.
            if (CuboidVolume(pos, POS) <= blocks.Count())
            {
                foreach (var LP in Vector3i.PointsInCuboid(pos, POS))
                {
                    AddBlockAt(LP);
                    if (mirror.On) AddBlockAt(mirror.MirrorPos(LP));
                }
            }
            else
            {
                foreach (var b in blocks.ToList())
                {
                    var LP = b.LocalPosition;
                    if (InCuboid(LP)) AddBlockAt(LP);
                    // In the block scan, a block is also erased when its mirror image falls inside
                    // the cuboid.
                    if (mirror.On && InCuboid(mirror.MirrorPos(LP))) AddBlockAt(LP);
                }
            }

            SetPrefabFromBs(Bs.ToList(), C);
            Container.ExecuteAndRegister(this);

            void AddBlockAt(Vector3i LP)
            {
                var b = C.AllBasicsRestricted.GetBlockViaLocalPosition(LP);
                // A block counts only at its origin cell, and subconstruct active blocks are never
                // erased. The HashSet drops blocks reached twice, for example through the mirror.
                if (b != null && b.item.ItemType != enumItemType.subconstructableActiveBlock && b.LocalPosition == LP)
                {
                    Bs.Add(b);
                }
            }

            bool InCuboid(Vector3i LP)
            {
                return LP.x >= Math.Min(pos.x, POS.x) && LP.x <= Math.Max(pos.x, POS.x) &&
                       LP.y >= Math.Min(pos.y, POS.y) && LP.y <= Math.Max(pos.y, POS.y) &&
                       LP.z >= Math.Min(pos.z, POS.z) && LP.z <= Math.Max(pos.z, POS.z);
            }
        }

        /// <summary>
        /// The maths is done in doubles so large spans cannot overflow int. The +1 makes the count
        /// inclusive: (0,0,0) to (2,1,0) gives 3·2·1 = 6.
        /// </summary>
        private static double CuboidVolume(Vector3i a, Vector3i b)
        {
            return (Math.Abs((double)a.x - b.x) + 1) * (Math.Abs((double)a.y - b.y) + 1) *
                   (Math.Abs((double)a.z - b.z) + 1);
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_EraseCuboidOfBlocks", "Erase cuboid of {0} blocks", prefab.BlockCount);
        }

        protected override void ApplyClient()
        {
            // Only the far corner is added. The near corner goes out as pos in the PassToServer
            // header.
            PassToServer(Conversions.Vector3iToInts(new[] { POS }));
            GUISoundManager.GetSingleton().PlayRemoveSound();
        }
    }
}
