/*
 * Erases a connected group of blocks chosen by one position, and by its mirrored position when
 * mirroring is on. The client only forwards the command and plays a remove sound. On the host, the
 * position resolves either to a multi-block node, whose listed blocks and governing block are
 * taken, or to a plain block, from which a flood fill gathers touching blocks of the same item.
 * The result is snapshotted into the inherited blueprint, which the base class uses both to erase
 * the blocks and to restore them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using SeltaVel.Ui;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class EraseBlockGroupCommand : EraseCommand, ICommandWithSuccess
    {
        public static ILocFile _locFile
            = Loc.GetFile("Avatar_Build_UndoRedo_EraseBlockGroupCommand");


        /// <summary>
        /// True only once ApplyHost has found blocks to erase; an empty position or an empty search
        /// leaves it false.
        /// </summary>
        public bool Success { get; private set; }

        public EraseBlockGroupCommand(AllConstruct construct, Vector3i localPosition, MirrorInfo mirror)
        {
            this.construct = new SafeConstruct(construct);
            this.mirror = mirror;
            pos = localPosition;
        }

        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot, MirrorInfo mirror, int[] data)
        {
            return new EraseBlockGroupCommand(C, pos, mirror);
        }

        protected override void ApplyHost()
        {
            if (!construct.TryGet(out var C)) return;
            List<Block> Bs = new List<Block>();
            // Decides what is erased at a position: the node interface of a governing block, else
            // the node of a block component, else the block itself, which is null for an empty
            // cell.
            object GetContainer(Vector3i pos)
            {
                Block block = C.AllBasics.GetBlockViaLocalPosition(pos);
                if (block is IGoverningBlock governingBlock && governingBlock.NodeInterface != null)
                {
                    return governingBlock.NodeInterface;
                }
                else if (block is BlockComponentBase b && b.node != null)
                {
                    return b.node;
                }
                else
                {
                    return block;
                }
            }
            // No search happens here: it takes every non-null block listed on node n1 plus its
            // governing block, then handles n2 the same way unless it is the same node, so a
            // mirror landing on the same node is collected once.
            void Bfs(INode n1, INode n2)
            {
                if (n1 == null) return;
                if (n1 != n2) Bfs(n2, null);
                if (n1.ComponentList.Blocks != null)
                {
                    Bs.AddRange(n1.ComponentList.Blocks.Where(x => x != null));
                    if (n1 is NodeAbstract node && node.GetGoverningBlockIfOneExists() != null) 
                        Bs.Add(node.GetGoverningBlockIfOneExists() as Block); // Add governing block if it exists
                }
            }

            // Flood fill from b1 over neighbours that share its item and resolve to a plain block
            // rather than a node. When b2 has the same item, both seed one fill so a shared group
            // is gathered once; otherwise b2 gets its own fill, and a null b2 returns at once.
            void BfsBlock(Block b1, Block b2)
            {
                ItemDefinition item = b1?.item;
                if (item == null) return;
                HashSet<Block> dict;
                Queue<Block> queue;
                // start bfs from two points
                if (item == b2?.item)
                {
                    dict = new HashSet<Block>(new[] { b1, b2 });
                    queue = new Queue<Block>(new[] { b1, b2 });
                }
                else
                {
                    dict = new HashSet<Block>(new[] { b1 });
                    queue = new Queue<Block>(new[] { b1 });
                    BfsBlock(b2, null);
                }

                while (queue.Count != 0)
                {
                    Block b = queue.Dequeue();
                    C.AllBasics.ElementStorage.ForEachNeighbour(b, neighbour =>
                    {
                        if (neighbour != null && neighbour.item == item && GetContainer(neighbour.LocalPosition) is Block && dict.Add(neighbour))
                        {
                            queue.Enqueue(neighbour);
                        }

                        return false; // Return false to always explore all blocks
                    });
                }

                Bs.AddRange(dict);
            }

            object container = GetContainer(pos);
            object mirroredContainer = null;
            // mirroredPos is read only when mirroring is on; mirroredContainer stays null otherwise, and both
            // fills accept null.
            if (mirror.On) mirroredContainer = GetContainer(mirroredPos);
            switch (container)
            {
                case INode n:
                    // The mirror is cast to the same kind as the main container; if it resolves to
                    // the other kind it becomes null and only the main position is erased.
                    Bfs(n, mirroredContainer as INode);
                    break;
                case Block b :
                    BfsBlock(b, mirroredContainer as Block);
                    break;
                default:
                    break;
            }

            if (Bs.Count > 0)
            {
                Success = true;
                SetPrefabFromBs(Bs, C);
                Container.ExecuteAndRegister(this);
            }
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_EraseGroupOfBlocks", "Erase group of {0} blocks", prefab.BlockCount);
        }

        protected override void ApplyClient()
        {
            PassToServer();
            GUISoundManager.GetSingleton().PlayRemoveSound();
        }
    }
}
