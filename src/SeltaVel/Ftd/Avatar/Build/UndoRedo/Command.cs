/*
 * Base class for undoable build commands, chained as a singly linked list through Next. Execute
 * and Undo act on this command and then pass along the chain. Apply sends a client to ApplyClient
 * and a host to ApplyHost. PassToServer builds a header ahead of the subclass's own ints: type id,
 * rotation index, position and two mirror ints. Only a client sends the result as an RPC.
 * EmptyCommand applies nothing on either side.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Modding.Types;

using System;
using System.Collections.Generic;

using UnityEngine;


// ReSharper disable once CheckNamespace
namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public abstract class Command : ICommand
    {
        /// <summary>
        /// Stamped only on the first Execute, so redoing keeps the original start time.
        /// </summary>
        public GameTime StartTime { get; set; } = new GameTime();
        public bool IsFirstExecute { get; set; } = true;
        // ReSharper disable once InconsistentNaming
        public UnityEngine.NetworkPlayer Owner { get; set; } = Core.Net.NetworkPlayer;

        public virtual string Name => GetType().Name;
        public virtual ICommand Next { get; set; }

        protected SafeConstruct construct;
        protected Vector3i pos;
        protected MirrorInfo mirror;

        protected Quaternion rot = Quaternion.identity;

        /// <summary>
        /// True when the command's owner is the local network player.
        /// </summary>
        protected bool IsOwnedByHost => Owner == Core.Net.NetworkPlayer;
        protected static cBuild cb => cBuild.GetSingleton();
        protected static bool IsClient => Core.Net.IsClient;
        protected UndoRedoContainer Container => construct.Main.undoRedo.Container;

        /// <summary>
        /// Both the mirrored position and the mirrored rotation use the mirror captured with the
        /// command, not the mirror's current state.
        /// </summary>
        protected Vector3i mirroredPos => mirror.MirrorPos(pos);
        protected Quaternion mirroredRot => mirror.plane.MirrorRotation(rot);

        public virtual void Execute()
        {
            if (IsFirstExecute) StartTime.Now();
            Next?.Execute();
        }

        public virtual void Undo()
        {
            Next?.Undo();
        }

        public void Apply()
        {
            if (IsClient)
            {
                ApplyClient();
            }
            else
            {
                ApplyHost();
            }
        }

        protected abstract void ApplyClient();
        protected abstract void ApplyHost();

        /// <summary>
        /// Walks Next to the tail and returns this when there is no next command.
        /// </summary>
        public ICommand GetLast()
        {
            ICommand lastCommand = this;
            while (lastCommand.Next != null) lastCommand = lastCommand.Next;
            return lastCommand;
        }

        /// <summary>
        /// Used to write the command in a readable format
        /// </summary>
        public virtual string GetDescription()
        {
            return $"{Name} at {pos}";
        }

        /// <summary>
        /// Sends header then data. Data {a,b} goes out as nine ints: [typeId, rotIndex, x, y, z,
        /// m0, m1, a, b]. The receiver reads the same layout. On the host nothing is sent.
        /// </summary>
        protected void PassToServer(params int[] data)
        {
            var mirrorSer = mirror.Serialize();
            var dataToSend = new[]
            {
                UndoRedoMP.GetTypeId(GetType()), rot.QuaternionToIndex(), pos.x, pos.y, pos.z, mirrorSer[0],
                mirrorSer[1]
            };
            var dataSend = new int[data.Length + dataToSend.Length];
            dataToSend.CopyTo(dataSend, 0);
            data.CopyTo(dataSend, dataToSend.Length);

            if (IsClient)
            {
                InstantComs.me.SendRpc(new RpcRequest(n =>
                        ClientOutgoingRpcs.AddBuildCommand(n, construct.Serialize(), dataSend)
                    )
                );
            }
        }

        public bool HasSamePosition(Command other)
        {
            return other != null && pos == other.pos;
        }

        /// <summary>
        /// A block at the position takes precedence. The subconstruct lookup runs only when there
        /// is no block.
        /// </summary>
        protected static object GetBlockOrSC(AllConstruct C, Vector3i pos)
        {
            return (object)C.AllBasics.GetBlockViaLocalPosition(pos) ??
                   C.AllBasics.GetSubConstructableViaLocalPosition(pos);
        }

        /// <summary>
        /// The cuboid runs from pos minus the rotated negative extent to pos plus the rotated
        /// positive extent, so it covers the cells a rotated multi-cell item occupies.
        /// </summary>
        protected static IEnumerable<Vector3i> EnumeratePositions(ItemDefinition item, Vector3i pos, Quaternion rot)
        {
            Vector3i min = pos - rot * item.SizeInfo.SizeNeg;
            Vector3i max = pos + rot * item.SizeInfo.SizePos;

            return Vector3i.PointsInCuboid(min, max);
        }
    }

    public class EmptyCommand : Command
    {
        protected override void ApplyClient()
        {
        }

        protected override void ApplyHost()
        {
        }

        public override string GetDescription()
        {
            return base.GetDescription();
        }
    }
}
