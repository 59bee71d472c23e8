/*
 * Records blocks that became disconnected from a construct so that an undo can put them back. On a
 * non-client, the constructor saves the given blocks into a temporary blueprint at their local
 * positions. Undo places that blueprint back onto the construct with zero offset and identity
 * rotation. When applied on the host with no command after it in the history, it appends itself to
 * the chain of the latest command marked as a cause of disconnection. Undoing that cause then also
 * brings back the lost blocks.
 */
using System.Collections.Generic;
using System.Linq;
using static SeltaVel.Core.Net;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Widgets;
using UnityEngine;
#pragma warning disable CS0618

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class DisconnectionCommand : Command, IDisconnectionCommand
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_DisconnectionCommand");

        private readonly Blueprint prefab;

        public DisconnectionCommand(AllConstruct construct, List<Block> Bs, GameTime time = null)
        {
            // The start time feeds the container's 1.1-second grouping of disconnections, so a
            // caller can stamp it with a specific game time.
            if (time != null) StartTime.Now(time);
            else StartTime.Now();
            this.construct = new SafeConstruct(construct);

            if (!IsClient)
            {
                var disconnectedBs = Bs.Select(x => (Vector3) x.LocalPosition).ToList();
                // The blueprint holds only the disconnected blocks, each kept at its own local
                // position.
                prefab = PrefabSaveAndLoad.SavePrefabAsBlueprint(construct.CreatorDetails, Bs, disconnectedBs,
                    Vector3i.zero, Quaternion.LookRotation(Vector3.forward), "temp", construct.AABB.size);
            }
        }

        public override void Undo()
        {
            if (construct.TryGet(out var c))
            {
                PrefabSaveAndLoad.PlacePrefab(prefab, c, Quaternion.identity, Vector3i.zero, c.GetTeam(),
                    MirrorInfo.none, true);
            }
            base.Undo();
        }

        protected override void ApplyClient()
        {
        }

        protected override void ApplyHost()
        {
            if (Container.GetNextCommand() == null)
            {
                var lastCom = Container.FindCommandBackwards<Command>(x => x is ICauseOfDisconnection);
                // A link is made only while the cause is still on its first execution; the
                // container's Undo clears IsFirstExecute, so a redone cause is left alone.
                if (lastCom is {IsFirstExecute: true}) lastCom.GetLast().Next = this;
            }
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_DisconnectionOfBlocks", "Disconnection of {0} blocks", prefab.BlockCount);
        }
    }
}
