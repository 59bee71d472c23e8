/*
 * Checks the server's force/fleet hash against the local one. On a mismatch, it sends the server
 * the local list of forces so the server can compare the two.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class ForceFleetHash_Client : Synch.Server.ForceFleetHash_Base
    {
		/// <summary>
		/// Holds the differences between server and local hashes that have already been reported.
		/// </summary>
		private HashSet<int> _errorsAlreadyFlagged = new HashSet<int>();


	    public void HashReceived(int hash)
	    {
		    var ourHash = GetHash();

		    if (hash != ourHash)
		    {
				AdvLogger.LogEvent("Hash of force ID fleet ID received from server does not match what we have. Requesting more data.", LogOptions.Multiplayer);

			    var ourFullInfo = GetInfo();

			    // The key is hash - ourHash, so each distinct difference triggers only one report;
			    // for example, server 10 and local 7 report once for the difference 3.
			    if (_errorsAlreadyFlagged.Add(hash - ourHash))
			    {
					// The server's own hash goes back with the data, so the server can tell
					// whether its state has moved on since it sent that hash.
					Coms.AddRpc(new RpcRequest(new Action<UnityEngine.NetworkView>(n => ClientOutgoingRpcs.HashIncorrectSendDataToServer(n, hash, ourFullInfo))));
				}
		    }
	    }
    }
}
