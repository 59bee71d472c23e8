/*
 * Replaces the block at a position with another item by combining up to four sub-commands: a
 * removal and a placement, plus mirrored copies when mirroring is on. CaptureData checks that the
 * placement is possible and builds those sub-commands from the construct's current state. Execute
 * runs removals before placements, and Undo reverses them in exactly the opposite order. The host
 * captures, then executes and registers; a client sends colour and item GUID as five ints for
 * Deserialize to rebuild on the server. ApplyWithoutRegistering captures and executes without
 * involving the container.
 */
using System;
using System.Threading.Tasks;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class ReplaceBlockCommand : Command, ICommandWithSuccess
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        //editor
        private ItemDefinition item;

        /// <summary>
        /// Colour given to the placed block and sent as the first int to the server.
        /// </summary>
        private int colorIndex;

        //executor -only used for undo
        private Vector3i oldPosition;
        private Quaternion oldRotation;
        private ItemDefinition oldItem;
        private int oldColor;
        private byte[] oldData;
        private bool alive;

        /// <summary>
        /// These stay null until CaptureData builds them, and the null-conditional calls in Execute
        /// and Undo skip them.
        /// </summary>
        private Command placeCommand;
        private Command removeCommand;

        /// <summary>
        /// These also stay null when mirroring is off, when the mirrored removal hits the same
        /// block, or when the mirrored placement is not possible.
        /// </summary>
        private Command mirrorPlaceCommand;
        private Command mirrorRemoveCommand;

        static ReplaceBlockCommand()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Build_UndoRedo_ReplaceBlockCommand");
        }

        /// <summary>
        /// On the host this is CaptureData's result; on a client it is set true once a block exists
        /// at the position.
        /// </summary>
        public bool Success { get; protected set; }

        /// <summary>
        /// Computed on each access from the current mirror plane.
        /// </summary>
        private ItemDefinition mirroredItem => MirrorExtensions.MirrorItem(mirror.plane, item);

        public ReplaceBlockCommand(AllConstruct C, Vector3i localPosition, Quaternion localRotation, ItemDefinition item,
            int colorIndex, MirrorInfo mirror)
        {
            construct = new SafeConstruct(C);
            pos = localPosition;
            rot = localRotation;
            this.colorIndex = colorIndex;
            this.item = item;
            this.mirror = mirror;
        }

        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot,
            MirrorInfo mirror, int[] data)
        {
            var color = data[0];
            // data[0] is the colour and data[1..4] the item GUID, matching ApplyClient.
            var guid = data.Slice(1, 4).IntsToGuid();
            var item = Configured.i.Get<ModificationComponentContainerItem>().Find(guid);
            var us = new ReplaceBlockCommand(C, pos, rot, item, color, mirror);
            return us;
        }

        /// <summary>
        /// If the check fails on a new command, no sub-commands exist and Execute only runs
        /// base.Execute.
        /// </summary>
        public void ApplyWithoutRegistering()
        {
            if (!construct.TryGet(out var C)) return;
            CaptureData(C);
            Execute();
        }

        protected override void ApplyHost()
        {
            if (!construct.TryGet(out var C)) return;
            // Nothing to replace, so the command is not registered and Success stays false.
            if (GetBlockOrSC(C, pos) == null) return;
            // The command is registered even when the capture fails.
            Success = CaptureData(C);
            Container.ExecuteAndRegister(this);
        }

        public override string GetDescription()
        {
            // oldItem is null when the position holds a subconstruct or the capture failed, which
            // gives a null display name.
            return _locFile.Format("Return_Replace", "Replace {0} with {1} at {2}", oldItem?.DisplayName,
                item.DisplayName, pos);
        }

        protected override void ApplyClient()
        {
            if (!construct.TryGet(out var C)) return;
            if (GetBlockOrSC(C, pos) == null) return;

            Success = true;

            int[] data =
            {
                colorIndex,
                item.ComponentId.Guid.GuidToInts()[0],
                item.ComponentId.Guid.GuidToInts()[1],
                item.ComponentId.Guid.GuidToInts()[2],
                item.ComponentId.Guid.GuidToInts()[3]
            };

            PassToServer(data);
            GUISoundManager.GetSingleton().PlayBuildSound();
        }

        public override void Execute()
        {
            // Removals come first, so the new item never meets the blocks it replaces.
            removeCommand?.Execute();
            mirrorRemoveCommand?.Execute();
            placeCommand?.Execute();
            mirrorPlaceCommand?.Execute();
            base.Execute();
        }

        public override void Undo()
        {
            // Placements are undone first to free their cells before the removed blocks come back.
            mirrorPlaceCommand?.Undo();
            placeCommand?.Undo();
            mirrorRemoveCommand?.Undo();
            removeCommand?.Undo();
            base.Undo();
        }

        private bool IsPlacePossible(AllConstruct C)
        {
            var toRemove1 = GetBlockOrSC(C, pos);
            if (toRemove1 == null) return false;

            // Unable to preview since it's last static block
            if (C.AllBasics.AliveAndDead.Count == 1) return true;

            object toRemove2 = null;
            if (mirror.On) toRemove2 = GetBlockOrSC(C, mirroredPos);

            // Every cell the new item would fill must be empty or hold one of the blocks being
            // removed.
            var collidingPositions = EnumeratePositions(item, pos, rot);
            // This loop variable hides the pos field only inside the loop; the neighbour check
            // below uses the command's position.
            foreach (var pos in collidingPositions)
            {
                var blk = GetBlockOrSC(C, pos);
                if (blk != null && blk != toRemove1 && blk != toRemove2) return false;
            }

            // With connection rules active, the new item also needs a live neighbour other than
            // the blocks being removed.
            return !C.Main.ConnectionRules.RulesAreActive || C.AllBasics.ElementStorage.AnyNeighbourAlive(pos, rot, item,
                B => B != toRemove1 && B != toRemove2, false);
        }

        private bool IsMirrorPlacePossible(AllConstruct C)
        {
            if (!mirror.On) return false;
            var toRemove1 = GetBlockOrSC(C, pos);
            if (toRemove1 == null) return false;
            var toRemove2 = GetBlockOrSC(C, mirroredPos);

            // Any mirrored cell that falls inside the primary item's bounds (tested with a -0.1
            // margin) rejects the mirror, for example when the mirrored position lands on the
            // primary item's cells.
            var aabbForLocalItem = item.SizeInfo.GetAABB(pos, rot);
            var collidingPositions = EnumeratePositions(mirroredItem, mirroredPos, mirroredRot);
            foreach (var posB in collidingPositions)
            {
                var blk = GetBlockOrSC(C, posB);
                if (blk != null && blk != toRemove1 && blk != toRemove2) return false;
                if (aabbForLocalItem.Contains(posB, -0.1f)) return false;
            }

            return !C.Main.ConnectionRules.RulesAreActive || C.AllBasics.ElementStorage.AnyNeighbourAlive(mirroredPos,
                mirroredRot, mirroredItem, B => B != toRemove1 && B != toRemove2, false);
        }

        private bool CaptureData(AllConstruct C)
        {
            if (!IsPlacePossible(C))
            {
                // The failure sound plays only when IsOwnedByHost.
                if (IsOwnedByHost) GUISoundManager.GetSingleton().PlayFailure();
                return false;
            }

            // Stays null when the position holds a subconstruct rather than a Block.
            oldItem = (GetBlockOrSC(C, pos) as Block)?.item;
            removeCommand = new RemoveBlockCommand(C, pos, MirrorInfo.none).GetActualCommand(C);
            // If no removal is produced, no other sub-commands are built, but true is still
            // returned.
            if (removeCommand != null)
            {
                if (mirror.On)
                {
                    mirrorRemoveCommand = new RemoveBlockCommand(C, mirroredPos, MirrorInfo.none).GetActualCommand(C);
                    // For example, a single block lying across the mirror plane is found at both
                    // positions.
                    if (removeCommand.HasSamePosition(mirrorRemoveCommand))
                        mirrorRemoveCommand = null; // Do not double undo
                }

                placeCommand = new PlaceBlockCommand(C, pos, rot, item, colorIndex, MirrorInfo.none);
                if (IsMirrorPlacePossible(C))
                {
                    mirrorPlaceCommand = new PlaceBlockCommand(C, mirroredPos, mirroredRot, mirroredItem, colorIndex,
                        MirrorInfo.none);
                }
            }

            return true;
        }
    }
}
