/*
 * Two resource modes; UseCentralStore is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum LocalisedResourceMode
	{
		UseCentralStore,
		UseLocalisedStores
	}
}
