/*
 * Client side of undo and redo for one construct: it keeps no history, sends each request with the
 * construct's force id to the server, and leaves permission and end-of-list checks to the host,
 * whose feedback arrives separately.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class UndoRedoModuleClient : IUndoRedoModule, ICleanUp
    {
        private MainConstruct _parent;

        public UndoRedoModuleClient(MainConstruct parent)
        {
            _parent = parent;
        }

        public UndoRedoContainer Container { get => throw new System.InvalidOperationException("UndoRedoContainer not available in client");}

        public bool CanUndo()
        {
            return true; // Host is Server
        }

        public bool CanRedo()
        {
            return true; // Host is Server
        }

        public void Undo()
        {
            InstantComs.me.SendRpc(new RpcRequest(n => ClientOutgoingRpcs.UndoBuildCommand(n, _parent.GetForceID().Id)));
            // The build sound plays as soon as the request is sent, before the host's answer.
            GUISoundManager.GetSingleton().PlayBuildSound();
        }

        public void Redo()
        {
            InstantComs.me.SendRpc(new RpcRequest(n => ClientOutgoingRpcs.RedoBuildCommand(n, _parent.GetForceID().Id)));
            GUISoundManager.GetSingleton().PlayBuildSound();
        }

        public void CleanUp()
        {
        }
    }
}
