/*
 * Holds one undoable fill with a single item and colour, and repeats it at the mirrored position
 * when mirroring is on. The host executes and registers it directly. A client packs colour, fill
 * plane and item GUID into six ints for the server, and Deserialize rebuilds the command from
 * them. Execute starts cBuild.Fill coroutines with the command itself as an argument. Undo removes
 * every position listed in PlacedBlocks and then clears the list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class FillCommand : Command
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        /// <summary>
        /// Count of all blocks which were filled exclusively by this command only
        /// </summary>
        public int BlockCount { get; private set; } = -1;

        /// <summary>
        /// Set true by Execute and false by Undo, even when the construct is gone.
        /// </summary>
        public bool Done { get; private set; }

        /// <summary>
        /// Cells removed by Undo; Undo empties the list so a later Execute starts from nothing.
        /// </summary>
        public List<Vector3i> PlacedBlocks { get; } = new List<Vector3i>();

        readonly ItemDefinition item;
        readonly int color;
        /// <summary>
        /// Passed to every Fill call and serialised, so the plane chosen at construction is the one
        /// the server uses.
        /// </summary>
        private readonly MirrorPlane _fillPlane;

        static FillCommand()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Build_UndoRedo_FillCommand");
        }

        public FillCommand(AllConstruct construct, Vector3i position, Quaternion rotation,
            ItemDefinition item, int color, MirrorInfo mirror, MirrorPlane fillPlane = MirrorPlane.none)
        {
            this.construct = new SafeConstruct(construct);
            rot = rotation;
            pos = position;
            this.item = item;
            this.mirror = mirror;
            this.color = color;

            // Fallback mechanism for old controls that do not have built-in mirror calculation
            if (fillPlane == MirrorPlane.none)
            {
                // With no plane given, the build marker's mirror picks one from the camera's
                // forward direction relative to the construct; the second out value is discarded.
                var marker = cb.buildMarker;
                marker.mirror.GetMirrorPlane(cb.CalculateRotation(cb.i_All_Movement.GetCamTransform().forward, construct.myTransform), out _fillPlane,
                    out var _);
            }
            else
            {
                _fillPlane = fillPlane;
            }
        }

        public override void Execute()
        {
            Done = true;
            if (construct.TryGet(out var C))
            {
                cb.StartCoroutine(cBuild.Fill(_fillPlane, rot, pos, C, item, color, this, true));
                if (mirror.On)
                {
                    cb.StartCoroutine(
                        cBuild.Fill(_fillPlane, mirroredRot, mirroredPos, C, item, color, this, true));
                }

                // Latched from the -1 sentinel on the first execution only, so a redo keeps the
                // count that GetDescription reports.
                if (BlockCount == -1) BlockCount = PlacedBlocks.Count;
            }
        }

        public override void Undo()
        {
            Done = false;
            if (construct.TryGet(out var C))
            {
                foreach (var posXyz in PlacedBlocks)
                {
                    cb.RemoveBlock(posXyz, C, false);
                }

                GUISoundManager.GetSingleton().PlayRemoveSound();
                PlacedBlocks.Clear();
            }
        }

        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot,
            MirrorInfo mirror, int[] data)
        {
            // This layout must match ApplyClient: [0] colour, [1] fill plane, [2..5] the item GUID
            // as four ints.
            var color = data[0];
            var fillPlane = (MirrorPlane) data[1];
            var guid = data.Slice(2, 4).IntsToGuid();
            var item = Configured.i.Get<ModificationComponentContainerItem>().Find(guid);
            // A stored plane other than none skips the camera-based fallback in the constructor.
            var us = new FillCommand(C, pos, rot, item, color, mirror, fillPlane);
            return us;
        }

        protected override void ApplyHost()
        {
            Container.ExecuteAndRegister(this);
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_Fill", "Fill {0} {1}",
                BlockCount, item.DisplayName);
        }

        protected override void ApplyClient()
        {
            // The order here is what Deserialize reads back; changing one requires changing the
            // other.
            int[] data =
            {
                color, (int) _fillPlane,
                item.ComponentId.Guid.GuidToInts()[0],
                item.ComponentId.Guid.GuidToInts()[1],
                item.ComponentId.Guid.GuidToInts()[2],
                item.ComponentId.Guid.GuidToInts()[3]
            };

            PassToServer(data);
            GUISoundManager.GetSingleton().PlayBuildSound();
        }
    }
}
