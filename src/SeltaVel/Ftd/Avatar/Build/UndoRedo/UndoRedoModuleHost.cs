/*
 * Holds the undo history of one construct and decides who may step through it. A player may undo
 * or redo a command they own, or one whose owner has disconnected. Otherwise they are told they
 * are blocked, the owner is asked to do it, and the requester is kept as a watcher. After a
 * successful step, the watchers of that direction are told whether the next command is now theirs,
 * and registering any new command drops all watchers. Feedback is handled locally or sent by RPC
 * depending on the recipient.
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class UndoRedoModuleHost : IUndoRedoModule, ICleanUp
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_UndoRedo_UndoRedoModuleHost");

        private MainConstruct _parent;
        /// <summary>
        /// Players blocked on undo, kept until they are unblocked, a redo succeeds, or a new
        /// command is registered.
        /// </summary>
        private readonly List<NetworkPlayer> _undoWatchers = new List<NetworkPlayer>();
        private readonly List<NetworkPlayer> _redoWatchers = new List<NetworkPlayer>();

        public UndoRedoModuleHost(MainConstruct parent)
        {
            _parent = parent;
            Container = new UndoRedoContainer();
            Container.NewCommandEvent.RegWithEvent(() =>
            {
                _undoWatchers.Clear();
                _redoWatchers.Clear();
            });
        }

        public UndoRedoContainer Container { get; }

        public static string GetPlayerName(NetworkPlayer player)
        {
            // Offline, every command belongs to the local profile; a player no longer in the list
            // is shown as disconnected.
            if (!Net.IsConnected) return ProfileManager.Instance.GetProfileName();
            ClientData data = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(player);
            return data?.DisplayName ?? _locFile.Get("String_Disconnected", "[Disconnected]");
        }

        private void SendRequestFeedback(bool undo, ICommand command, NetworkPlayer requester, UndoRedoRequestStatus status)
        {
            // With no command, as for ReachedEnd, the local player is used as owner.
            NetworkPlayer owner = command != null ? command.Owner : Net.NetworkPlayer;
            string messageForTarget = "";
            string m = "";
            // Placeholders: {0} is the undo or redo word, {1} the command description, {2} the
            // owner's name; Releasing leaves m empty, so that requester gets no text.
            switch (status)
            {
                case UndoRedoRequestStatus.Blocked:
                    m = _locFile.Get("String_BlockedAskingTo", "{0} of <<{1}>> <!blocked!> because it is owned by {2}.\nAsking {2} to {0}.");
                    // {{0}} survives this formatting as {0}, which the owner's client fills with a
                    // construct suffix; in the owner's message {2} becomes the requester's name.
                    messageForTarget = _locFile.Get("String_CanYouPlease", "<<{2}>> tried to <#{0}#> your <<{1}>>{{0}} but was <#blocked#>.\nCan you please {0} it?");
                    break;
                case UndoRedoRequestStatus.Unblocked:
                    m = _locFile.Get("String_AllowedTo", "{0} of <<{1}>> by {2}. You are now allowed to {0}.");
                    break;
                case UndoRedoRequestStatus.ReachedEnd:
                    m = _locFile.Get("String_ReachedEndOf", "Failed, reached end of {0} list.");
                    break;
            }
            string undoRedoStr = undo ? _locFile.Get("String_Undo", "undo") : _locFile.Get("String_Redo", "redo");
            string message = string.Format(m, undoRedoStr, command?.GetDescription(), GetPlayerName(owner));

            void Send(NetworkPlayer target, string messageForTarget)
            {
                int forceId = _parent.GetForceID().Id;
                // The host's own player is handled in-process; anyone else gets the feedback by
                // RPC.
                if (target != Net.NetworkPlayer)
                {
                    InstantComs.me.SendRpc(new RpcRequest(n =>
                        ServerOutgoingRpcs.UndoRedo_ProcessRequestFeedback(n, target, forceId, undo, owner,
                            requester, status, messageForTarget)));
                }
                else
                {
                    UndoRedoMP.ProcessRequestFeedback(forceId, undo, owner, requester, status, messageForTarget);
                }
            }

            Send(requester, message);
            if (messageForTarget != "")
            {
                string mTarget = string.Format(messageForTarget, undoRedoStr, command?.GetDescription(),
                    GetPlayerName(requester));
                Send(owner, mTarget);
            }
        }

        public bool CanUndo()
        {
            return Container.GetCurrentCommand() != null;
        }

        public bool CanRedo()
        {
            return Container.GetNextCommand() != null;
        }

        public static bool CheckPermission(NetworkPlayer owner, NetworkPlayer requester)
        {
            // Owners who are no longer connected lose their lock, so anyone may step past their
            // commands.
            return owner == requester || !MultiplayerManager.Instance.Players.IsConnected(owner);
        }

        /// <summary>
        /// last is the command just stepped and next is the one that would be stepped after it. The
        /// other direction's watchers are dropped first. Each of our watchers who owns next is told
        /// Unblocked and removed; the rest are told Releasing and kept. Iterating backwards keeps
        /// indices valid while removing.
        /// </summary>
        private void CheckRequests(bool undo, ICommand last, ICommand next, List<NetworkPlayer> ourWatchers, List<NetworkPlayer> otherWatchers)
        {
            otherWatchers.Clear();
            if (last == null || next == null) return;

            for (int i = ourWatchers.Count - 1; i >= 0; i--)
            {
                NetworkPlayer player = ourWatchers[i];
                if (next.Owner == player)
                {
                    SendRequestFeedback(undo, last, player, UndoRedoRequestStatus.Unblocked);
                    ourWatchers.RemoveAt(i);
                }
                else
                {
                    SendRequestFeedback(undo, last, player, UndoRedoRequestStatus.Releasing);
                }
            }
        }

        public void Undo()
        {
            Undo(Net.NetworkPlayer);
        }

        public void Undo(NetworkPlayer requester)
        {
            ICommand last = Container.GetCurrentCommand();
            // An EmptyCommand in the history also counts as the end of the list.
            if (last == null || last is EmptyCommand)
            {
                SendRequestFeedback(true, null, requester, UndoRedoRequestStatus.ReachedEnd);
                return;
            }

            if (CheckPermission(last.Owner, requester))
            {
                Container.Undo();
                CheckRequests(true, last, Container.GetCurrentCommand(), _undoWatchers, _redoWatchers);
            }
            else
            {
                SendRequestFeedback(true, last, requester, UndoRedoRequestStatus.Blocked);
                // A requester is recorded once, however many times they retry.
                if (!_undoWatchers.Contains(requester)) _undoWatchers.Add(requester);
            }
        }

        public void Redo()
        {
            Redo(Net.NetworkPlayer);
        }

        public void Redo(NetworkPlayer requester)
        {
            ICommand next = Container.GetNextCommand();
            if (next == null || next is EmptyCommand)
            {
                SendRequestFeedback(false, null, requester, UndoRedoRequestStatus.ReachedEnd);
                return;
            }

            if (CheckPermission(next.Owner, requester))
            {
                Container.Redo();
                // For redo, the command after the one just redone decides which watchers are
                // unblocked.
                CheckRequests(false, next, Container.GetNextCommand(), _redoWatchers, _undoWatchers);
            }
            else
            {
                SendRequestFeedback(false, next, requester, UndoRedoRequestStatus.Blocked);
                if (!_redoWatchers.Contains(requester)) _redoWatchers.Add(requester);
            }
        }

        public void CleanUp()
        {
            Container.Clear();
        }
    }
}
