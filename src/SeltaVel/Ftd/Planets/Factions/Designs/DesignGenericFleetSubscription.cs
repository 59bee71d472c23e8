/*
 * Pairs a faction object id with its relative spawn chance.
 */
using SeltaVel.Core.Id;
namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	public class DesignGenericFleetSubscription
	{
		public float RandomRelativeChanceOfSpawn { get; set; }

		public FactionObjectId Id { get; set; }
	}
}
