using SeltaVel.Core;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

/// <summary>
/// Singleton that mirrors construct setting changes between host and clients. A client only sends
/// the request; the host relays it to everyone and applies it. The matching underscore method is
/// what runs when the change arrives.
/// </summary>
public class ConstructableChangeSync
{
	private static ConstructableChangeSync _instance;

	public static ConstructableChangeSync Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ConstructableChangeSync();
			}
			return _instance;
		}
	}

	private ConstructableChangeSync()
	{
	}

	public void FreezeVehicle(MainConstruct C, bool freeze)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				MixedDirectionRpcs.Freeze(n, C, freeze);
			}));
		}
		if (!Net.IsClient)
		{
			_FreezeVehicle(C, freeze);
		}
	}

	/// <summary>
	/// Freezes a normal vehicle or releases a frozen one (MainConstruct.Freeze / Release).
	/// </summary>
	public void _FreezeVehicle(MainConstruct C, bool freeze)
	{
		if (C == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest(delegate(NetworkView n)
			{
				MixedDirectionRpcs.Freeze(n, C, freeze);
			}));
		}
		if (freeze)
		{
			C.Freeze();
		}
		else
		{
			C.Release();
		}
	}
}
