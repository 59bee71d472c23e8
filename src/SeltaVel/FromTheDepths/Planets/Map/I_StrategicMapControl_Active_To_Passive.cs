/*
 * Exposes a mouse-over fleet that callers can both read and set.
 */
namespace SeltaVel.FromTheDepths.Planets.Map
{
	public interface I_StrategicMapControl_Active_To_Passive
	{
		Fleet MouseOverFleetTmp { get; set; }
	}
}
