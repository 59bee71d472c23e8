/*
 * Resolves the local player's client data, faction id, instance faction and faction specification
 * in one pass, returning false as soon as any link is missing.
 */
using SeltaVel.Core;
using SeltaVel.Core.Control;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.Instances.SpawnPositionConstraints;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
	public class StrategyData
	{
		/// <summary>
		/// Only GetOurStuff sets these properties; until it runs they hold their default values.
		/// </summary>
		public ClientData MyClientData { get; private set; }

		public ObjectId MyFactionId { get; private set; }

		public InstanceFaction MyInstanceFaction { get; private set; }

		public FactionSpecificationFaction MyFaction { get; private set; }

		/// <summary>
		/// Each step needs the one before, so the order is fixed. On a false return, the properties
		/// already reached hold new values while later ones keep whatever they held before. Callers
		/// should check the result before reading them.
		/// </summary>
		public bool GetOurStuff ()
		{
			this.MyClientData = MultiplayerManager.Instance.Players.GetMyClientData();
			if (this.MyClientData == null)
			{
				return false;
			}
			this.MyFactionId = this.MyClientData.TeamInfo.FactionId;
            if (MyFactionId == null)
			{
				return false;
			}
			this.MyInstanceFaction = MultiplayerManager.Instance.GameDetails.Instance.Factions.GetFaction (this.MyFactionId);
			if (this.MyInstanceFaction == null)
			{
				return false;
			}
			this.MyFaction = this.MyFactionId.FactionSpec ();
            if (this.MyFaction == null)
			{
				return false;
			}
			return true;
		}
	}
}
