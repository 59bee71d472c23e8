using SeltaVel.Core;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using UnityEngine;

/// <summary>
/// The multiplayer side of a main construct: the host tells the other players' copies of the
/// vehicle about colour and scrapping changes through the construct's network view, and the
/// network view ids the host hands out are taken on here. Nothing is sent in single player or
/// before the view has its id.
/// </summary>
public class ConstructableMpMain : MonoBehaviour, MainMultiplayer
{
	private MainConstruct _construct;
	private NetworkViewID _childViewsToAssign = NetworkViewID.unassigned;

	/// <summary>True until the component is destroyed with its construct.</summary>
	public bool Active => this != null;

	public void Setup(MainConstruct construct)
	{
		_construct = construct;
	}

	public void RPCRequest_SetColor(Color color, int index)
	{
		Send("RPC_SetColor", color, index);
	}

	public void RPCRequest_StartScrap(enumScrapType typeOfScrap)
	{
		Send("RPC_StartScrap", (int)typeOfScrap);
	}

	/// <summary>
	/// The id arrives while other work is under way, so it is kept and given to the construct's
	/// view at one point in the next Update.
	/// </summary>
	public NetworkViewID ReadyToAssignChildNetworkViews(NetworkViewID NVID)
	{
		_childViewsToAssign = NVID;
		return NVID;
	}

	/// <summary>The new build takes the id the host has just allocated.</summary>
	public NetworkViewID ProvideNetworkViewForNewBuild(NetworkViewID NVID)
	{
		return NVID;
	}

	public void Update()
	{
		if (_childViewsToAssign != NetworkViewID.unassigned && _construct != null)
		{
			if (!_construct.MP.Linked)
			{
				_construct.MP.SetNvid(_childViewsToAssign);
			}
			_childViewsToAssign = NetworkViewID.unassigned;
		}
	}

	private void Send(string rpcName, params object[] values)
	{
		if (_construct == null || !_construct.MP.Linked || !(Net.IsServer || Net.IsClient))
		{
			return;
		}
		_construct.NetworkView.RPC(rpcName, RPCMode.Others, values);
	}

	[RPC]
	private void RPC_SetColor(Color color, int index)
	{
		_construct.Colors.SetColor(color, index, false);
	}

	[RPC]
	private void RPC_StartScrap(int typeOfScrap)
	{
		// The host dumps the material; the other players only take the vehicle apart.
		_construct.Scrapping.StartScrap((enumScrapType)typeOfScrap, enumDumpType.DontDump);
	}
}
