/*
 * Bundles the force being edited with its fleet, lobby and strategy lobby, giving the selector
 * window and each of its tabs one shared context object. MyClient is looked up from the
 * multiplayer manager on every access instead of being stored.
 */
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.Strategy;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using Ftd.Planets.Factions.Players;
namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class UnitSelector
    {
        public WorldStateFleet Fleet { get; }
        public WorldStateForce Force { get; }
        public TheLobby Lobby { get; }
        public StrategyLobby StrategyTab { get; set; }

        public ClientData MyClient => MultiplayerManager.Instance.Players.GetMyClientData();

        public UnitSelector(
            WorldStateForce force,
            WorldStateFleet fleet,
            TheLobby lobby,
            StrategyLobby stratLobby)
        {
            this.Fleet = fleet;
            this.Force = force;
            this.Lobby = lobby;
            this.StrategyTab = stratLobby;
        }
    }

}
