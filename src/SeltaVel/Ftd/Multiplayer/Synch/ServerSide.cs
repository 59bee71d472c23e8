/*
 * Runs the server-side synch jobs and receives server events. Per-update work is throttled by a
 * timer to run only after more than 1.0 has passed; it then sends fleet states, the force/fleet
 * hash, resources and damage stats, in that order. Deletions, client hash reports and supply
 * transactions are forwarded to their handlers as they arrive.
 */
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;
using SeltaVel.Ftd.Game.Progression.StateSynch;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Multiplayer.Synch.Server;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;

namespace SeltaVel.Ftd.Multiplayer.Synch
{
    public class ServerSide : IServerSide
    {
	    /// <summary>
	    /// Each handler is created once, so the deletion handlers' duplicate sets and the
	    /// NeedsToSend tables last for the ServerSide's lifetime.
	    /// </summary>
	    private ForceDeletion_Server _forceDeletion { get; } = new ForceDeletion_Server();
	    private FleetDeletion_Server _fleetDeletion { get; } = new FleetDeletion_Server();
	    private FleetStateSynch_Server _fleetStateSynch { get; } = new FleetStateSynch_Server();
	    private ForceFleetHash_Server _fleetForceHash { get; } = new ForceFleetHash_Server();
	    private ResourceSynch_Server _resourceSynch { get; } = new ResourceSynch_Server();
	    private SupplySynch_Server _supplySynch { get; } = new SupplySynch_Server();
	    private DamageStats_Server _damageStatsSynch { get; } = new DamageStats_Server();

	    private GameTimeOrRealTime _timer = new GameTimeOrRealTime();

	    /// <summary>
	    /// This and FleetDeleted are explicit interface implementations, reachable only through an
	    /// IServerSide reference.
	    /// </summary>
	    void IServerSide.ForceDeleted(Force force)
	    {
		    _forceDeletion.EnsureDeleteForce(force);
	    }

	    void IServerSide.FleetDeleted(Fleet fleet)
	    {
		    _fleetDeletion.EnsureDeleteFleet(fleet);
	    }

	    public void RunOncePerUpdate()
	    {
		    // Nothing is broadcast while in the main menu (no game running).
		    if (GAME_STATE.GetGameType() != enumGameType.mainmenu)
		    {
			    if (_timer.Since > 1.0f)
			    {
				    // The timer restarts before the jobs run, so the interval is measured from
				    // start to start.
				    _timer.Now();

				    _fleetStateSynch.WriteFleetStates(FleetManager.Instance.fleets);

				    _fleetForceHash.SendHash();

				    _resourceSynch.Run();

				    _damageStatsSynch.WriteDamageCounters();
			    }
		    }
	    }

	    public void PlayerSentFullHashData(int id, byte[] fullInfo, UnityEngine.NetworkPlayer infoSender)
	    {
			_fleetForceHash.ClientHasSentUsTheirData(id, fullInfo, infoSender);
	    }

	    public void TransactionsMade(SupplyGroupManager supplyGroups)
	    {
		    _supplySynch.SynchThis(supplyGroups);
	    }
    }
}
