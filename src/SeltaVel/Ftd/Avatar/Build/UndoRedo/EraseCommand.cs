/*
 * Shared base for erase commands. A subclass fills the blueprint snapshot from the blocks to
 * remove, Execute removes each snapshotted position, and Undo places the snapshot back with zero
 * offset and identity rotation. That restores the blocks at their original local positions,
 * because they were saved relative to the zero origin.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public abstract class EraseCommand : Command, ICauseOfDisconnection
    {
        protected Blueprint prefab;

        public override void Execute()
        {
            cb.StartCoroutine(EraseBlocksCoroutine());
            base.Execute();
        }

        public override void Undo()
        {
            if(construct.TryGet(out var C))
                PrefabSaveAndLoad.PlacePrefab(prefab, C, Quaternion.identity, Vector3i.zero, C.GetTeam(), MirrorInfo.none);
            base.Undo();
        }

        protected IEnumerator EraseBlocksCoroutine()
        {
            if (construct.TryGet(out var C))
            {
                // When networked the loop yields a frame after each block, so base.Execute runs
                // once the first block is gone and the rest follow one per frame.
                foreach (Vector3 pos in prefab.BLP)
                {
                    cb.RemoveBlock((Vector3i)pos, C, IsOwnedByHost);
                    if(Net.IsConnected)
                        yield return null;
                }
            }
        }

        protected void SetPrefabFromBs(List<Block> Bs, AllConstruct C)
        {
            List<Vector3> pos = Bs.Select(x => (Vector3)x.LocalPosition).ToList();
            prefab = PrefabSaveAndLoad.SavePrefabAsBlueprint(C.CreatorDetails, Bs, pos, Vector3i.zero,
                Quaternion.identity, "temp", C.AABB.size);
        }
    }
}
