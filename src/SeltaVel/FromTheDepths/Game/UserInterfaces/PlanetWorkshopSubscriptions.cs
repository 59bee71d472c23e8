/*
 * Specialises the workshop retrieval list base for planets, using WorkshopPlanetUpload and
 * PlanetFileChecker with the PLANET workshop type.
 */
using SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class PlanetWorkshopSubscriptions : RetriveListBase<WorkshopPlanetUpload, PlanetFileChecker>
	{
		protected override enumWorkshopType Type => enumWorkshopType.PLANET;
	}
}
