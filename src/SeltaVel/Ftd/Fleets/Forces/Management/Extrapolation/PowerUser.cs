/*
 * Concrete PowerUser type that adds nothing to PowerUserAbstract's inherited behaviour.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public class PowerUser : PowerUserAbstract
    {
    }
}
