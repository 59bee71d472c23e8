using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

/// <summary>
/// Singleton that mirrors campaign map changes (resource zone merges, board section owners)
/// between host and clients. A client only sends the request; the host relays it to everyone and
/// applies it. The matching underscore method is what runs when the change arrives.
/// </summary>
public class CampaignSync
{
	private static CampaignSync _instance;

	public static CampaignSync Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CampaignSync();
			}
			return _instance;
		}
	}

	private CampaignSync()
	{
	}

	public void ChangeZoneMerge(MapResourceZone zone, bool merged)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				MixedDirectionRpcs.ChangeZoneMerge(n, zone, merged);
			}));
		}
		if (!Net.IsClient)
		{
			_ChangeZoneMerge(zone, merged);
		}
	}

	public void _ChangeZoneMerge(MapResourceZone zone, bool merged)
	{
		if (zone == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				MixedDirectionRpcs.ChangeZoneMerge(n, zone, merged);
			}));
		}
		zone.ZoneIsMergedOutOfExistance = merged;
	}

	/// <summary>
	/// Board ownership is decided by the host only (area capture runs there), so there is no
	/// client request: the host sends the new owner to the clients.
	/// </summary>
	public void ChangeBoardOwner(int east, int north, ObjectId faction)
	{
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				ServerOutgoingRpcs.ChangeBoardSectionOwnership(n, east, north, faction);
			}));
		}
		_ChangeBoardOwner(east, north, faction);
	}

	public void _ChangeBoardOwner(int east, int north, ObjectId faction)
	{
		MapBoardSection section = StaticWorld.GetBoardSection(east, north);
		if (section != null)
		{
			section.FactionOwnedBy = faction;
		}
	}
}
