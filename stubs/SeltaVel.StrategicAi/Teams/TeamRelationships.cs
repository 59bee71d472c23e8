// Replacement for the framework's TeamRelationships, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.StrategicAi.Teams
{
	/// <summary>
	/// The relation of each team towards each other team, by the teams' id numbers; a pair asked
	/// for the first time gets a new neutral relation.
	/// </summary>
	public class TeamRelationships
	{
		public Dictionary<string, TeamRelation> Relations { get; set; } = new Dictionary<string, TeamRelation>();

		public TeamRelation GetRelation(int teamId, int otherTeamId)
		{
			string key = teamId + ":" + otherTeamId;
			TeamRelation relation;
			if (!Relations.TryGetValue(key, out relation))
			{
				relation = new TeamRelation();
				Relations[key] = relation;
			}
			return relation;
		}
	}
}
