/*
 * Removes the block at a position and restores it, together with its serialised settings, on undo.
 * On the host, GetActualCommand inspects what sits there. A subconstruct, or a subconstruct active
 * block that has one, becomes a RemoveSCCommand. An ordinary block makes this command snapshot the
 * block's item, rotation, colour, clipboard data and alive state. With mirroring on, the mirrored
 * position is resolved the same way and chained as Next. A client only checks that something is
 * present and forwards the position to the server.
 */
using Assets.Scripts;
using System.Threading.Tasks;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using UnityEngine;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Core.Serialisation.AsDouble;

#pragma warning disable 618

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class RemoveBlockCommand : Command, ICommandWithSuccess, ICauseOfDisconnection
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_RemoveBlockCommand");
        public bool Success { get; protected set; }

        private ItemDefinition item;
        private int colorIndex;
        /// <summary>
        /// This holds the clipboard serialisation of the removed block, which is reapplied after
        /// the block is placed again.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// This records whether the block was alive when captured, so a dead block can be made dead
        /// again after it is restored.
        /// </summary>
        private bool alive;

        public RemoveBlockCommand(AllConstruct C, Vector3i localPosition, MirrorInfo mirror)
        {
            construct = new SafeConstruct(C);
            pos = localPosition;
            this.mirror = mirror;
        }

        public override void Execute()
        {
            if (construct.TryGet(out var c))
                Success = cb.RemoveBlock(pos, c, IsOwnedByHost);

            base.Execute();
        }

        public override void Undo()
        {
            if (Success)
            {
                if (construct.TryGet(out var c))
                {
                    // item stays null when GetActualCommand captured no block, and the undo then
                    // fails with Success set to false.
                    Success = item != null && cb.PlaceBlockOnConstructable(pos, rot, item, 
                                  colorIndex, true, c, IsOwnedByHost);
                    if (Success)
                    {
                        var restoredBlock = c.AllBasicsRestricted.GetBlockViaLocalPosition(pos);
                        if (restoredBlock != null)
                        {
                            RootCopyPaster.Deserialize(restoredBlock, data, SaveCriteria.ClipBoard);
                            restoredBlock.PlacedAsPrefab();
                            restoredBlock.LoadWithoutState(true, SpawnInstructions.WipeState);
                            restoredBlock.FinalOptionalInitialisationStage();
                            // Outside the single-player designer, a block that was dead when
                            // removed is separated again, so it comes back dead rather than whole.
                            if (!alive && !InstanceSpecification.i.Header.IsSinglePlayerDesigner)
                            {
                                restoredBlock.SeparateBlock(c.GetGunnerReward(), true, true);
                            }
                        }
                    }
                }
            }
            base.Undo();
        }

        /// <summary>
        /// Nothing beyond the position travels; the host captures the block itself in ApplyHost.
        /// </summary>
        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot, 
            MirrorInfo mirror, int[] data)
        {
            var com = new RemoveBlockCommand(C, pos, mirror);
            return com;
        }

        protected override void ApplyHost()
        {
            if (!construct.TryGet(out var c)) return;
            // An empty position registers nothing.
            if (GetBlockOrSC(c, pos) == null) return;
            Success = true;
            // The registered command may be a RemoveSCCommand rather than this one, and it may
            // carry a mirrored removal in its Next.
            Command com = GetActualCommand(c);
            if (com == null) return;
            Container.ExecuteAndRegister(com);
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_Remove", "Remove {0} at {1}", item.DisplayName, pos);
        }

        protected override void ApplyClient()
        {
            if (!construct.TryGet(out var c)) return;
            if (GetBlockOrSC(c, pos) == null) return;
            Success = true;
            PassToServer();
            GUISoundManager.GetSingleton().PlayRemoveSound();
        }

        /// <summary>
        /// Chooses the command that removes whatever is at pos. A subconstruct found with no block
        /// there, or a subconstruct active block with a subconstruct, gives a RemoveSCCommand. Any
        /// other block returns this command after copying everything Undo needs. An empty position
        /// returns null.
        /// </summary>
        public Command GetActualCommand(AllConstruct C)
        {
            Command com = null;
            var blockThere = C.AllBasicsRestricted.GetBlockViaLocalPosition(pos);
            
            if (blockThere == null && C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(pos) != null
                      || (blockThere != null
                          && blockThere.item.ItemType == enumItemType.subconstructableActiveBlock
                          && blockThere.SubConstruct != null))
            {
                com = new RemoveSCCommand(C, pos, null);
                Success = true;
            }
            else if (blockThere != null)
            {
                com = this;
                // The position and rotation come from the block itself, so Undo places it back
                // where the block really was.
                pos = blockThere.LocalPosition;
                rot = blockThere.LocalRotation;
                item = blockThere.item;
                colorIndex = blockThere.color;
                data = RootCopyPaster.Serialize(blockThere, SaveCriteria.ClipBoard);
                alive = blockThere.IsAlive;
            }

            if (com != null && mirror.On)
            {
                // The mirror lookup passes MirrorInfo.none so it does not mirror a second time.
                // When nothing sits at the mirrored position, no chain is added.
                var mCom = new RemoveBlockCommand(C, mirroredPos, MirrorInfo.none).GetActualCommand(C);
                if (mCom != null) com.Next = mCom;
            }

            return com;
        }
    }
}
