/*
 * Turns compact integer messages into build commands on the server and routes undo and redo
 * requests and their feedback. A command's type id is its index in the deserializer table, so
 * client and server must share the table order, and adding or reordering entries changes every id
 * after it. Incoming data is split into a common header, the matching Deserialize builds the
 * command, and the sender is set as owner before it is applied. Feedback from the host ends in
 * ProcessRequestFeedback, which shows the message and plays a status sound.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public static class UndoRedoMP
    {
        private static readonly Func<AllConstruct, Vector3i, Quaternion, MirrorInfo, int[], Task<ICommand>>[]
            _deserializers =
            {
                PlaceSCCommand.Deserialize,
                PlaceBlockCommand.Deserialize,
                EraseAreaCommand.Deserialize,
                EraseBlockGroupCommand.Deserialize,
                FillCommand.Deserialize,
                RemoveBlockCommand.Deserialize,
                ReplaceBlockCommand.Deserialize,
                PrefabCommand.Deserialize
            };

        /// <summary>
        /// Parallel to _deserializers: each entry is the class that declares the Deserialize at the
        /// same index.
        /// </summary>
        private static readonly Type[] _types =
            _deserializers.Select(x => x.Method.DeclaringType).ToArray();

        public static byte GetTypeId(Type t)
        {
            int findIndex = Array.FindIndex(_types, x => x == t);
            // A type not in the table throws KeyNotFoundException instead of producing an id.
            if (findIndex == -1) throw new System.Collections.Generic.KeyNotFoundException();
            return (byte)findIndex;
        }

        public static async Task Server_AddBuildCommand(int[] construct, int[] data, NetworkPlayer sender)
        {
            SafeConstruct safeConstruct = SafeConstruct.Deserialize(construct);
            if (!safeConstruct.TryGet(out var C))
            {
                AdvLogger.LogWarning("Construct does not exist");
                return;
            }

            if (data == null || data.Length < 7)
            {
                AdvLogger.LogError("Command data too short");
                return;
            }

            if(data[0] < 0 || data[0] >= _deserializers.Length)
            {
                AdvLogger.LogError("Command deserializer index out of range");
                return;
            }
            // Layout: [0] deserializer index, [1] rotation index, [2..4] x, y, z, [5] and [6]
            // mirror info, then command-specific data; for example {3, r, 1, 2, 3, a, b} builds an
            // EraseBlockGroupCommand at (1, 2, 3) with whatever follows index 6.
            int i = 0;
            var deserializer = _deserializers[data[i++]];
            Quaternion rot = Quats.IndexToQuaternion(data[i++]);
            Vector3i pos = new Vector3i(data[i++], data[i++], data[i++]);
            MirrorInfo mirror = MirrorInfo.Deserialize(data[i++], data[i++]);
            int[] specificData = data.Slice(i);

            ICommand command = await deserializer(C, pos, rot, mirror, specificData);
            command.Owner = sender;
            command.Apply();
        }

        public static void Server_UndoRedoBuildCommand(int forceId, bool undo, NetworkPlayer sender)
        {
            Force force = ForceManager.Instance.GetForceByID(new ObjectId(forceId));
            MainConstruct construct = force?.C;
            if (construct == null)
            {
                AdvLogger.LogWarning("Construct does not exist");
                return;
            }

            // The construct's module is cast to the host kind, since only the host holds the
            // history; the sender becomes the requester for permission checks.
            if (undo)
            {
                ((UndoRedoModuleHost)construct.undoRedo).Undo(sender);
            }
            else
            {
                ((UndoRedoModuleHost)construct.undoRedo).Redo(sender);
            }
        }

        public static void ProcessRequestFeedback(int forceId, bool undo, NetworkPlayer owner, NetworkPlayer requester, UndoRedoRequestStatus status, string message)
        {
            // Formatting
            string suffix = "";
            Force force = ForceManager.Instance.GetForceByID(new ObjectId(forceId));
            MainConstruct construct = force?.C;
            // The suffix naming the construct is added only for the command's owner when they are
            // not currently building on it, and fills the {0} left in the message.
            if (owner == Net.NetworkPlayer && construct != null && !cBuild.GetSingleton().IsBuildingOn(construct))
            {
                suffix = $" on <<{construct.GetName()}>>";
            }

            // An empty message, as sent for Releasing, shows nothing and only plays the sound.
            if(!string.IsNullOrEmpty(message)) InfoStore.AddWithTagConversions(string.Format(message, suffix));
            switch (status)
            {
                case UndoRedoRequestStatus.Unblocked:
                    GUISoundManager.GetSingleton().PlaySuccess();
                    break;
                case UndoRedoRequestStatus.Releasing:
                    GUISoundManager.GetSingleton().PlayRemoveSound();
                    break;
                case UndoRedoRequestStatus.Blocked:
                    GUISoundManager.GetSingleton().PlayFailure();
                    break;
                case UndoRedoRequestStatus.ReachedEnd:
                    GUISoundManager.GetSingleton().PlayFailure();
                    break;
            }
        }

        public static Type GetType(byte id)
        {
            return _types[id];
        }
    }
}
