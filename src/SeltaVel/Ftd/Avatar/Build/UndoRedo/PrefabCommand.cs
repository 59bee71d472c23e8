/*
 * Places a whole blueprint onto a construct as one undoable step and removes the placed blocks on
 * undo. The placement call receives this command. PlacedBlocks is expected to list the positions
 * it filled: Execute counts that list and Undo removes from it. A client sends the blueprint
 * through the transfer service and passes only the transfer id to the server. There, Deserialize
 * fetches the blueprint by that id and builds the command, which the host executes and registers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

#pragma warning disable 618
namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class PrefabCommand : Command, ICauseOfDisconnection
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_PrefabCommand");
        public IList<Vector3i> PlacedBlocks { get; private set; }

        public bool Done { get; private set; }
        /// <summary>
        /// -1 means not yet counted. The first Execute fixes the count from PlacedBlocks, so the
        /// description keeps the original number after Undo empties the list.
        /// </summary>
        public int BlockCount { get; private set; } = -1;
        private readonly Blueprint prefab;

        public PrefabCommand(Blueprint prefab, AllConstruct construct, Vector3i markerArrayPosition, 
            Quaternion localRotation, MirrorInfo mirror = default)
        {
            this.prefab = prefab;
            this.construct = new SafeConstruct(construct);
            rot = localRotation;
            pos = markerArrayPosition;
            this.mirror = mirror;
            // This only reserves capacity; the list starts empty.
            PlacedBlocks = new List<Vector3i>(prefab.BlockCount);
        }


        public override void Execute()
        {
            Done = true;
            if (construct.TryGet(out var c))
            {
                PrefabSaveAndLoad.PlacePrefab(prefab, c, rot, 
                    pos, c.GetTeam(), mirror, true, this);
                if (c.Damage != null)
                {
                    c.Damage.DoDamageCalcs = true;
                }
                // A later redo keeps the first count even if it places a different number of
                // blocks.
                if (BlockCount == -1) BlockCount = PlacedBlocks.Count;
            }

            base.Execute();
        }

        /// <summary>
        /// The previous list is cleared before it is replaced, so any other holder of it sees it
        /// empty.
        /// </summary>
        public void SetPlacedBlocks(IList<Vector3i> blocks)
        {
            PlacedBlocks?.Clear();
            PlacedBlocks = blocks;
        }

        public override void Undo()
        {
            Done = false;
            if (construct.TryGet(out var c))
            {
                // This is computed once per undo. A blueprint counts as foreign when its author
                // details are valid and name a different creator id from the construct's.
                bool check = IsPrefabForeign(prefab, c);
                foreach (var p in PlacedBlocks)
                {
                    if (cb.RemoveBlock(p, c, false) && check)
                    {
                        // The count is clamped at zero. For example, removing three foreign blocks
                        // from a count of 2 ends at 0, not -1.
                        c.CreatorDetails.ForeignBlocks = Mathf.Max(0, c.CreatorDetails.ForeignBlocks - 1);
                    }
                }
                // The list is emptied after removal; the next placement refills it.
                PlacedBlocks.Clear();
                if(IsOwnedByHost) GUISoundManager.GetSingleton().PlayRemoveSound();
            }
            base.Undo();
        }

        public static bool IsPrefabForeign(Blueprint prefab, AllConstruct construct)
        {
            return prefab.AuthorDetails.Valid && prefab.AuthorDetails.CreatorId != construct.CreatorDetails.CreatorId;
        }

        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot,
            MirrorInfo mirror, int[] data)
        {
            TransferRequestIncoming tr = await BlueprintTransfer.Instance.Incoming.GetRequestBpByIdAsync(data[0]);
            // A missing transfer is logged and yields an EmptyCommand, so the caller still
            // receives a command.
            if (tr?.Blueprint == null)
            {
                AdvLogger.LogError("Request not found", LogOptions.FoldOut);
                return new EmptyCommand();
            }
            var com = new PrefabCommand(tr.Blueprint, C, pos, rot, mirror);
            return com;
        }



        protected override void ApplyClient()
        {
            // Only the numeric transfer id goes to the server, where Deserialize reads it back as
            // data[0].
            var id = BlueprintTransfer.Instance.SendBlueprint(prefab, Core.Net.NetworkPlayer, TransferUsage.Prefab);
            PassToServer(new []{id});
            GUISoundManager.GetSingleton().PlayBuildSound();
        }

        protected override void ApplyHost()
        {
            Container.ExecuteAndRegister(this);
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_PlacePrefab", "Place prefab {0} with {1} blocks", prefab.blueprintName, BlockCount);
        }
    }
}
