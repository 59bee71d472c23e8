/*
 * Places one block or subconstruct at a local position and rotation, optionally placing a mirrored
 * copy too, and removes what it placed on undo. A client checks placement locally, then sends the
 * server the colour index and the item's component GUID packed into five ints. Deserialize unpacks
 * those ints and rebuilds the command on the server. On the host, ApplyHost runs Execute through
 * the container, which registers the command only when Success ends up true. Success and
 * mirrorSuccess record what Execute actually placed, so Undo removes exactly those blocks.
 */
using System;
using System.Threading.Tasks;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

#pragma warning disable 618

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class PlaceBlockCommand : Command, ICommandWithSuccess
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_PlaceBlockCommand");
        public bool Success { get; protected set; }
        
        private readonly ItemDefinition item;
        private readonly int colorIndex;
        /// <summary>
        /// This is computed from the mirror plane on every read rather than stored.
        /// </summary>
        private ItemDefinition mirroredItem => mirror.plane.MirrorItem(item);
        private bool mirrorSuccess;

        public PlaceBlockCommand(AllConstruct C, Vector3i localPosition, Quaternion localRotation, 
            ItemDefinition item, int colorIndex, MirrorInfo mirror)
        {
            construct = new SafeConstruct(C);
            pos = localPosition;
            rot = localRotation;
            this.mirror = mirror;
            this.item = item;
            this.colorIndex = colorIndex;
        }

        
        /// <summary>
        /// The data layout matches ApplyClient: index 0 is the colour index and the following ints
        /// carry the item's GUID. The item is then looked up by that GUID.
        /// </summary>
        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot,
            MirrorInfo mirror, int[] data)
        {
            var color = data[0];
            var guid = data.Slice(1, 4).IntsToGuid();
            var item = Configured.i.Get<ModificationComponentContainerItem>().Find(guid);
            return new PlaceBlockCommand(C, pos, rot, item, color, mirror);
        }
        protected override void ApplyHost()
        {
            Container.ExecuteAndRegisterIfSuccess(this);
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_Place", "Place {0} at {1}", item.DisplayName, pos);
        }

        protected override void ApplyClient()
        {
            if (!construct.TryGet(out var c)) return;
            // Success is set and the request sent only when the local check passes; otherwise
            // nothing is sent and no sound plays.
            if (!IsPlacePossible(c)) return;
            Success = true;
            var data = new int[5];
            data[0] = colorIndex;
            item.ComponentId.Guid.GuidToInts().CopyTo(data, 1);
            PassToServer(data);
            GUISoundManager.GetSingleton().PlayBuildSound();
        }

        /// <summary>
        /// Returns true at once for a construct holding a single block, or when the restricted
        /// connection rules are off. Otherwise, every cell the item would occupy must be empty.
        /// When the general connection rules are also active, at least one living neighbour is
        /// required.
        /// </summary>
        private bool IsPlacePossible(AllConstruct C)
        {
            if (C.AllBasics.AliveAndDead.Count == 1) return true;
            if (!C.Main.ConnectionRulesRestricted.RulesAreActive) return true;
            
            var vector3Is = EnumeratePositions(item, pos, rot);

            foreach(var p in vector3Is)
            {
                if (GetBlockOrSC(C, p) != null) return false;
            }

            if (!C.Main.ConnectionRules.RulesAreActive) return true;
            return C.AllBasics.ElementStorage.AnyNeighbourAlive(pos, rot, item, (Block B) => true);
        }

        /// <summary>
        /// This runs only after the main placement succeeded. Every mirrored cell must be empty and
        /// must lie outside the main item's bounds, tested with a -0.1 margin, so the two copies
        /// cannot overlap where the mirror plane cuts through the item.
        /// </summary>
        private bool IsMirrorPlacePossible(AllConstruct C)
        {
            if (C.AllBasics.AliveAndDead.Count == 1) return true;
            
            var aabb = item.SizeInfo.GetAABB(pos, rot);
            var vector3Is = EnumeratePositions(mirroredItem, mirroredPos, mirroredRot);

            foreach(var p in vector3Is)
            {
                if (GetBlockOrSC(C, p) != null) return false;   
                if (aabb.Contains(p, -0.1f)) return false;
            }

            if (!C.Main.ConnectionRules.RulesAreActive) return true;
            return C.AllBasics.ElementStorage.AnyNeighbourAlive(pos, rot, item, (Block B) => true);
        }

        public override void Execute()
        {
            if (construct.TryGet(out var c))
            {
                // Blocks can get a mirrored twin. Subconstructs are placed without mirroring and
                // are counted as successful without a check.
                if (item.ItemType == enumItemType.block)
                {
                    Success = cb.PlaceBlockOnConstructable(pos, rot, item, 
                        colorIndex, false, c, IsOwnedByHost);
                    // This is reset on every execute, so a redo that skips the mirror leaves no
                    // earlier true behind for Undo to act on.
                    mirrorSuccess = false;
                    if (Success && mirror.On && IsMirrorPlacePossible(c))
                    {
                        mirrorSuccess = cb.PlaceBlockOnConstructable(mirroredPos, mirroredRot,
                            mirroredItem, colorIndex, false, c, IsOwnedByHost);
                    }
                }
                else if (item.ItemType == enumItemType.subconstructable)
                {
                    cb.PlaceSubConstructableOnConstructable(pos, rot, item, colorIndex, 
                        c, IsFirstExecute, Owner);
                    Success = true;
                }
            }
            base.Execute();
        }

        public override void Undo()
        {
            // Removal happens only when the last Execute placed something, and Success is
            // overwritten with the removal result. The mirrored block is removed only if it was
            // placed.
            if (Success && construct.TryGet(out var c))
            {
                Success = cb.RemoveBlock(pos, c, IsOwnedByHost);
                if (mirrorSuccess) mirrorSuccess = cb.RemoveBlock(mirroredPos, c, IsOwnedByHost);
            }

            base.Undo();
        }
    }
}
