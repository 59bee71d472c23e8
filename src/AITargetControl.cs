/*
 * Sends a player's choice of prioritised target to every AI mainframe on a construct and keeps
 * that choice the same on all multiplayer peers. The public entry point applies the change
 * locally. A server also broadcasts the change to all clients, while a client asks the server to
 * do so. When the server gets a client request, it rebroadcasts the change and applies it.
 * Server-initiated client calls only apply it. Every path ends in MakeTheChange, which resets
 * PlayerChoice on every prioritised target of each mainframe node and then marks only the matching
 * construct.
 */
using SeltaVel.Core;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using UnityEngine;

/**
 * Handles communication for multiplayer on who a mainframe should target
 */
public class AITargetControl
{
	static AITargetControl _instance = null;
	/// <summary>
	/// The instance is created on first access, and the constructor is private, so this property is
	/// the only way to get one.
	/// </summary>
	public static AITargetControl Instance { get { return _instance ?? (_instance = new AITargetControl()); } }

	AITargetControl()
	{ }

	/**
	 * Marks that C is a prioritized target for ourC, wherever they are
	 */
	public void MakePrioritisedTarget(IMainConstructBlock ourC, IMainConstructBlock C)
	{
		// A null construct on either side stops the call before any voice line, RPC or local
		// change.
		if (C == null || ourC == null)
			return;

		AiSoundPlayer.PlayAiVoice(ourC.GetForce().TravelRestrictions, "Target");

		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => ServerOutgoingRpcs.MakePrioritisedTargetForAllMainframes(n, ourC.NetworkView.viewID, C.NetworkView.viewID)));
			MakeTheChange(ourC, C);
		}
		else if (Net.IsClient)
		{
			// The client applies the choice at once instead of waiting for the server's broadcast.
			Coms.AddRpc(new RpcRequest((NetworkView n) => ClientOutgoingRpcs.RequestToMakePrioritisedTargetForAllMainframes(n, ourC.NetworkView.viewID, C.NetworkView.viewID)));
			MakeTheChange(ourC, C);
		}
		else
		{
			MakeTheChange(ourC, C);
		}
	}

	/**
	 * Call when told from the server to mark that C is a prioritized target for AI, wherever they are
	 */
	public void _Client_MakePrioritisedTarget(AiNode AI, MainConstruct C)
	{
		MakeTheChange(AI, C);
	}

	/**
	 * Call when told from the server to mark C as a prioritized target for ourC, wherever they are
	 */
	public void _Client_MakePrioritisedTarget(MainConstruct ourC, MainConstruct C)
	{
		MakeTheChange(ourC, C);
	}

	/**
	 * Call when a client has asked to mark C as a prioritized target for ourC, wherever they are.
	 * This notifies all the clients about the change as well.
	 */
	public void _Server_RequestToMakePrioritisedTarget(MainConstruct ourC, MainConstruct C)
	{
		Coms.AddRpc(new RpcRequest((NetworkView n) => ServerOutgoingRpcs.MakePrioritisedTargetForAllMainframes(n, ourC.NetworkViewId, C.NetworkViewId)));
		MakeTheChange(ourC, C);
	}

	/**
	 * Performs the change of marking C is a prioritized target for AI
	 */
	private void MakeTheChange(AiNode AI, IMainConstructBlock C)
	{
		foreach (TargetObject t in AI.targetManager.GetPrioritisedTargetList())
		{
			// Every entry is cleared first, so picking a new target removes the mark from the
			// previous one. If targets A and B are listed and C is B, only B ends with
			// PlayerChoice true.
			t.PlayerChoice = false;

			if (!t.IsNull() && t.C == C)
			{
				t.PlayerChoice = true;
			}
		}
	}

	/**
	 * Performs the change of marking C is a prioritized target for the given mainconstruct, wherever they are
	 */
	private void MakeTheChange(IMainConstructBlock ourC, IMainConstructBlock C)
	{
		// Every mainframe block on ourC gets the same choice, so all AIs on the construct agree.
		foreach (AIMainframe b in ourC.iBlockTypeStorage.MainframeStore.Blocks)
			MakeTheChange(b.Node, C);
	}
}
