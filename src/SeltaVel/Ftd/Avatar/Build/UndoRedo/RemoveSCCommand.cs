/*
 * Removes a subconstruct and restores it on undo. CaptureData finds the subconstruct at the
 * position, either directly or through an active block that owns one. It then rebinds the command
 * to the parent construct and to the subconstruct's spawn position and rotation, and saves the
 * subconstruct piece by piece into a blueprint. Outside the single-player designer, it also
 * records the dead-block positions in the subconstruct and every nested one. Undo reloads the
 * blueprint and then separates those blocks again. Capture runs in the constructor and again when
 * the command is applied on the host or client.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types;
using UnityEngine;
#pragma warning disable 618

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class RemoveSCCommand : Command, IDisconnectionCommand
    {
        /// <summary>
        /// Holds one entry for each construct visited by SaveDeadBlocks.
        /// </summary>
        private readonly List<DeadBlocks> deadBlocksList = new List<DeadBlocks>();
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_RemoveSCCommand");
        private Blueprint sc;

        public RemoveSCCommand(AllConstruct construct, Vector3i localPosition, GameTime time = null)
        {
            // Without an explicit time, the start time is left for the container to stamp when it
            // registers the command.
            if (time != null) StartTime.Now(time);
   
            pos = localPosition;
            this.construct = new SafeConstruct(construct);
            CaptureData();
        }

        public override void Execute()
        {
            if (construct.TryGet(out var c)) cb.RemoveBlock(pos, c, IsOwnedByHost);
            base.Execute();
        }

        public override void Undo()
        {
            // sc is null when capture found nothing; undo then does only the base step.
            if (sc != null)
            {
                if (construct.TryGet(out var c))
                {
                    cb.LoadSubConstructable(pos, rot, sc, c, true, IsOwnedByHost);
                    if (!InstanceSpecification.i.Header.IsSinglePlayerDesigner)
                    {
                        // Dead blocks are separated after the reload, so the restored subconstruct
                        // keeps its earlier damage.
                        deadBlocksList.ForEach(x => x.EnsureDead());
                    }
                }
            }
            base.Undo();
        }

        protected void CaptureData()
        {
            if (!construct.TryGet(out var c)) return;
            var local = c.AllBasicsRestricted.GetSubConstructableViaLocalPosition(pos);
            if (local == null)
            {
                var clickedBlock = c.AllBasicsRestricted.GetBlockViaLocalPosition(pos);
                if (clickedBlock == null) return;
                if (clickedBlock.item.ItemType == enumItemType.subconstructableActiveBlock && clickedBlock.SubConstruct != null) local = (SubConstruct)clickedBlock.SubConstruct;
                else return;
            }

            // From here on, the command addresses the parent construct and the subconstruct's
            // spawn position, since removing and reloading both happen on the parent.
            c = local.Parent;
            construct = new SafeConstruct(c);
            pos = local.SpawnedLocalPosition;
            rot = local.SpawnedLocalRotation;
            sc = new Blueprint(c.CreatorDetails);
            CSave.SaveConstructablePieceByPieceToBlueprint(local, sc);
            if (!InstanceSpecification.i.Header.IsSinglePlayerDesigner)
            {
                SaveDeadBlocks(local);
            }
        }
        
        /// <summary>
        /// Dead-block positions for one construct. They are kept as positions plus a SafeConstruct
        /// rather than as block references, so the blocks are looked up afresh after reloading.
        /// </summary>
        private class DeadBlocks
        {
            private readonly List<Vector3i> blocks;
            private readonly SafeConstruct construct;

            public DeadBlocks(AllConstruct C, List<Vector3i> blocks)
            {
                construct = new SafeConstruct(C);
                this.blocks = blocks;
            }

            /// <summary>
            /// Returns false when the construct cannot be resolved. Positions with no block are
            /// skipped.
            /// </summary>
            public bool EnsureDead()
            {
                if (!construct.TryGet(out var c)) return false;
                foreach(Vector3i t in blocks)
                {
                    c.AllBasicsRestricted.GetBlockViaLocalPosition(t)?.SeparateBlock(c.GetGunnerReward(), true, true);
                }

                return true;
            }
        }

        /// <summary>
        /// Recurses depth-first into nested subconstructs, adding one entry per construct. A
        /// construct without a dead-block list also stops the walk for its children.
        /// </summary>
        private void SaveDeadBlocks(AllConstruct C)
        {
            try
            {
                if (C.AllBasics.Dead?.Blocks == null) return;
                deadBlocksList.Add(new DeadBlocks(C, C.AllBasics.Dead.Blocks.Select(x => x.LocalPosition).ToList()));
                foreach (SubConstruct c in C.AllBasics.SubConstructList)
                {
                    SaveDeadBlocks(c);
                }
            }
            catch (System.NullReferenceException e)
            {
                AdvLogger.LogException("Caught exception",e, LogOptions.FoldOut ^ LogOptions.Warning);
            }
        }
        protected override void ApplyHost()
        {
            CaptureData();
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_RemoveSc", "Remove SC {0} at {1}", sc.blueprintName, pos);
        }

        protected override void ApplyClient()
        {
            // A client captures and removes directly, without going through the container.
            CaptureData();
            Execute();
        }
    }
}
