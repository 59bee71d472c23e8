/*
 * Places a saved blueprint as a sub-construct at a position and rotation, plus a mirrored copy
 * when mirroring is on. The client first sends the blueprint through the transfer service and
 * forwards only the returned request id. The server's Deserialize waits for that transfer by id
 * and builds the command, whose ApplyHost executes and registers it. Undo removes the block at
 * each placement position.
 */
using System.Threading.Tasks;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class PlaceSCCommand : Command
    {
        public static ILocFile _locFile
            = Loc.GetFile("Avatar_Build_UndoRedo_PlaceSCCommand");


        private readonly Blueprint sc;

        public PlaceSCCommand(AllConstruct construct, Blueprint sc, Vector3i localPosition, Quaternion localRotation, MirrorInfo mirror)
        {
            this.construct = new SafeConstruct(construct);
            this.sc = sc;
            pos = localPosition;
            rot = localRotation;
            this.mirror = mirror;
        }

        protected override void ApplyClient()
        {
            // The request id is the only command-specific data, read back as data[0] by
            // Deserialize.
            int requestId = BlueprintTransfer.Instance.SendBlueprint(sc, Net.NetworkPlayer, TransferUsage.SubObject);
            PassToServer(requestId);
            GUISoundManager.GetSingleton().PlayBuildSound();
        }

        protected override void ApplyHost()
        {
            Container.ExecuteAndRegister(this);
        }

        public override string GetDescription()
        {
            return _locFile.Format("Return_PlaceSc", "Place SC {0} at {1}", sc.blueprintName, pos);
        }

        public static async Task<ICommand> Deserialize(AllConstruct C, Vector3i pos, Quaternion rot, MirrorInfo mirror, int[] data)
        {
            // Missing data or a transfer that cannot be found yields an EmptyCommand rather than
            // null, so the caller can still set its owner and apply it.
            if (data == null || data.Length < 1)
            {
                AdvLogger.LogError("Request id missing");
                return new EmptyCommand();
            }
            TransferRequestIncoming tr = await BlueprintTransfer.Instance.Incoming.GetRequestBpByIdAsync(data[0]);
            if (tr?.Blueprint == null)
            {
                AdvLogger.LogError("Request not found");
                return new EmptyCommand();
            }
            PlaceSCCommand us = new PlaceSCCommand(C, tr.Blueprint, pos, rot, mirror);
            return us;
        }

        public override void Execute()
        {
            if (construct.TryGet(out var C))
            {
                cb.LoadSubConstructable(pos, rot, sc, C, true, IsOwnedByHost);
                if (mirror.On)
                {
                    cb.LoadSubConstructable(mirroredPos, mirroredRot, sc, C, true, IsOwnedByHost);
                }
            }
            firstRun = false;
            base.Execute();
        }

        public override void Undo()
        {
            if (construct.TryGet(out var C))
            {
                // Undo targets the same positions Execute loaded at, the mirrored one only when
                // mirroring is on.
                cb.RemoveBlock(pos, C, IsOwnedByHost);
                if (mirror.On)
                {
                    cb.RemoveBlock(mirroredPos, C, IsOwnedByHost);
                }
            }
            base.Undo();
        }

        private bool firstRun = true;
    }
}
