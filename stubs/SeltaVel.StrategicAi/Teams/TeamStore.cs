// Replacement for the framework's TeamStore, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.Teams
{
	/// <summary>
	/// The teams, found by id, and their relations to each other.
	/// </summary>
	public class TeamStore
	{
		public List<Team> Teams { get; set; } = new List<Team>();

		public TeamRelationships TeamRelationships { get; set; } = new TeamRelationships();

		public void Add(Team team)
		{
			Teams.Add(team);
		}

		public bool GetTeam(ObjectId id, out Team team)
		{
			team = id == null ? null : Teams.Find(t => t.Id == id);
			return team != null;
		}
	}
}
