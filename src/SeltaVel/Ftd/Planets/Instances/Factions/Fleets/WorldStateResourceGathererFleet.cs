/*
 * Declares an empty class with no members or behaviour.
 */
namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
  public class WorldStateResourceGathererFleet
  {
  }
}
