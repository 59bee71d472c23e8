using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

/// <summary>
/// Puts forces into play (spawns their construct) and pulls them out of play. Callers check the
/// permission (ForceManager.CanIPlayForce / CanIPullForce) first. A client only asks the host; the
/// host does the work and tells the clients, who repeat it with the host's construct view id.
/// The request source says who asked; playing and pulling work the same for each.
/// </summary>
public static class ForcePlayingAndPulling
{
	public static void PlayForce(Force f, PlayPullRequestSource source)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				ClientOutgoingRpcs.PlayForce(n, f.Id.Id);
			}));
			return;
		}
		_Server_ClientRequestsForcePlay(f);
	}

	public static void PullForce(Force f, PlayPullRequestSource source)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				ClientOutgoingRpcs.PullForce(n, f.Id.Id);
			}));
			return;
		}
		_Server_ClientRequestsForcePull(f);
	}

	/// <summary>
	/// Host side of a play: the construct is spawned under a new view id, avatars travelling with
	/// the force are moved aboard, and the clients are told which view id to use.
	/// </summary>
	public static void _Server_ClientRequestsForcePlay(Force f)
	{
		if (f == null || f.IsInPlay)
		{
			return;
		}
		NetworkViewID nvid = Network.AllocateViewID();
		f.MakeInPlay(nvid);
		if (f.C == null)
		{
			return;
		}
		f.ForcePlayedMoveAvatars();
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				ServerOutgoingRpcs.PlayForce(n, f.Id.Id, nvid);
			}));
		}
	}

	public static void _Client_ServerRequestsForcePlay(ObjectId forceId, NetworkViewID CNVID)
	{
		Force f = ForceManager.Instance.GetForceByID(forceId);
		if (f == null || f.IsInPlay)
		{
			return;
		}
		f.MakeInPlay(CNVID);
	}

	/// <summary>
	/// Host side of a pull: the construct goes back to a blueprint and the clients are told to do
	/// the same.
	/// </summary>
	public static void _Server_ClientRequestsForcePull(Force f)
	{
		if (f == null || !f.IsInPlay)
		{
			return;
		}
		f.MakeOutOfPlay();
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				ServerOutgoingRpcs.PullForce(n, f.Id.Id);
			}));
		}
	}

	public static void _Client_ServerRequestsForcePull(Force f)
	{
		if (f == null || !f.IsInPlay)
		{
			return;
		}
		f.MakeOutOfPlay();
	}
}
